/*
 * Runs the poker room scene. It wires server callbacks from the RoomNetworking component to the
 * table view and turns table actions into network requests. In Awake it finds the child dialogs by
 * name, closes them, and enables either the offline debugger or networking according to
 * Settings.OFFLINE_MODE; network hooks are registered only when networking is enabled. Each
 * incoming net* callback finds its table through TableById, which returns the same table whatever
 * id it is given. A disconnect sets a flag that Update checks each frame to show the server error
 * dialog, and leaving the table loads the MainMenu scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RoomView : MonoBehaviour {
    public BettingDialogView oldBetting, newBetting;
    private RoomDebuggerController debugger;
    private Button btnTest;
    private QueryDialogView dlgQuit;
    private QueryDialogView dlgServerError;
    private SettingsDialogView dlgSettings;
    public RoomNetworking networking;
    /// <summary>
    /// Static handle assigned in Awake; if more than one RoomView wakes, the last one wins.
    /// </summary>
    public static RoomView instance;
    /// <summary>
    /// Filled only by didLeave, from the table's Id, just before the leave request is sent.
    /// </summary>
    public uint currentTableId;
    public RoomSoundController sndPlayer;
    /// <summary>
    /// Set to false by netDisconnected and read by Update. Start sets it back to true, so only
    /// disconnects reported after Start lead to the server error dialog.
    /// </summary>
    private bool isConnected = true;
    /// <summary>
    /// The one table in the scene, found as the child named Table; TableById returns it for every
    /// id.
    /// </summary>
    private TableView table5p;

    #region 网络数据回调
    /// <summary>
    /// Binds each RoomNetworking hook to the matching net* method below. Each hook is assigned with
    /// =, so calling this again replaces the handlers rather than adding to them. Awake calls it
    /// only when networking is enabled, so in offline mode no server callback reaches the table.
    /// </summary>
    private void registerHandlers() {
        networking._communityCardShowHook = new RoomNetworking.CommunityCardShowHook(netCommunityCardShow);
        networking._tableSetInfoHook = new RoomNetworking.TableSetInfoHook(netTableSetInfo);
        networking._seatSetInfoHook = new RoomNetworking.SeatSetInfoHook(netSeatSetInfo);
        networking._handStartHook = new RoomNetworking.HandStartHook(netHandStart);
        networking._showHandWithCardsHook = new RoomNetworking.ShowHandWithSeatHook(netShowHandWithCards);
        networking._activeSeatHook = new RoomNetworking.ActiveSeatHook(netActiveSeat);
        networking._seatActionHook = new RoomNetworking.SeatActionHook(netSeatAction);
        networking._sitDownHook = new RoomNetworking.TableSeatIdHook(netSitDown);
        networking._buyInHook = new RoomNetworking.TableBuyInHook(netBuyIn);
        networking._tableNoEnoughChipsHook = new RoomNetworking.TableIdHook(netTableNoEnoughChips);
        networking._leaveWithSeatHook = new RoomNetworking.TableSeatIdHook(netTableLeaveWithSeat);
        networking._flopHook = new RoomNetworking.FlopHook(netFlopWithCards);
        networking._turnHook = new RoomNetworking.TurnHook(netTurnWithCard);
        networking._riverHook = new RoomNetworking.RiverHook(netRiverWithCard);
        networking._preflopWithCardsHook = new RoomNetworking.PreflopWithCardsHook(netPreflopWithCards);
        networking._preflopWithoutCardsHook = new RoomNetworking.PreflopNoCardsHook(netPreflopWithoutCards);
        networking._checkWithSeatHook = new RoomNetworking.TableSeatIdHook(netCheckWithSeat);
        networking._callWithSeatHook = new RoomNetworking.SeatBetChipsHook(netCallWithSeat);
        networking._foldWithSeatHook = new RoomNetworking.TableSeatIdHook(netFoldWithSeat);
        networking._winWithSeatHook = new RoomNetworking.TableWinnerInfoHook(netWinWithSeat);
        networking._handEndHook = new RoomNetworking.TableIdHook(netHandEnd);
        networking._betWithSeatHook = new RoomNetworking.SeatBetChipsHook(netBetWithSeat);
        networking._raiseWithSeatHook = new RoomNetworking.SeatBetChipsHook(netRaiseWithSeat);
        networking._allInWithSeatHook = new RoomNetworking.SeatBetChipsHook(netAllInWithSeat);
        networking._waitForOthersHook = new RoomNetworking.TableIdHook(netWaitForOthers);
        networking._waitForNextHandHook = new RoomNetworking.TableIdHook(netWaitForNextHand);
        networking._tableChipsSendHook = new RoomNetworking.TableChipsSendHook(netChipsSend);
        networking._visitorModeHook = new RoomNetworking.TableVisitorModeHook(netVisitorMode);
        networking._tableTextChatHook = new RoomNetworking.TableTextChatHook(netTextChat);
        networking._tableGiftFoodListHook = new RoomNetworking.TableGiftListHook(netGiftFoodList);
        networking._tableGiftDrinkListHook = new RoomNetworking.TableGiftListHook(netGiftDrinkList);
        networking._tableGiftSendHook = new RoomNetworking.TableGiftSendHook(netGiftGotSend);
        networking._profileLikeHook = new RoomNetworking.TableUidHook(netProfileLike);
        networking._profileDislikeHook = new RoomNetworking.TableUidHook(netProfileDislike);
        networking._profileGetHook = new RoomNetworking.TableProfileHook(netProfileGet);
    }

    /// <summary>
    /// id is the card's position among the community cards, counted from 1 as netTableSetInfo
    /// passes it.
    /// </summary>
    private void netCommunityCardShow(uint tid, int id, int card_id) {
        TableById(tid).ShowCommunityCardWithIdAndCardId(id, card_id);
    }

    private void netSeatSetInfo(uint tid, int id, uint uid, string name, ulong chips, ulong bet, int action) {
        TableById(tid).SetInfoWithSeat(id, uid, name, chips, bet, action);
    }

    /// <summary>
    /// Rebuilds the whole table from one snapshot. The order matters: the table id, size and human
    /// seat are set first, then each seat is filled by its server seat id, then the community cards
    /// and the human's hole cards are shown, and the active seat is marked last.
    /// </summary>
    private void netTableSetInfo(NetProto.Proto.holdem_init_table_info info) {
        Debug.LogWarning("TableSetInfo");

        Debug.LogWarningFormat("table id {0:d}", info.tid);
        Debug.LogWarningFormat("Size={0:d}", info.size);
        Debug.LogWarningFormat("HumanSeatId={0:d}", info.human_seat_id);

        // Looked up with the fixed id 1 rather than info.tid; since TableById ignores its
        // argument, both give the same table.
        TableView table = TableById(1);

        table.Id = info.tid;
        table.Size = info.size;
        table.HumanSeatId = info.human_seat_id;

        foreach (NetProto.Proto.holdem_seat_info seat in info.seats) {
            table.SeatByRemoteId(seat.sid).SetInfo(seat.uid, seat.name, seat.chips, seat.bet, seat.action);
        }

        if (info.community_cards.Length > 0) {
            // Positions are counted from 1: with a three-card flop, indexes 0, 1 and 2 become
            // positions 1, 2 and 3.
            for (int i = 0; i < info.community_cards.Length; ++i) {
                netCommunityCardShow(info.tid, i + 1, info.community_cards[i]);
            }
        }

        // A non-empty cards array is read as exactly two hole cards, which are shown on the human
        // seat.
        if (info.cards.Length > 0) {
            netShowHandWithCards(info.tid, info.human_seat_id, info.cards[0], info.cards[1]);
        }
        table.SetActiveSeat(info.current_seat_id);
    }

    private void netHandStart(uint tid, int dealerSeatId, uint blind, int sbSeatId, ulong sbSeatBet, ulong sbSeatBalance, int bbSeatId, ulong bbSeatBet, ulong bbSeatBalance, ulong mainpot) {
        TableById(tid).HandStart(dealerSeatId, blind, sbSeatId, sbSeatBet, sbSeatBalance, bbSeatId, bbSeatBet, bbSeatBalance, mainpot);
    }

    private void netShowHandWithCards(uint tid, int seatid, int card1, int card2) {
        TableById(tid).ShowHandWithSeat(seatid, card1, card2);
    }

    private void netActiveSeat(uint tid, int seatid) {
        TableById(tid).SetActiveSeat(seatid);
    }

    /// <summary>
    /// Passes the server's allowed actions and the min, max and balance amounts unchanged to the
    /// table's action buttons.
    /// </summary>
    private void netSeatAction(uint tid, bool fold, bool check, bool bet, bool call, bool raise, ulong min, ulong max, ulong balance) {
        TableById(tid).ShowActionButtons(fold, check, bet, call, raise, min, max, balance);
    }

    private void netSitDown(uint tid, int seatid) {
        TableById(tid).SitDownWithSeat(seatid);
    }

    private void netBuyIn(uint tid, ulong min, ulong max, ulong balance) {
        TableById(tid).ShowBuyInDialog(min, max, balance);
    }

    private void netTableNoEnoughChips(uint tid) {
        TableById(tid).NoEnoughChips();
    }

    private void netTableLeaveWithSeat(uint tid, int seatid) {
        TableById(tid).LeaveWithSeat(seatid);
    }

    private void netFlopWithCards(uint tid, int card1, int card2, int card3, ulong mainpot) {
        TableById(tid).FlopWithCards(card1, card2, card3, mainpot);
    }

    private void netTurnWithCard(uint tid, int card, ulong mainpot) {
        TableById(tid).TurnWithCard(card, mainpot);
    }

    private void netRiverWithCard(uint tid, int card, ulong mainpot) {
        TableById(tid).RiverWithCard(card, mainpot);
    }

    private void netPreflopWithCards(uint tid, int card1, int card2) {
        TableById(tid).PreflopWithCards(card1, card2);
    }

    private void netPreflopWithoutCards(uint tid, int seatid) {
        TableById(tid).PreflopWithoutCards(seatid);
    }

    private void netCheckWithSeat(uint tid, int sid) {
        TableById(tid).CheckWithSeat(sid);
    }

    private void netCallWithSeat(uint tid, int sid, ulong bet, ulong chips) {
        TableById(tid).CallWithSeat(sid, bet, chips);
    }

    private void netFoldWithSeat(uint tid, int sid) {
        TableById(tid).FoldWithSeat(sid);
    }

    private void netWinWithSeat(uint tid, int sid, int handtype, ulong chips, ulong total, byte[] cards) {
        TableById(tid).WinWithSeat(sid, handtype, chips, total, cards);
    }

    private void netHandEnd(uint tid) {
        TableById(tid).HandClean();
    }

    private void netBetWithSeat(uint tid, int sid, ulong bet, ulong chips) {
        TableById(tid).BetWithSeat(sid, bet, chips);
    }

    private void netRaiseWithSeat(uint tid, int sid, ulong bet, ulong chips) {
        TableById(tid).RaiseWithSeat(sid, bet, chips);
    }

    private void netAllInWithSeat(uint tid, int sid, ulong bet, ulong chips) {
        TableById(tid).AllInWithSeat(sid, bet);
    }

    private void netWaitForOthers(uint tid) {
        TableById(tid).WaitForOthers();
    }

    private void netWaitForNextHand(uint tid) {
        TableById(tid).WaitForNextHand();
    }

    private void netChipsSend(uint tid, int from_sid, int to_sid, uint chips) {
        TableById(tid).SendChipsFromAtoB(from_sid, to_sid, chips);
    }

    /// <summary>
    /// Idle seats are flagged only when isVisitor is true. When it is false, the table flag is
    /// cleared but no seat flag is reset here.
    /// </summary>
    private void netVisitorMode(uint tid, bool isVisitor, byte[] idleSeats) {
        TableView table = TableById(tid);
        table.VisitorMode = isVisitor;
        if (isVisitor) {
            foreach (byte seatid in idleSeats) {
                Debug.LogFormat("tid {0:D} seat {1:d} idle", tid, seatid);
                table.SeatByRemoteId(seatid).VisitorMode = true;
            }
        }
    }

    /// <summary>
    /// channel_id is not passed on; only the seat and the text reach the table.
    /// </summary>
    private void netTextChat(uint tid, Int32 channel_id, int seat_id, string s) {
        TableById(tid).TextChatWithSeat(seat_id, s);
    }

    private void netGiftFoodList(uint tid, NetProto.Proto.gift_item_info[] data) {
        TableById(tid).GotGiftFoodList(data);
    }

    private void netGiftDrinkList(uint tid, NetProto.Proto.gift_item_info[] data) {
        TableById(tid).GotGiftDrinkList(data);
    }

    private void netGiftGotSend(uint tid, int from_sid, byte[] to_seats, int giftType, int giftId, ulong balance) {
        TableById(tid).GotGiftSend(from_sid, to_seats, giftType, giftId, balance);
    }

    private void netProfileLike(uint tid, uint uid) {
        TableById(tid).GotProfileLike(uid);
    }

    private void netProfileDislike(uint tid, uint uid) {
        TableById(tid).GotProfileDislike(uid);
    }

    private void netProfileGet(uint tid, uint uid, string name, uint like, uint dislike) {
        TableById(tid).GotProfileByUid(uid, name, like, dislike);
    }
    #endregion

    public void SyncInitTable(uint tid) {
        networking.SyncInitTable(tid);
    }
    /// <summary>
    /// Like SyncInitTable above, BuyIn has no offline check and always calls networking.
    /// </summary>
    public void BuyIn(uint tid, ulong chips) {
        networking.BuyIn(tid, chips);
    }
    /// <summary>
    /// Only records the loss and touches no UI; Update opens the error dialog on a later frame.
    /// </summary>
    private void netDisconnected() {
        Debug.LogWarning("netDisconnected");
        isConnected = false;
    }

    /// <summary>
    /// Setup order: instance first, then the test button and the debugger, which are active only
    /// offline, then networking, which is enabled only online. The dialogs are found by child name
    /// and closed, so the scene starts with none showing. Handlers are registered last, once
    /// networking.enabled has been set.
    /// </summary>
    private void Awake() {
        instance = this;

        btnTest = transform.Find("Test Button").GetComponent<Button>();
        btnTest.gameObject.SetActive(Settings.OFFLINE_MODE);

        table5p = transform.FindChild("Table").GetComponent<TableView>();
        debugger = GetComponent<RoomDebuggerController>();
        debugger.enabled = Settings.OFFLINE_MODE;
        // The listener is attached in both modes, but online the button is hidden, so it can only
        // be pressed offline.
        btnTest.onClick.AddListener(debugger.doTest);

        networking = GetComponent<RoomNetworking>();
        networking.enabled = !Settings.OFFLINE_MODE;

        sndPlayer = GetComponent<RoomSoundController>();

        dlgQuit = transform.Find("Quit Dialog").GetComponent<QueryDialogView>();
        dlgQuit.Close();
        // Confirming the quit dialog leaves the table and returns to the main menu.
        dlgQuit.onYes = new QueryDialogView.YesHandler(didLeave);

        dlgServerError = transform.Find("ServerError Dialog").GetComponent<QueryDialogView>();
        dlgServerError.Close();
        // Confirming the server error dialog quits the whole application instead of returning to
        // the menu.
        dlgServerError.onYes = new QueryDialogView.YesHandler(onQuitApp);

        dlgSettings = transform.Find("Settings Dialog").GetComponent<SettingsDialogView>();
        dlgSettings.Close();

        if (networking.enabled) {
            registerHandlers();
        }
    }

    private void Start() {
        // Music starts here, after Awake has found the sound controller.
        sndPlayer.PlayBGM();
        isConnected = true;
    }

    /// <summary>
    /// OnEnable runs after Awake, so networking is already assigned. The subscription is made even
    /// in offline mode, where the networking component is disabled.
    /// </summary>
    private void OnEnable() {
        networking.DisconnectedHandler += netDisconnected;
    }

    private void OnDisable() {
        networking.DisconnectedHandler -= netDisconnected;
    }

    private void onQuitApp() {
        Application.Quit();
    }

    private void Update() {
        // On Android the back key reads as Escape. GetKey is true on every frame the key is held,
        // so OpenQuitDialog is called each of those frames, and the early return skips the
        // disconnect check for them.
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape)) {
            OpenQuitDialog();
            return;
        }
        // Checked every frame; onDisconnected avoids reopening a dialog that is already showing.
        if (!isConnected) {
            onDisconnected();
        }
    }

    /// <summary>
    /// Online, the table id is saved and a leave request is sent before the scene change; offline
    /// it only switches scenes. The scene loads without waiting for any server reply.
    /// </summary>
    private void didLeave() {
        if (!Settings.OFFLINE_MODE) {
            currentTableId = table5p.Id;
            networking.Leave(currentTableId);
        }
        switchToMainMenu();
    }

    /// <summary>
    /// Every table id resolves to the single table, so callbacks for any tid update the same view.
    /// </summary>
    public TableView TableById(uint id) {
        return table5p;
    }

    /// <summary>
    /// This and the other ...Req methods that check OFFLINE_MODE send only when online and do
    /// nothing in offline mode.
    /// </summary>
    public void FoldReq(uint tid) {
        if (!Settings.OFFLINE_MODE) {
            networking.Fold(tid);
        }
    }
    public void CheckReq(uint tid) {
        if (!Settings.OFFLINE_MODE) {
            networking.Check(tid);
        }
    }
    public void CallReq(uint tid) {
        if (!Settings.OFFLINE_MODE) {
            networking.Call(tid);
        }
    }
    public void AllInReq(uint tid) {
        if (!Settings.OFFLINE_MODE) {
            networking.AllIn(tid);
        }
    }
    public void BetReq(uint tid, ulong chips) {
        if (!Settings.OFFLINE_MODE) {
            networking.Bet(tid, chips);
        }
    }
    public void ChipsSendReq(uint tid, int seatid, uint chips) {
        if (!Settings.OFFLINE_MODE) {
            networking.SendChipsForSeat(tid, seatid, chips);
        }
    }
    public void GiftSendReq(uint tid, int seatid, int giftType, int giftid) {
        if (!Settings.OFFLINE_MODE) {
            networking.BuyGiftForSeat(tid, seatid, giftType, giftid);
        }
    }
    public void TextChatReq(uint tid, string s) {
        if (!Settings.OFFLINE_MODE) {
            networking.TextChat(tid, s);
        }
    }
    public void ProfileGetReq(uint tid, uint uid) {
        if (!Settings.OFFLINE_MODE) {
            networking.ProfileGetReq(tid, uid);
        }
    }
    public void OpenSettingsDialog() {
        dlgSettings.Open();
    }
    /// <summary>
    /// From here, apart from StandUpReq, the gift, abuse, friend and like requests have no offline
    /// check and call networking in either mode.
    /// </summary>
    public void GiftFoodListReq(uint tid) {
        networking.GetGiftFoodList(tid);
    }
    public void GiftDrinkListReq(uint tid) {
        networking.GetGiftDrinkList(tid);
    }
    public void GiftBuyForSeat(uint tid, int sid, int giftType, int giftId) {
        networking.BuyGiftForSeat(tid, sid, giftType, giftId);
    }
    public void GiftBuyForTable(uint tid, int sid, int giftType, int giftId) {
        // sid is not used: the request always goes out with seat 0.
        networking.BuyGiftForSeat(tid, 0, giftType, giftId);
    }
    public void StandUpReq(uint tid) {
        if (!Settings.OFFLINE_MODE) {
            networking.StandUp(tid);
        }
    }
    public void AbuseReq(uint tid, uint uid) {
        networking.Abuse(tid, uid);
    }
    public void AddFriendReq(uint tid, uint uid) {
        networking.AddFriend(tid, uid);
    }
    public void LikeReq(uint tid, uint uid) {
        networking.Like(tid, uid);
    }
    public void DislikeReq(uint tid, uint uid) {
        networking.Dislike(tid, uid);
    }

    public void OpenQuitDialog() {
        // Its Yes handler is didLeave, set in Awake; the Android back key in Update also opens it.
        dlgQuit.Open("Leave Table", "Are you sure your want to leave the table?");
    }

    private void switchToMainMenu() {
        // Single mode closes the scenes already loaded, including this RoomView, when MainMenu
        // loads.
        SceneManager.LoadScene("MainMenu", LoadSceneMode.Single);
    }

    private void onDisconnected() {
        // Update calls this every frame while disconnected; the activeSelf check keeps the dialog
        // from being opened again while it is showing.
        if (!dlgServerError.gameObject.activeSelf) {
            dlgServerError.Open("Unable to connect", "Unable to establish connection with game servers. Please check your Internet connection...");
        }
    }
}
