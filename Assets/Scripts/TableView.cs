/*
 * A poker table screen in Unity. The server-facing layer (RoomView) calls the public methods here
 * to update cards, seats, pot and dialogs, and user input from the action bar, menu and dialogs is
 * sent back through RoomView requests tagged with the table Id. Seats are laid out on screen by
 * position, but server messages name seats by remote id. Setting Size picks the 5- or 9-seat
 * layout, and HumanSeatId then rotates remote ids so the local player sits at screen position 1.
 * Size must therefore be set before HumanSeatId, and both before any seat message arrives.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using NetProto.Proto;
using Solvirex.Dalrarix.Networking;
using DG.Tweening;

/// <summary>
/// A MonoBehaviour that expects named child objects (Deck, Action Bar, dialogs, Seats_5, Seats_9,
/// and so on) under its own transform. Awake looks them up by name and wires their callbacks.
/// </summary>
public class TableView : MonoBehaviour
{
    /// <summary>
    /// Community cards: dealt per street, cleared per hand, and darkened or re-lit to show a
    /// winning hand.
    /// </summary>
    private DeckView deck;
    private ActionBarView actionBar;

    /// <summary>
    /// Seats of the active layout in screen order (seat1 first). Size rebuilds it, and every lookup
    /// or loop over seats goes through this list.
    /// </summary>
    private List<SeatView> seats;
    /// <summary>
    /// Screen positions. seat1 is where the local player is drawn once HumanSeatId is set, which is
    /// why PreflopWithCards deals the face-up hole cards to seat1. seat6 to seat9 are only assigned
    /// for the 9-seat layout.
    /// </summary>
    private SeatView seat1, seat2, seat3, seat4, seat5, seat6, seat7, seat8, seat9;
    /// <summary>
    /// Seat of the most recent winner. Its cards stay darkened or highlighted until the next
    /// WinWithSeat call restores them.
    /// </summary>
    private SeatView winSeat;

    private GameObject seats_5, seats_9;

    private BuyInDialogView dlgBuyIn;
    private SeatInfoDialogView dlgSeatInfo;
    private MenuView menuMain;
    private Button btnMenu;
    /// <summary>
    /// Table id sent with every request to RoomView and the networking layer. It has to be set
    /// before Start runs, because Start syncs the table with it.
    /// </summary>
    public uint Id;

    /// <summary>
    /// Seat count of the active layout. Only 5 and 9 build seats; see Size.
    /// </summary>
    private int mSize;
    /// <summary>
    /// Server-side seat id of the local player. It drives the rotation in HumanSeatId and the
    /// checks that stop the player from acting on their own seat.
    /// </summary>
    private int mHumanSeatId;
    /// <summary>
    /// True while only watching. Seat-targeted actions, own-seat sounds and stand-up are skipped in
    /// this mode.
    /// </summary>
    private bool mVisitorMode;
    /// <summary>
    /// Seat whose turn timer is running. SetActiveSeat stops it before starting the next one.
    /// </summary>
    private SeatView currentSeat;
    private Button btnChat;
    private TipPanelView pnlTip;
    private ChatDialogView dlgChat;
    private NoEnoughChipsDialogView dlgNoEnoughChips;
    private GameObject chip;
    private GameObject gift;
    /// <summary>
    /// Gift sprites indexed by giftId minus one, picked in SendGiftFromAtoB by gift type.
    /// </summary>
    public Sprite[] foods;
    public Sprite[] drinks;

    private SendChipsDialogView dlgSendChips;
    private GiftStoreDialogView dlgGiftStore;
    private StoreDialogView dlgStore;
    private MainPotView lblMainpot;
    private HandHistoryView dlgHandHistory;
    private Button btnScreenShot;
    private Image screenShotImage;

    // Use this for initialization
    void Awake()
    {
        // The list is filled later by the Size setter. Until then every seat lookup returns null.
        seats = new List<SeatView>();

        deck = transform.FindChild("Deck").GetComponent<DeckView>();

        actionBar = transform.FindChild("Action Bar").GetComponent<ActionBarView>();
        // Hidden until the server asks for actions through ShowActionButtons or a wait tip.
        actionBar.gameObject.SetActive(false);
        actionBar.OnCall = usrCall;
        actionBar.OnCheck = usrCheck;
        actionBar.OnFold = usrFold;
        actionBar.OnAllIn = usrAllIn;
        actionBar.OnBet = usrBet;

        menuMain = transform.FindChild("Menu").GetComponent<MenuView>();
        btnMenu = transform.FindChild("Menu Button").GetComponent<Button>();
        btnMenu.onClick.AddListener(openMenu);

        dlgBuyIn = transform.Find("BuyIn Dialog").GetComponent<BuyInDialogView>();
        dlgBuyIn.Close();
        dlgBuyIn.OnBuyIn = UserWantBuyIn;
        // Cancelling the buy-in brings back the sit buttons that ShowBuyInDialog hid.
        dlgBuyIn.OnCancel = showSeatsSitButtons;

        dlgNoEnoughChips = transform.Find("NoEnoughChips Dialog").GetComponent<NoEnoughChipsDialogView>();
        dlgNoEnoughChips.OnBuyHook = openStoreDialog;
        dlgNoEnoughChips.Close();

        dlgChat = transform.Find("Chat Dialog").GetComponent<ChatDialogView>();
        dlgChat._onSendHook = usrTextChat;

        dlgSeatInfo = transform.Find("SeatInfo Dialog").GetComponent<SeatInfoDialogView>();
        dlgSeatInfo.onSendChips = openSendChipsDialog;
        dlgSeatInfo.onGiftStore = openGiftStoreDialog;
        dlgSeatInfo.OnLike = usrLikeSeat;
        dlgSeatInfo.OnDislike = usrDislikeSeat;
        dlgSeatInfo.OnAddFriend = usrAddFriendSeat;
        dlgSeatInfo.OnAbuse = usrAbuseSeat;
        dlgSeatInfo.onLoad = loadProfile;
        dlgSeatInfo.Close();
        pnlTip = transform.Find("Tip Panel").GetComponent<TipPanelView>();
        pnlTip.Close();

        btnChat = transform.Find("Chat Button").GetComponent<Button>();
        btnChat.onClick.AddListener(onButtonChatClicked);
        btnChat.gameObject.SetActive(false);

        seats_5 = transform.Find("Seats_5").gameObject;
        seats_9 = transform.Find("Seats_9").gameObject;

        chip = transform.FindChild("Chips Image").gameObject;
        gift = transform.FindChild("Gift Image").gameObject;

        dlgSendChips = transform.Find("SendChips Dialog").GetComponent<SendChipsDialogView>();
        dlgSendChips.OnSendChips = usrWantSendChips;

        dlgGiftStore = transform.Find("GiftStore Dialog").GetComponent<GiftStoreDialogView>();
        dlgGiftStore.onLoad = loadGiftList;
        dlgGiftStore.onBuyGiftForSeat = usrBuyGiftForSeat;
        dlgGiftStore.onBuyGiftForTable = usrBuyGiftForTable;
        dlgGiftStore.Close();

        dlgStore = transform.Find("Store Dialog").GetComponent<StoreDialogView>();

        lblMainpot = transform.Find("MainPot").GetComponent<MainPotView>();

        dlgHandHistory = transform.Find("HandHistory Dialog").GetComponent<HandHistoryView>();

        btnScreenShot = transform.Find("ScreenShot Button").GetComponent<Button>();
        btnScreenShot.onClick.AddListener(screenShot);

        screenShotImage = transform.Find("screenShot Image").GetComponent<Image>();

        // Starts seated by default. The VisitorMode setter is the only place that also toggles the
        // chat button and sit buttons.
        mVisitorMode = false;
    }

    // Use this for initialization
    void Start()
    {
        // Clears the pot label before the first sync. In offline mode nothing else sets it until
        // hand messages come in.
        lblMainpot.Value = 0;
        if (!Settings.OFFLINE_MODE)
        {
            RoomView.instance.SyncInitTable(Id);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        // Unity calls Awake before OnEnable on the same component, so the dialog and menu
        // references used here are already assigned. OnDisable removes exactly these handlers, so
        // re-enabling the table does not subscribe them twice.
        dlgNoEnoughChips.OnCloseHandler += onNoEnoughChipsDialogClosed;
        menuMain.OnLeave += menuOnLeave;
        menuMain.OnStandUp += menuOnStandUp;
        menuMain.OnSettings += menuOnSettings;
        menuMain.OnHandHistory += menuOnHandHistory;
    }

    void OnDisable()
    {
        dlgNoEnoughChips.OnCloseHandler -= onNoEnoughChipsDialogClosed;
        menuMain.OnLeave -= menuOnLeave;
        menuMain.OnStandUp -= menuOnStandUp;
        menuMain.OnSettings -= menuOnSettings;
        menuMain.OnHandHistory -= menuOnHandHistory;
    }

    void onNoEnoughChipsDialogClosed()
    {
        // Closing the not-enough-chips dialog returns the player to choosing a seat, the same way
        // cancelling the buy-in does.
        showSeatsSitButtons();
    }

    void onButtonChatClicked()
    {
        dlgChat.Open();
    }

    void openStoreDialog()
    {
        dlgStore.Open();
    }

    void screenShot()
    {
        // Captures the whole screen into a new texture, wraps it in a sprite, and shows it on a
        // copy of the hidden template image so the template stays reusable.
        Texture2D tex = CatchScreen.CaptureScreenshot(new Rect(0, 0, Screen.width, Screen.height));
        Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
        GameObject go = Instantiate(screenShotImage.gameObject);
        go.transform.SetParent(screenShotImage.transform.parent);
        go.GetComponent<RectTransform>().localScale = Vector3.one;
        go.GetComponent<RectTransform>().localPosition = Vector3.zero;
        go.GetComponent<Image>().sprite = sprite;
        go.SetActive(true);
        StartCoroutine(screenShotAni(go));
    }

    /// <summary>
    /// Animation in three steps: shrink from 1 to 0.6 over 0.3 s, hold for 0.1 s, then over 0.5 s
    /// shrink to 0.05 while flying to the screenshot button's local position. The tweens write into
    /// captured locals, and each frame the loop copies those locals onto the transform.
    /// </summary>
    IEnumerator screenShotAni(GameObject obj)
    {
        float scale = 1.0f;
        float posX = obj.transform.localPosition.x, posY = obj.transform.localPosition.y;
        Vector2 targetPos = btnScreenShot.transform.localPosition;
        DOTween.To(() => { return scale; }, x => scale = x, 0.6f, 0.3f);
        float currentTime = Time.time;
        while (Time.time < currentTime + 0.3f)
        {
            obj.transform.localScale = new Vector3(scale, scale, scale);
            yield return 0;
        }
        currentTime = Time.time;
        while (Time.time < currentTime + 0.1f)
        {
            yield return 0;
        }
        DOTween.To(() => { return scale; }, x => scale = x, 0.05f, 0.5f);
        DOTween.To(() => { return posX; }, x => posX = x, targetPos.x, 0.5f);
        DOTween.To(() => { return posY; }, x => posY = x, targetPos.y, 0.5f);
        currentTime = Time.time;

        while (Time.time < currentTime + 0.5f)
        {
            obj.transform.localScale = new Vector3(scale, scale, scale);
            obj.transform.localPosition = new Vector3(posX, posY, 0);
            yield return 0;
        }
        // The texture and sprite were created at runtime, so Unity does not free them along with
        // the GameObject. Each screenshot would leak them without these two Destroy calls.
        Destroy(obj.GetComponent<Image>().sprite.texture);
        Destroy(obj.GetComponent<Image>().sprite);
        Destroy(obj);
    }

    void openSendChipsDialog(int sid)
    {
        // Visitors cannot send chips. The range check below also rejects the player's own seat and
        // ids outside 1..Size.
        if (mVisitorMode)
            return;

        if (sid != HumanSeatId && sid >0 && sid <= mSize)
        {
            dlgSendChips.Open(sid, 500000);
        }
    }

    /// <summary>
    /// Unlike sending chips, the player's own seat is accepted here, so a seated player can buy a
    /// gift for any seat including their own.
    /// </summary>
    void openGiftStoreDialog(int sid)
    {
        if (mVisitorMode)
            return;

        if (sid > 0 && sid <= mSize)
        {
            dlgGiftStore.Open(sid);
        }
    }

    /// <summary>
    /// GameServer messages
    /// </summary>
    /// <param name="id1">Card1 of flop</param>
    /// <param name="id2">Card2 of flop</param>
    /// <param name="id3">Card3 of flop</param>
    public void FlopWithCards(int id1, int id2, int id3, ulong mainpot)
    {
        // Each street first resets per-round seat state through resetForNewRound, then deals,
        // shows a 3-argument tip, and replaces the pot with the server's total.
        resetForNewRound();
        deck.FlopWithCards(id1, id2, id3);
        pnlTip.Show("Flop", 3);
        lblMainpot.Value = mainpot;
    }

    /// <summary>
    /// GameServer messages
    /// </summary>
    /// <param name="id">Card of turn</param>
    public void TurnWithCard(int id, ulong mainpot)
    {
        resetForNewRound();
        deck.TurnWithCard(id);
        pnlTip.Show("Turn", 3);
        lblMainpot.Value = mainpot;
    }

    /// <summary>
    /// Gameserver Messasges
    /// </summary>
    /// <param name="id">Card of River</param>
    public void RiverWithCard(int id, ulong mainpot)
    {
        resetForNewRound();
        deck.RiverWithCard(id);
        pnlTip.Show("River", 3);
        lblMainpot.Value = mainpot;
    }

    public void PreflopWithoutCards(int sid)
    {
        SeatByRemoteId(sid).PreflopWithoutCards();
    }
 
    public void PreflopWithCards(int id1, int id2)
    {
        seat1.PreflopWithCards(id1, id2);
    }

    /// <summary>
    /// Linear search by server id. Returns null when no seat in the active layout carries that id.
    /// The callers in this class call into the result directly, so ids from the server must fall
    /// within the mapped seats.
    /// </summary>
    public SeatView SeatByRemoteId(int id)
    {
        foreach (SeatView seat in seats)
        {
            if (seat.RemoteId == id)
                return seat;
        }
        return null;
    }

    /// <summary>
    /// Calls NormalById on the deck for each id given.
    /// </summary>
    void highlightCards(int[] ids)
    {
        foreach (int cardId in ids)
        {
            deck.NormalById(cardId);
        }
    }

    public void HandStart(int dealerSeatId, 
        uint iBlind, 
        int sbSeatId, ulong sbSeatBet, ulong sbSeatBalance,
        int bbSeatId, ulong bbSeatBet, ulong bbSeatBalance,
        ulong mainpot) 
    {
        // Marks the dealer, then posts both blinds as bets with the balances the server sent and
        // labels them. The action bar closes until the server sends new buttons.
        SeatByRemoteId(dealerSeatId).DealerIconShow();

        SeatByRemoteId(sbSeatId).SmallBlindIconShow();
        SeatByRemoteId(sbSeatId).DidBet(sbSeatBet, sbSeatBalance);
        SeatByRemoteId(sbSeatId).ShowAction("S Blind", SeatView.timeout_for_label_action);
        SeatByRemoteId(bbSeatId).BigBlindIconShow();
        SeatByRemoteId(bbSeatId).DidBet(bbSeatBet, bbSeatBalance);
        SeatByRemoteId(bbSeatId).ShowAction("B Blind", SeatView.timeout_for_label_action);

        actionBar.Close();

        lblMainpot.Value = mainpot;
    }

    /// <summary>
    /// Seats 1 to 5 exist in both layouts, and the last four are cleared only when the 9-seat
    /// layout is active.
    /// </summary>
    public void HandClean()
    {
        deck.Clear();
        lblMainpot.Value = 0;

        seat1.ClearForNewHand();
        seat2.ClearForNewHand();
        seat3.ClearForNewHand();
        seat4.ClearForNewHand();
        seat5.ClearForNewHand();

        if (Size == 9)
        {
            seat6.ClearForNewHand();
            seat7.ClearForNewHand();
            seat8.ClearForNewHand();
            seat9.ClearForNewHand();
        }
    }

    void resetForNewRound()
    {
        foreach (SeatView seat in seats)
        {
            seat.ResetForNewRound();
        }
    }

    public void WinWithSeat(int seatid, int handtype, ulong win_chips, ulong total_chips, byte[] cards)
    {
        // Several WinWithSeat calls can arrive in one hand. The previous winner's cards and the
        // board are returned to normal before the next winner is marked.
        if (null != winSeat)
        {
            deck.NormalAll();
            winSeat.NormalAllCards();
        }

        actionBar.CloseMainButtons();

        // The win sound plays only when the local, seated player is the winner.
        if (!mVisitorMode && seatid == mHumanSeatId)
            RoomView.instance.sndPlayer.PlayWin();

        winSeat = SeatByRemoteId(seatid);
        winSeat.Win(win_chips, total_chips);
        dlgHandHistory.Add(Proto.GetHandTypeName(handtype), winSeat.NickName, win_chips);

        // Only hand types above Proto.htInvalid get the highlight. The whole board is
        // half-darkened and the winner's cards darkened, then each id in cards is passed to both
        // the deck and the winner's seat to light it again. For a lower hand type only the chips,
        // history entry and sound change.
        if (handtype > Proto.htInvalid)
        {
            pnlTip.Show(Proto.GetHandTypeName(handtype), 3);
            deck.HalfDarkAll();
            winSeat.DarkAllCards();

            foreach (byte card in cards)
            {
                deck.NormalById(card);
                winSeat.NormalCardById(card);
            }
        }
    }

    public void CheckWithSeat(int seatid)
    {
        RoomView.instance.sndPlayer.PlayCheck();
        SeatByRemoteId(seatid).DidCheck();
    }

    public void CallWithSeat(int seatid, ulong bet, ulong balance)
    {
        RoomView.instance.sndPlayer.PlayCall();
        SeatByRemoteId(seatid).DidCall(bet, balance);
    }

    public void BetWithSeat(int seatid, ulong bet, ulong balance)
    {
        RoomView.instance.sndPlayer.PlayBet();
        SeatByRemoteId(seatid).DidBet(bet,balance);
    }

    public void RaiseWithSeat(int seatid, ulong bet, ulong balance)
    {
        RoomView.instance.sndPlayer.PlayRaise();
        SeatByRemoteId(seatid).DidRaise(bet, balance);
    }

    public void AllInWithSeat(int seatid, ulong bet)
    {
        RoomView.instance.sndPlayer.PlayAllIn();
        SeatByRemoteId(seatid).DidAllIn(bet);
    }

    public void WaitForOthers()
    {
        actionBar.ShowTip("Wait For Other Players ...");
    }

    public void WaitForNextHand()
    {
        actionBar.ShowTip("Wait For Next Hand ...");
    }

    public void FoldWithSeat(int seatid)
    {
        SeatByRemoteId(seatid).DidFold();
    }

    public void ShowActionButtons(
        bool fold, bool check, bool bet, bool call, bool raise, 
        ulong min, ulong max, ulong balance)
    {
        actionBar.ShowWithMainButtons(fold, check, bet, call, raise, min, max, balance);
    }

    public void ShowHandWithSeat(int seatid, int card1, int card2)
    {
        SeatByRemoteId(seatid).ShowHandWithCards(card1, card2);
    }

    void openMenu()
    {
        menuMain.gameObject.SetActive(true);
        menuMain.Open();
    }

    public void ShowCommunityCardWithIdAndCardId(int id, int card_id)
    {
        deck.ShowCardWithIdAndCardId(id, card_id);
    }

    /// <summary>
    /// Order matters here. The previous seat's timer stops, and its main buttons close if it was
    /// the player's, before the new seat is looked up. That way seatId 0 works as "nobody to act"
    /// and just clears the turn.
    /// </summary>
    public void SetActiveSeat(int seatId)
    {
        if (null != currentSeat)
        {
            currentSeat.TimerStop();
            if (currentSeat.RemoteId == HumanSeatId)
                actionBar.CloseMainButtons();
        }

        if (seatId == 0)
        {
            return;
        }

        currentSeat = SeatByRemoteId(seatId);
        // Starts a 15-unit turn timer on the new seat. The local player also hears a sound when it
        // is their turn.
        currentSeat.TimerStart(15);

        if(!mVisitorMode && seatId == mHumanSeatId)
            RoomView.instance.sndPlayer.PlayBing();
    }

    public void SitDownWithSeat(int seatid)
    {
        // After sitting down, every seat is emptied with Leave and the whole table state is
        // requested again. Outside offline mode the server repopulates the seats.
        reset();

        if (!Settings.OFFLINE_MODE)
        {
            RoomView.instance.SyncInitTable(Id);
        }
    }

    public void GotGiftFoodList(gift_item_info[] data)
    {
        dlgGiftStore.LoadFoodList(data);
    }

    public void GotGiftDrinkList(gift_item_info[] data)
    {
        dlgGiftStore.LoadDrinkList(data);
    }

    public void GotProfileLike(uint uid)
    {
        dlgSeatInfo.OnLikeSucceed();
    }

    public void GotProfileDislike(uint uid)
    {
        dlgSeatInfo.OnDislikeSucceed();
    }

    public void GotProfileByUid(uint uid, string name, uint like, uint dislike)
    {
        dlgSeatInfo.LoadProfile(uid, name, like, dislike);
    }

    /// <summary>
    /// The sender's balance is set to the server's value before the animations start. One gift
    /// flies to each seat id listed in to_seats.
    /// </summary>
    public void GotGiftSend(int from_sid, byte[] to_seats, int giftType, int giftId, ulong balance)
    {
        SeatByRemoteId(from_sid).Chips = balance;
        foreach (byte to_sid in to_seats)
        {
            SendGiftFromAtoB(from_sid, to_sid, giftType, giftId);
        }
    }

    void reset()
    {
        foreach (SeatView seat in seats)
            seat.Leave();
    }

    public void ShowBuyInDialog(ulong min, ulong max, ulong balance)
    {
        // Sit buttons stay hidden while the buy-in dialog is open. Cancel or a closed
        // not-enough-chips dialog shows them again.
        hideSeatsSitButtons();
        dlgBuyIn.Open(min, max, balance);
    }

    public void NoEnoughChips()
    {
        dlgNoEnoughChips.Open();
    }

    public void LeaveWithSeat(int seatid)
    {
        SeatByRemoteId(seatid).Leave();
    }

    void UserWantBuyIn(ulong chips)
    {
        RoomView.instance.BuyIn(Id, chips);
    }

    public int Size
    {
        get
        {
            return mSize;
        }
        // Rebuilding the layout hides both seat groups, empties the list, then activates the
        // matching group and looks up its seats by path. Any size other than 5 or 9 leaves both
        // groups hidden and the list empty. Each seat is emptied with Leave and its callbacks are
        // wired to this table.
        set
        {
            mSize = value;
            seats_5.gameObject.SetActive(false);
            seats_9.gameObject.SetActive(false);
            seats.Clear();

            switch (mSize)
            {
                case 5:
                    seats_5.gameObject.SetActive(true);
                    seat1 = transform.Find("Seats_5/Seat1").GetComponent<SeatView>();
                    seat2 = transform.Find("Seats_5/Seat2").GetComponent<SeatView>();
                    seat3 = transform.Find("Seats_5/Seat3").GetComponent<SeatView>();
                    seat4 = transform.Find("Seats_5/Seat4").GetComponent<SeatView>();
                    seat5 = transform.Find("Seats_5/Seat5").GetComponent<SeatView>();
                    seats.Add(seat1);
                    seats.Add(seat2);
                    seats.Add(seat3);
                    seats.Add(seat4);
                    seats.Add(seat5);
                    break;
                case 9:
                    seats_9.gameObject.SetActive(true);
                    seat1 = transform.Find("Seats_9/Seat1").GetComponent<SeatView>();
                    seat2 = transform.Find("Seats_9/Seat2").GetComponent<SeatView>();
                    seat3 = transform.Find("Seats_9/Seat3").GetComponent<SeatView>();
                    seat4 = transform.Find("Seats_9/Seat4").GetComponent<SeatView>();
                    seat5 = transform.Find("Seats_9/Seat5").GetComponent<SeatView>();
                    seat6 = transform.Find("Seats_9/Seat6").GetComponent<SeatView>();
                    seat7 = transform.Find("Seats_9/Seat7").GetComponent<SeatView>();
                    seat8 = transform.Find("Seats_9/Seat8").GetComponent<SeatView>();
                    seat9 = transform.Find("Seats_9/Seat9").GetComponent<SeatView>();
                    seats.Add(seat1);
                    seats.Add(seat2);
                    seats.Add(seat3);
                    seats.Add(seat4);
                    seats.Add(seat5);
                    seats.Add(seat6);
                    seats.Add(seat7);
                    seats.Add(seat8);
                    seats.Add(seat9);
                    break;
            }

            foreach (SeatView seat in seats)
            {
                seat.Leave();
                seat.OnSitDown = wantSitDownWithSeat;
                seat.OnSeatInfo = seatInfoWithSeat;
                seat.OnBuyGift = openGiftStoreDialog;
            }
        }
    }

    public int HumanSeatId
    {
        get
        {
            return mHumanSeatId;
        }
        // Rotates server ids onto screen positions so that position 1 holds the player. The offset
        // is HumanSeatId minus one, added to each position. This requires Size to be set first,
        // since the seat fields come from the Size setter.
        set
        {
            mHumanSeatId = value;

            int offset = mHumanSeatId - 1;
            seat1.RemoteId = getRealIdWithSeatPositionAndOffset(1, offset);
            seat2.RemoteId = getRealIdWithSeatPositionAndOffset(2, offset);
            seat3.RemoteId = getRealIdWithSeatPositionAndOffset(3, offset);
            seat4.RemoteId = getRealIdWithSeatPositionAndOffset(4, offset);
            seat5.RemoteId = getRealIdWithSeatPositionAndOffset(5, offset);

            if (Size == 9)
            {
                seat6.RemoteId = getRealIdWithSeatPositionAndOffset(6, offset);
                seat7.RemoteId = getRealIdWithSeatPositionAndOffset(7, offset);
                seat8.RemoteId = getRealIdWithSeatPositionAndOffset(8, offset);
                seat9.RemoteId = getRealIdWithSeatPositionAndOffset(9, offset);
            }
        }
    }

    /// <summary>
    /// Adds the offset and wraps once past Size. With Size 9 and HumanSeatId 4 (offset 3): position
    /// 1 gives 4, position 6 gives 9, position 7 gives 10, wrapped to 1. A single wrap is enough
    /// when HumanSeatId is within 1..Size. HumanSeatId 0 gives offset -1, so position 1 maps to 0
    /// and position 2 to 1.
    /// </summary>
    int getRealIdWithSeatPositionAndOffset(int position, int offset)
    {
        int id = position + offset;
        if (id > Size)
        {
            id = id - Size;
        }
        return id;
    }

    /// <summary>
    /// In offline mode clicking a sit button sends nothing.
    /// </summary>
    void wantSitDownWithSeat(int seatId)
    {
        if (!Settings.OFFLINE_MODE)
        {
            RoomView.instance.networking.SitDown(Id, seatId);
        }
    }

    void seatInfoWithSeat(int seatId)
    {
        // A seated player gets no info dialog for their own seat. A uid of 0 is treated as an
        // empty seat and opens nothing.
        if (seatId == mHumanSeatId && !mVisitorMode)
            return;

        uint uid = SeatByRemoteId(seatId).Uid;
        if (uid == 0)
            return;

        dlgSeatInfo.Open(seatId, SeatByRemoteId(seatId).NickName);
    }

    /// <summary>
    /// Fills one seat from the server's snapshot. The table sync after Start and SitDownWithSeat
    /// presumably arrives here once per occupied seat.
    /// </summary>
    public void SetInfoWithSeat(int sid, uint uid, string name, ulong chips, ulong bet, int action)
    {
        SeatByRemoteId(sid).SetInfo(uid, name, chips, bet, action);
    }

    void showSeatsSitButtons()
    {
        foreach (SeatView seat in seats)
        {
            seat.ShowSitButton();
        }
    }

    void hideSeatsSitButtons()
    {
        foreach (SeatView seat in seats)
        {
            seat.HideSitButton();
        }
    }

    void menuOnLeave()
    {
        RoomView.instance.OpenQuitDialog();
    }

    void menuOnStandUp()
    {
        // Standing up is only sent by a seated player. Chat and action buttons are hidden locally
        // at once, without waiting for a reply.
        if (!mVisitorMode)
        {
            RoomView.instance.StandUpReq(Id);
            btnChat.gameObject.SetActive(false);
            actionBar.CloseMainButtons();
        }
    }

    void menuOnSettings()
    {
        RoomView.instance.OpenSettingsDialog();
    }

    void menuOnHandHistory()
    {
        dlgHandHistory.Open();
    }

    void usrCall()
    {
        RoomView.instance.CallReq(Id);
    }

    void usrFold()
    {
        RoomView.instance.FoldReq(Id);
    }

    void usrCheck()
    {
        RoomView.instance.CheckReq(Id);
    }

    void usrAllIn()
    {
        RoomView.instance.AllInReq(Id);
    }

    void usrBet(ulong chips)
    {
        RoomView.instance.BetReq(Id, chips);
    }

    /// <summary>
    /// These seat-targeted requests resolve the seat's uid at click time and send it with the table
    /// Id.
    /// </summary>
    void usrLikeSeat(int sid)
    {
        RoomView.instance.LikeReq(Id, SeatByRemoteId(sid).Uid);
    }

    void usrDislikeSeat(int sid)
    {
        RoomView.instance.DislikeReq(Id, SeatByRemoteId(sid).Uid);
    }

    void usrAddFriendSeat(int sid)
    {
        RoomView.instance.AddFriendReq(Id, SeatByRemoteId(sid).Uid);
    }

    void usrAbuseSeat(int sid)
    {
        RoomView.instance.AbuseReq(Id, SeatByRemoteId(sid).Uid);
    }

    void loadProfile(int sid)
    {
        RoomView.instance.ProfileGetReq(Id, SeatByRemoteId(sid).Uid);
    }

    void usrWantSendChips(int seatid, uint chips)
    {
        RoomView.instance.ChipsSendReq(Id, seatid, chips);
    }

    void usrBuyGiftForSeat(int seatid, int giftType, int giftId)
    {
        RoomView.instance.GiftBuyForSeat(Id, seatid, giftType, giftId);
    }

    /// <summary>
    /// Sends 0 as the seat argument to RoomView in place of seatid.
    /// </summary>
    void usrBuyGiftForTable(int seatid, int giftType, int giftId)
    {
        RoomView.instance.GiftBuyForTable(Id, 0, giftType, giftId);
    }

    /// <summary>
    /// Offline mode builds local lists instead of asking the server. Food uses ids 1 to 15 priced
    /// 30, 50, 100 and 200 in groups of four, four, four and three. Drinks use ids 16 to 30 priced
    /// 100 to 500 in groups of three.
    /// </summary>
    void loadGiftList()
    {
        if (Settings.OFFLINE_MODE)
        {
            gift_item_info[] gifts = new gift_item_info[15];
            for (int i = 0; i < 15; i++)
            {
                gifts[i] = new gift_item_info();
            }

            gifts[0].id = 1;
            gifts[0].price = 30;
            gifts[1].id = 2;
            gifts[1].price = 30;
            gifts[2].id = 3;
            gifts[2].price = 30;
            gifts[3].id = 4;
            gifts[3].price = 30;

            gifts[4].id = 5;
            gifts[4].price = 50;
            gifts[5].id = 6;
            gifts[5].price = 50;
            gifts[6].id = 7;
            gifts[6].price = 50;
            gifts[7].id = 8;
            gifts[7].price = 50;

            gifts[8].id = 9;
            gifts[8].price = 100;
            gifts[9].id = 10;
            gifts[9].price = 100;
            gifts[10].id = 11;
            gifts[10].price = 100;
            gifts[11].id = 12;
            gifts[11].price = 100;

            gifts[12].id = 13;
            gifts[12].price = 200;
            gifts[13].id = 14;
            gifts[13].price = 200;
            gifts[14].id = 15;
            gifts[14].price = 200;

            GotGiftFoodList(gifts);

            gift_item_info[] gifts2 = new gift_item_info[15];
            for (int i = 0; i < 15; i++)
            {
                gifts2[i] = new gift_item_info();
            }

            gifts2[0].id = 16;
            gifts2[0].price = 100;
            gifts2[1].id = 17;
            gifts2[1].price = 100;
            gifts2[2].id = 18;
            gifts2[2].price = 100;

            gifts2[3].id = 19;
            gifts2[3].price = 200;
            gifts2[4].id = 20;
            gifts2[4].price = 200;
            gifts2[5].id = 21;
            gifts2[5].price = 200;

            gifts2[6].id = 22;
            gifts2[6].price = 300;
            gifts2[7].id = 23;
            gifts2[7].price = 300;
            gifts2[8].id = 24;
            gifts2[8].price = 300;

            gifts2[9].id = 25;
            gifts2[9].price = 400;
            gifts2[10].id = 26;
            gifts2[10].price = 400;
            gifts2[11].id = 27;
            gifts2[11].price = 400;

            gifts2[12].id = 28;
            gifts2[12].price = 500;
            gifts2[13].id = 29;
            gifts2[13].price = 500;
            gifts2[14].id = 30;
            gifts2[14].price = 500;

            GotGiftDrinkList(gifts2);
        }
        else
        {
            RoomView.instance.GiftFoodListReq(Id);
            RoomView.instance.GiftDrinkListReq(Id);
        }
    }

    /// <summary>
    /// The player's own bubble is shown straight away. TextChatWithSeat ignores messages for the
    /// player's seat, so the server's echo does not show it twice.
    /// </summary>
    void usrTextChat(String s)
    {
        RoomView.instance.TextChatReq(Id, s);
        SeatByRemoteId(mHumanSeatId).DidTextChat(s);
    }

    public void SendChipsFromAtoB(int from_sid, int to_sid, uint chips)
    {
        StartCoroutine(SendChipsAni(from_sid, to_sid, chips));
    }

    /// <summary>
    /// giftType 0 selects foods and 1 selects drinks, indexed from 1. For example, giftId 3 shows
    /// foods[2]. Any other type returns with no animation. The sprite goes onto the shared template
    /// before the coroutine starts. StartCoroutine runs up to the first yield at once, so the clone
    /// is made right away with this sprite.
    /// </summary>
    public void SendGiftFromAtoB(int from_sid, int to_sid, int giftType, int giftId)
    {
        switch (giftType)
        {
            case 0://food
                gift.GetComponent<Image>().sprite = foods[giftId - 1];
                break;
            case 1://drink
                gift.GetComponent<Image>().sprite = drinks[giftId - 1];
                break;
            default:
                return;
        }
        StartCoroutine(SendGiftAni(from_sid, to_sid));
    }

    /// <summary>
    /// The sender is debited when the animation starts and the receiver credited only when the chip
    /// lands, so the total on screen briefly drops by chips. The chip starts at the sender's
    /// anchored position and heads to 100 units left of and 20 above the receiver's local position.
    /// It moves there over 1.5 s through tweened locals and is destroyed once within 0.1 units.
    /// </summary>
    IEnumerator SendChipsAni(int from_sid, int to_sid, uint chips)
    {
        SeatByRemoteId(from_sid).Chips -= chips;
        RectTransform fromRt = SeatByRemoteId(from_sid).GetComponent<RectTransform>();
        RectTransform toRt = SeatByRemoteId(to_sid).GetComponent<RectTransform>();
        GameObject newChip = Instantiate(chip);
        newChip.transform.SetParent(chip.transform.parent);
        newChip.GetComponent<RectTransform>().localScale = Vector3.one;
        newChip.GetComponent<RectTransform>().anchoredPosition = fromRt.anchoredPosition;
        newChip.SetActive(true);
        float posX = newChip.GetComponent<RectTransform>().anchoredPosition.x, posY = newChip.GetComponent<RectTransform>().anchoredPosition.y;
        float aniTime = 1.5f;
        Vector2 target = new Vector2(toRt.localPosition.x - 100, toRt.localPosition.y + 20);
        DOTween.To(() => { return posX; }, x => posX = x, target.x, aniTime);
        DOTween.To(() => { return posY; }, x => posY = x, target.y, aniTime);
        Vector2 newPos = new Vector3(posX, posY);
        while (Vector2.Distance(target, newPos) > 0.1)
        {
            newPos = new Vector3(posX, posY);
            newChip.GetComponent<RectTransform>().anchoredPosition = newPos;
            yield return 0;
        }
        Destroy(newChip);
        SeatByRemoteId(to_sid).Chips += chips;
    }

    /// <summary>
    /// Same flight path as SendChipsAni. The clone is not destroyed here: it is handed to the
    /// receiving seat's GotGift.
    /// </summary>
    IEnumerator SendGiftAni(int from_sid, int to_sid)
    {
        RectTransform fromRt = SeatByRemoteId(from_sid).GetComponent<RectTransform>();
        RectTransform toRt = SeatByRemoteId(to_sid).GetComponent<RectTransform>();
        GameObject newGift = Instantiate(gift);
        newGift.transform.SetParent(gift.transform.parent);
        newGift.GetComponent<RectTransform>().localScale = Vector3.one;
        newGift.GetComponent<RectTransform>().anchoredPosition = fromRt.anchoredPosition;
        newGift.SetActive(true);
        float posX = newGift.GetComponent<RectTransform>().anchoredPosition.x, posY = newGift.GetComponent<RectTransform>().anchoredPosition.y;
        float aniTime = 1.5f;
        Vector2 target = new Vector2(toRt.localPosition.x - 100, toRt.localPosition.y + 20);
        DOTween.To(() => { return posX; }, x => posX = x, target.x, aniTime);
        DOTween.To(() => { return posY; }, x => posY = x, target.y, aniTime);
        Vector2 newPos = new Vector3(posX, posY);
        while (Vector2.Distance(target, newPos) > 0.1)
        {
            newPos = new Vector3(posX, posY);
            newGift.GetComponent<RectTransform>().anchoredPosition = newPos;
            yield return 0;
        }
        SeatByRemoteId(to_sid).GotGift(newGift);
    }

    public bool VisitorMode
    {
        get
        {
            return mVisitorMode;
        }
        // A visitor never sees the chat button. Switching to seated also hides the sit buttons,
        // because the player already has a seat.
        set
        {
            mVisitorMode = value;
            btnChat.gameObject.SetActive(!mVisitorMode);
            if (!mVisitorMode)
                hideSeatsSitButtons();
        }
    }

    /// <summary>
    /// Own-seat messages are skipped because usrTextChat already showed them when they were sent.
    /// </summary>
    public void TextChatWithSeat(int seatid, string s)
    {
        if (seatid == mHumanSeatId)
            return;
        SeatByRemoteId(seatid).DidTextChat(s);
    }
}
