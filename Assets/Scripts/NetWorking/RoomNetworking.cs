/*
 * Connects a RoomScene instance to the table UI in both directions. Outgoing methods such as Fold,
 * Bet or SitDown wrap their arguments in a request object and pass it to roomScene. Incoming
 * server messages arrive through callbacks that registerHandlers installs on roomScene. Those
 * callbacks unpack the message and forward its fields to the public hook delegates that the UI
 * assigns, and they only log a warning when a hook is unset. roomScene is created only in Awake,
 * so every request method and Update depend on Awake having run first. Update sends a heartbeat
 * whenever more than 30 seconds pass without a send or an ack.
 */
using System;
using Solvirex.Dalrarix.Networking;
using NetProto;
using NetProto.Proto;

using UnityEngine;

public class RoomNetworking : MonoBehaviour {

	/// <summary>
	/// Created once in Awake and never replaced; every request and every handler registration goes
	/// through this instance.
	/// </summary>
	RoomScene roomScene;
    /// <summary>
    /// These response callbacks are built only in registerHandlers, so they stay null when
    /// OFFLINE_MODE is true. The request methods that pass them still hand over that null.
    /// </summary>
    Action<object> gotHoldemInitSyncTableSucceedAction;
    Action<object> gotHeartBeatAckAction;
    Action<object> gotSitDownSucceedAction;
    Action<object> gotProfileLikeSucceedAction;
    Action<object> gotProfileDislikeSucceedAction;
    Action<object> gotProfileSucceedAction;

    /// <summary>
    /// Seconds since the last heartbeat was sent or acknowledged. It is reset to zero on both
    /// events.
    /// </summary>
    float heartbeatCount = 0f;
    /// <summary>
    /// Raised through _onDisconnected, which registerHandlers assigns to roomScene._onDisconnected.
    /// </summary>
    public event Action DisconnectedHandler;

    #region room hook
    /// <summary>
    /// Each hook is assigned by the UI and read at the moment a message arrives, so a hook set late
    /// misses earlier messages. Several properties share one delegate type: all-in, raise, bet and
    /// call use SeatBetChipsHook, and check, fold, sit-down and leave use TableSeatIdHook.
    /// </summary>
    public TableSetInfoHook _tableSetInfoHook { get; set; }
	public SeatSetInfoHook _seatSetInfoHook { get; set; }
    public PreflopWithCardsHook _preflopWithCardsHook { get; set; }
    public CommunityCardShowHook _communityCardShowHook { get; set; }
    public PreflopNoCardsHook _preflopWithoutCardsHook { get; set; }
    public FlopHook _flopHook { get; set; }
    public TurnHook _turnHook { get; set; }
    public RiverHook _riverHook { get; set; }
    public HandStartHook _handStartHook { get; set; }
    public ShowHandWithSeatHook _showHandWithCardsHook { get; set; }
    public ActiveSeatHook _activeSeatHook { get; set; }
    public SeatActionHook _seatActionHook { get; set; }
    public SeatBetChipsHook _allInWithSeatHook { get; set; }
    public SeatBetChipsHook _raiseWithSeatHook { get; set; }
    public SeatBetChipsHook _betWithSeatHook { get; set; }
    public TableSeatIdHook _checkWithSeatHook { get; set; }
    public SeatBetChipsHook _callWithSeatHook { get; set; }
    public TableSeatIdHook _foldWithSeatHook { get; set; }
    public TableWinnerInfoHook _winWithSeatHook { get; set; }
    public TableIdHook _handEndHook { get; set; }
    public TableVisitorModeHook _visitorModeHook { get; set; }
    public TableIdHook _tableNoEnoughChipsHook { get; set; }
    public TableIdHook _waitForOthersHook { get; set; }
    public TableIdHook _waitForNextHandHook { get; set; }
    public TableBuyInHook _buyInHook { get; set; }
    public TableSeatIdHook _sitDownHook { get; set; }
    public TableSeatIdHook _leaveWithSeatHook { get; set; }
    public TableChipsSendHook _tableChipsSendHook { get; set; }
    public TableGiftSendHook _tableGiftSendHook { get; set; }
    public TableTextChatHook _tableTextChatHook { get; set; }
    public TableGiftListHook _tableGiftFoodListHook { get; set; }
    public TableGiftListHook _tableGiftDrinkListHook { get; set; }
    public TableUidHook _profileLikeHook { get; set; }
    public TableUidHook _profileDislikeHook { get; set; }
    public TableProfileHook _profileGetHook { get; set; }
    #endregion

    void Awake() {
		// roomScene's own handlers are registered even in offline mode; only this component's
		// forwarding callbacks depend on the flag below.
		roomScene = new RoomScene ();
		roomScene.registerHandlers ();

        // In offline mode no server callbacks or disconnect forwarding are installed on roomScene,
        // and the response actions stay null.
        if (!Settings.OFFLINE_MODE) {
					registerHandlers ();
				}
    }

    private void OnEnable() {
        // The null check covers an OnEnable that runs before Awake has created roomScene. After a
        // disable and re-enable, this re-registers what OnDisable removed.
        if (roomScene != null) {
            roomScene.registerHandlers();
        }
    }

    private void OnDisable() {
        // Pairs with OnEnable, so a disabled component stops receiving roomScene's messages
        // without losing its hook assignments.
        if (roomScene != null) {
            roomScene.UnregisterHandlers();
        }
    }

	// Update is called once per frame
	void Update () {
        // Time.deltaTime adds the frame time in seconds. For example, 29.99 plus a 0.02 frame
        // gives 30.01, which passes the strict > 30 test, so a request is sent and the counter
        // restarts at 0.
        heartbeatCount += Time.deltaTime;
        if (heartbeatCount > 30) {
            // gotHeartBeatAckAction also zeroes the counter when the ack arrives, so the next
            // heartbeat is timed from whichever of the two came last.
            roomScene.HeartBeatReq(gotHeartBeatAckAction);
            heartbeatCount = 0;
        }
    }

	/// <summary>
	/// Builds the response lambdas and assigns one forwarding method to each roomScene hook. It
	/// runs only from Awake and only when not offline.
	/// </summary>
	void registerHandlers() {
        // Without this assignment DisconnectedHandler is never raised, because _onDisconnected is
        // its only caller.
        roomScene._onDisconnected = _onDisconnected;
        // The cast assumes roomScene delivers a holdem_init_table_info here; any other object type
        // throws InvalidCastException inside the callback.
        gotHoldemInitSyncTableSucceedAction = (obj) => {
            holdem_init_table_info info = (holdem_init_table_info)obj;
            if (_tableSetInfoHook != null) {
                _tableSetInfoHook(info);
            } else {
                Debug.LogWarning("TODO: _tableSetInfoHook");
            }
        };
        // The ack's payload is ignored; only its arrival matters, and it restarts the 30-second
        // timer.
        gotHeartBeatAckAction = (obj) => {
            heartbeatCount = 0;
        };
        // Used only as the completion callback of SitDown. It reports the seat that was actually
        // taken, as given by the reply's tid and id.
        gotSitDownSucceedAction = (obj) => {
            table_seat_id_info info = (table_seat_id_info)obj;
            if (_sitDownHook != null) {
                _sitDownHook(info.tid, info.id);
            } else {
                Debug.LogWarning("TODO: _sitDownHook");
            }
        };
        gotProfileLikeSucceedAction = (obj) => {
            table_uid_info info = (table_uid_info)obj;
            if (_profileLikeHook != null) {
                _profileLikeHook(info.tid, info.uid);
            } else {
                Debug.LogWarning("TODO: _profileLikeHook");
            }
        };
        gotProfileDislikeSucceedAction = (obj) => {
            table_uid_info info = (table_uid_info)obj;
            if (_profileDislikeHook != null) {
                _profileDislikeHook(info.tid, info.uid);
            } else {
                Debug.LogWarning("TODO: _profileDislikeHook");
            }
        };
        // The name and the like and dislike counts come from the server reply, not from local
        // state.
        gotProfileSucceedAction = (obj) => {
            table_profile_info info = (table_profile_info)obj;
            if (_profileGetHook != null) {
                _profileGetHook(info.tid, info.uid, info.name, info.like, info.dislike);
            } else {
                Debug.LogWarning("TODO: _profileGetHook");
            }
        };
        // Each roomScene hook receives a typed message, unlike the object-typed lambdas above, so
        // no casts are needed in the methods below.
        roomScene._gotHoldemActiveSeatHook = gotHoldemActiveSeat;
        roomScene._gotHoldemCheckWithSeatHook = gotHoldemCheckWithSeat;
        roomScene._gotHoldemCallWithSeatHook = gotHoldemCallWithSeat;
        roomScene._gotHoldemFoldWithSeatHook = gotHoldemFoldWithSeat;
        roomScene._gotHoldemFlopWithCardsHook = gotHoldemFlopWithCards;
        roomScene._gotHoldemTurnWithCardHook = gotHoldemTurnWithCard;
        roomScene._gotHoldemRiverWithCardHook = gotHoldemRiverWithCard;
        roomScene._gotHoldemPreflopWithCardsHook = gotHoldemPreflopWithCards;
        roomScene._gotHoldemPreflopWithoutCardsHook = gotHoldemPreflopWithoutCards;
        roomScene._gotHoldemHandStartInfoHook = gotHoldemHandStartInfo;
        roomScene._gotHoldemShowHandWithSeatHook = gotHoldemShowHandWithSeat;
        roomScene._gotHoldemAllInWithSeatHook = gotHoldemAllInWithSeat;
        roomScene._gotHoldemRaiseWithSeatHook = gotHoldemRaiseWithSeat;
        roomScene._gotHoldemBetWithSeatHook = gotHoldemBetWithSeat;
        roomScene._gotHoldemSeatActionHook = gotHoldemSeatAction;
        roomScene._gotHoldemSeatInfoHook = gotHoldemSeatInfo;
        roomScene._gotHoldemTableWinnerInfoHook = gotHoldemTableWinnerInfo;
        roomScene._gotHoldemHandEndHook = gotHoldemHandEnd;
        roomScene._gotVisitorModeHook = gotVisitorMode;
        roomScene._gotTableBuyInInfoHook = gotBuyIn;
        roomScene._gotTableNoEnoughChipsHook = gotTableNoEnoughChips;
        roomScene._gotLeaveWithSeatHook = gotLeaveWithSeat;
        roomScene._gotWaitForOthersHook = gotWaitForOthers;
        roomScene._gotWaitForNextHandHook = gotWaitForNextHand;
        roomScene._gotChipsSendHook = gotChipsSendInfo;
        roomScene._gotGiftSendHook = gotGiftSendInfo;
        roomScene._gotTextChatHook = gotTextChatInfo;
        roomScene._gotGiftFoodListHook = gotGiftFoodList;
        roomScene._gotGiftDrinkListHook = gotGiftDrinkList;
    }

    /// <summary>
    /// All the got* methods follow the same pattern: if the matching UI hook is set, unpack the
    /// message into its arguments; otherwise log a warning and drop the message.
    /// </summary>
    void gotHoldemActiveSeat(table_seat_id_info info) {
        if (_activeSeatHook != null) {
            _activeSeatHook(info.tid, info.id);
        } else {
            Debug.LogWarning("TODO: gotHoldemActiveSeat");
        }
    }

    /// <summary>
    /// The five booleans tell the UI which actions are allowed; min and max bound the bet or raise
    /// amount, and balance is the seat's chips.
    /// </summary>
    void gotHoldemSeatAction(holdem_seat_action_info info) {
        if (_seatActionHook != null) {
            _seatActionHook(info.tid, info.fold, info.check, info.bet, info.call, info.raise, info.min, info.max, info.balance);
        } else {
            Debug.LogWarning("TODO: gotHoldemSeatAction");
        }
    }

    void gotHoldemCheckWithSeat(table_seat_id_info info) {
        if (_checkWithSeatHook != null) {
            _checkWithSeatHook(info.tid, info.id);
        } else {
            Debug.LogWarning("TODO: gotHoldemCheckWithSeat");
        }
    }

    void gotHoldemCallWithSeat(holdem_seat_chips_bet_info info) {
        if (_callWithSeatHook != null) {
            _callWithSeatHook(info.tid, info.id, info.bet, info.chips);
        } else {
            Debug.LogWarning("TODO: gotHoldemCallWithSeat");
        }
    }

    void gotHoldemFoldWithSeat(table_seat_id_info info) {
        if (_foldWithSeatHook != null) {
            _foldWithSeatHook(info.tid, info.id);
        } else {
            Debug.LogWarning("TODO: gotHoldemFoldWithSeat");
        }
    }

    /// <summary>
    /// One flop message drives two hooks in order: first the three cards and pot, then the seat to
    /// act. The UI thus shows the cards before it highlights the active seat.
    /// </summary>
    void gotHoldemFlopWithCards(holdem_flop_info info) {
        if (_flopHook != null) {
            _flopHook(info.tid, info.card1, info.card2, info.card3, info.mainpot);
        } else {
            Debug.LogWarning("TODO: gotHoldemFlopWithCards");
        }

        // This runs even when _flopHook is unset, so the active seat still advances if only card
        // display is missing.
        if (_activeSeatHook != null) {
            _activeSeatHook(info.tid, info.active_seat_id);
        } else {
            Debug.LogWarning("TODO: _activeSeatHook");
        }
    }

    /// <summary>
    /// Same two-step order as the flop, with a single card.
    /// </summary>
    void gotHoldemTurnWithCard(holdem_turn_info info) {
        if (_turnHook != null) {
            _turnHook(info.tid, info.card, info.mainpot);
        } else {
            Debug.LogWarning("TODO: _turnHook");
        }

        if (_activeSeatHook != null) {
            _activeSeatHook(info.tid, info.active_seat_id);
        } else {
            Debug.LogWarning("TODO: _activeSeatHook");
        }
    }

    /// <summary>
    /// Same two-step order as the flop and turn.
    /// </summary>
    void gotHoldemRiverWithCard(holdem_river_info info) {
        if (_riverHook != null) {
            _riverHook(info.tid, info.card, info.mainpot);
        } else {
            Debug.LogWarning("TODO: gotHoldemRiverWithCard");
        }

        if (_activeSeatHook != null) {
            _activeSeatHook(info.tid, info.active_seat_id);
        } else {
            Debug.LogWarning("TODO: _activeSeatHook");
        }
    }

    /// <summary>
    /// Carries the two hole cards for the table's own player; other seats arrive through the
    /// no-cards variant below with only a seat id.
    /// </summary>
    void gotHoldemPreflopWithCards(holdem_preflop_info info) {
        if (_preflopWithCardsHook != null) {
            _preflopWithCardsHook(info.tid, info.card1, info.card2);
        } else {
            Debug.LogWarning("TODO: _preflopWithCardsHook");
        }
    }

    void gotHoldemPreflopWithoutCards(table_seat_id_info info) {
        if (_preflopWithoutCardsHook != null) {
            _preflopWithoutCardsHook(info.tid, info.id);
        } else {
            Debug.LogWarning("TODO: _preflopWithoutCardsHook");
        }
    }

    /// <summary>
    /// Unpacks the dealer, blind, small-blind and big-blind seats with their bets and balances,
    /// plus the starting main pot, in the order that HandStartHook declares.
    /// </summary>
    void gotHoldemHandStartInfo(holdem_hand_start_info info) {
        if (_handStartHook != null) {
            _handStartHook(info.tid,
                           info.dealer_seat_id,
                           info.blind,
                           info.sb_seat_id,
                           info.sb_seat_bet,
                           info.sb_seat_balance,
                           info.bb_seat_id,
                           info.bb_seat_bet,
                           info.bb_seat_balance,
                           info.mainpot);
        } else {
            Debug.LogWarning("TODO: gotHoldemHandStartInfo");
        }
    }

    void gotHoldemShowHandWithSeat(holdem_seat_cards_info info) {
        if (_showHandWithCardsHook != null) {
            _showHandWithCardsHook(info.tid, info.sid, info.card1, info.card2);
        } else {
            Debug.LogWarning("_showHandWithCardsHook");
        }
    }

    void gotHoldemAllInWithSeat(holdem_seat_chips_bet_info info) {
        if (_allInWithSeatHook != null) {
            _allInWithSeatHook(info.tid, info.id, info.bet, info.chips);
        } else {
            Debug.LogWarning("_allInWithSeatHook");
        }
    }

    void gotHoldemRaiseWithSeat(holdem_seat_chips_bet_info info) {
        if (_raiseWithSeatHook != null) {
            _raiseWithSeatHook(info.tid, info.id, info.bet, info.chips);
        } else {
            Debug.LogWarning("_raiseWithSeatHook");
        }
    }

    void gotHoldemBetWithSeat(holdem_seat_chips_bet_info info) {
        if (_betWithSeatHook != null) {
            _betWithSeatHook(info.tid, info.id, info.bet, info.chips);
        } else {
            Debug.LogWarning("_betWithSeatHook");
        }
    }

    /// <summary>
    /// Forwards one seat's state, including uid, name, chips, current bet and last action code, to
    /// the UI.
    /// </summary>
    void gotHoldemSeatInfo(holdem_table_seat_info info) {
        if (_seatSetInfoHook != null) {
            _seatSetInfoHook(info.tid, info.sid, info.uid, info.name, info.chips, info.bet, info.action);
        } else {
            Debug.LogWarning("_seatSetInfoHook");
        }
    }

    /// <summary>
    /// cards is passed as the raw byte array from the message, not copied or converted.
    /// </summary>
    void gotHoldemTableWinnerInfo(holdem_winner_info info) {
        if (_winWithSeatHook != null) {
            _winWithSeatHook(info.tid,
                            info.sid,
                            info.handtype,
                            info.chips,
                            info.total,
                            info.cards);
        } else {
            Debug.LogWarning("_winWithSeatHook");
        }

    }

    void gotHoldemHandEnd(table_id_info info) {
        if (_handEndHook != null) {
            _handEndHook(info.tid);
        } else {
            Debug.LogWarning("_handEndHook");
        }
    }

    /// <summary>
    /// idle_seats is passed through unchanged; the UI decides how to offer those seats to a
    /// visitor.
    /// </summary>
    void gotVisitorMode(table_visitor_mode_info info) {
        if (_visitorModeHook != null) {
            _visitorModeHook(info.tid, info.is_visitor, info.idle_seats);
        } else {
            Debug.LogWarning("__visiroModeHook");
        }
    }

    void gotBuyIn(table_buyin_info info) {
        if (_buyInHook != null) {
            _buyInHook(info.tid, info.min, info.max, info.balance);
        } else {
            Debug.LogWarning("_buyInHook");
        }
    }

    void gotTableNoEnoughChips(table_id_info info) {
        if (_tableNoEnoughChipsHook != null) {
            _tableNoEnoughChipsHook(info.tid);
        } else {
            Debug.LogWarning("_tableNoEnoughChipsHook");
        }
    }

    void gotLeaveWithSeat(table_seat_id_info info) {
        if (_leaveWithSeatHook != null) {
            _leaveWithSeatHook(info.tid, info.id);
        } else {
            Debug.LogWarning("_leaveWithSeatHook");
        }
    }

    void gotWaitForOthers(table_id_info info) {
        if (_waitForOthersHook != null) {
            _waitForOthersHook(info.tid);
        } else {
            Debug.LogWarning("_waitForOthersHook");
        }
    }

    void gotWaitForNextHand(table_id_info info) {
        if (_waitForNextHandHook != null) {
            _waitForNextHandHook(info.tid);
        } else {
            Debug.LogWarning("_waitForNextHandHook");
        }
    }

    /// <summary>
    /// Forwards a completed chip transfer between two seats.
    /// </summary>
    void gotChipsSendInfo(chips_send_ack_info info) {
        if (_tableChipsSendHook != null) {
            _tableChipsSendHook(info.tid, info.from_seat, info.to_seat, info.chips);
        } else {
            Debug.LogWarning("_chipsSendHook");
        }
    }

    /// <summary>
    /// to_seats is an array because the acknowledgement may name several recipient seats; balance
    /// is forwarded as the message carries it.
    /// </summary>
    void gotGiftSendInfo(gift_send_ack_info info) {
        if (_tableGiftSendHook != null) {
            _tableGiftSendHook(info.tid, info.from_seat, info.to_seats, info.gift_type, info.gift_id, info.balance);
        } else {
            Debug.LogWarning("_tableGiftSendHook");
        }
    }

    void gotTextChatInfo(text_chat_ack_info info) {
        if (_tableTextChatHook != null) {
            _tableTextChatHook(info.tid, info.channel_id, info.seat_id, info.text);
        } else {
            Debug.LogWarning("_tableTextChatHook");
        }
    }

    /// <summary>
    /// The food and drink list handlers share TableGiftListHook and differ only in which property
    /// they invoke.
    /// </summary>
    void gotGiftFoodList(gift_list_info info) {
        if (_tableGiftFoodListHook != null) {
            _tableGiftFoodListHook(info.tid, info.data);
        } else {
            Debug.LogWarning("_tableGiftFoodListHook");
        }
    }

    void gotGiftDrinkList(gift_list_info info) {
        if (_tableGiftDrinkListHook != null) {
            _tableGiftDrinkListHook(info.tid, info.data);
        } else {
            Debug.LogWarning("_tableGiftDrinkistHook");
        }
    }

    /// <summary>
    /// The request methods below send and return at once. Any result comes back later through the
    /// hooks above, never as a return value.
    /// </summary>
    public void Fold(UInt32 tid){
        table_id_info req = new table_id_info ();
        req.tid = tid;
        roomScene.FoldReq(req);
    }

    public void Check(UInt32 tid) {
        table_id_info req = new table_id_info ();
        req.tid = tid;
        roomScene.CheckReq(req);
    }

    public void Call(UInt32 tid) {
        table_id_info req = new table_id_info ();
        req.tid = tid;
        roomScene.CallReq(req);
    }

    /// <summary>
    /// Bet passes the chip amount in a table_chips_info; Fold, Check, Call and AllIn need only the
    /// tid.
    /// </summary>
    public void Bet(UInt32 tid, UInt64 chips) {
        table_chips_info req = new table_chips_info ();
        req.tid = tid;
        req.chips = chips;
        roomScene.BetReq(req);
    }

    public void AllIn(UInt32 tid) {
        table_id_info req = new table_id_info ();
        req.tid = tid;
        roomScene.AllInReq(req);
    }

    /// <summary>
    /// The result is delivered to gotSitDownSucceedAction, which calls _sitDownHook.
    /// </summary>
    public void SitDown(UInt32 tid, int sid) {
        table_seat_id_info req = new table_seat_id_info();
        req.tid = tid;
        // The cast to byte keeps only the low 8 bits in the default unchecked context: 3 stays 3,
        // but 257 becomes 1 and -1 becomes 255.
        req.id = (byte)sid;
        roomScene.SitDownReq(req, gotSitDownSucceedAction);
    }

    public void TextChat(UInt32 tid, string s) {
        text_chat_req_info req = new text_chat_req_info();
        req.tid = tid;
        // The channel is fixed at 0 on send, while received chat messages report their own
        // channel_id.
        req.channel_id = 0;
        req.text = s;
        roomScene.TextChatReq(req);
    }

    public void GetGiftFoodList(UInt32 tid) {
        table_id_info req = new table_id_info();
        req.tid = tid;
        roomScene.GiftFoodListReq(req);
    }

    public void GetGiftDrinkList(UInt32 tid) {
        table_id_info req = new table_id_info();
        req.tid = tid;
        roomScene.GiftDrinkListReq(req);
    }

    /// <summary>
    /// The reply arrives in gotHoldemInitSyncTableSucceedAction, which hands the whole
    /// holdem_init_table_info to _tableSetInfoHook.
    /// </summary>
    public void SyncInitTable(UInt32 tid) {
        table_id_info req = new table_id_info();
        req.tid = tid;
        roomScene.GetInitSyncTable(req, gotHoldemInitSyncTableSucceedAction);
    }

    public void BuyIn(UInt32 tid, UInt64 chips) {
        table_chips_info req = new table_chips_info();
        req.tid = tid;
        req.chips = chips;
        roomScene.BuyInReq(req);
    }

    public void BuyGiftForSeat(UInt32 tid, int seatId, int giftType, int giftId) {
        // The format fields use d, which accepts the integer arguments as given.
        Debug.LogWarningFormat("TODO: BuyGiftForSeat tid {0:d} seat {1:d} giftType: {2:d} giftId {3:d}", tid, seatId, giftType, giftId);
        gift_send_req_info req = new gift_send_req_info();
        req.tid = tid;
        // seatId, giftType and giftId are each truncated to a byte the same way as in SitDown, so
        // values above 255 wrap.
        req.to_seat = (byte)seatId;
        req.gift_type = (byte)giftType;
        req.gift_id = (byte)giftId;
        roomScene.GiftSendReq(req);
    }

    /// <summary>
    /// The seat is narrowed to a byte, but chips stays a full UInt32 in the request.
    /// </summary>
    public void SendChipsForSeat(UInt32 tid, int seatId, UInt32 chips) {
        chips_send_req_info req = new chips_send_req_info();
        req.tid = tid;
        req.to_seat = (byte)seatId;
        req.chips = chips;
        roomScene.ChipsSendReq(req);
    }

    /// <summary>
    /// Sends an immediate heartbeat with a caller-supplied callback. It does not reset
    /// heartbeatCount, so the timed heartbeat in Update keeps its own schedule.
    /// </summary>
    public void HeartBeatReq(Action<object> act) {
        roomScene.HeartBeatReq(act);
    }

    /// <summary>
    /// Like, Dislike and ProfileGetReq pass a stored reply callback; AddFriend and Abuse send no
    /// callback and report nothing back here.
    /// </summary>
    public void Like(UInt32 tid, UInt32 uid) {
        table_uid_info req = new table_uid_info();
        req.tid = tid;
        req.uid = uid;
        roomScene.LikeReq(req, gotProfileLikeSucceedAction);
    }

    public void Dislike(UInt32 tid, UInt32 uid) {
        table_uid_info req = new table_uid_info();
        req.tid = tid;
        req.uid = uid;
        roomScene.DislikeReq(req, gotProfileDislikeSucceedAction);
    }

    public void AddFriend(UInt32 tid, UInt32 uid) {
        table_uid_info req = new table_uid_info();
        req.tid = tid;
        req.uid = uid;
        roomScene.AddFriendReq(req);
    }

    public void Abuse(UInt32 tid, UInt32 uid) {
        table_uid_info req = new table_uid_info();
        req.tid = tid;
        req.uid = uid;
        roomScene.AbuseReq(req);
    }

    /// <summary>
    /// The reply reaches _profileGetHook through gotProfileSucceedAction.
    /// </summary>
    public void ProfileGetReq(UInt32 tid, UInt32 uid) {
        table_uid_info req = new table_uid_info();
        req.tid = tid;
        req.uid = uid;
        roomScene.ProfileGetReq(req, gotProfileSucceedAction);
    }

    /// <summary>
    /// Leave and StandUp send the same table_id_info shape and differ only in which roomScene
    /// request they call.
    /// </summary>
    public void Leave(UInt32 tid) {
        table_id_info req = new table_id_info();
        req.tid = tid;
        roomScene.LeaveReq(req);
    }

    public void StandUp(UInt32 tid){
        table_id_info req = new table_id_info();
        req.tid = tid;

        roomScene.StandUpReq(req);
    }

    /// <summary>
    /// The null check skips the call when nothing has subscribed to DisconnectedHandler.
    /// </summary>
    private void _onDisconnected() {
        if(DisconnectedHandler != null) {
            DisconnectedHandler.Invoke();
        }
    }

    /// <summary>
    /// The hook signatures define the argument order the UI must follow; seat ids and cards are
    /// widened to int from the message fields.
    /// </summary>
    public delegate void ActiveSeatHook(UInt32 tid, int seatid);
    public delegate void CommunityCardShowHook(UInt32 tid, int id, int card_id);
    public delegate void FlopHook(UInt32 tid, int card1, int card2, int card3, UInt64 mainpot);
    public delegate void HandStartHook(UInt32 tid, int dealerId, UInt32 blind, int sbSeatId, UInt64 sbSeatBet, UInt64 sbSeatBalance, int bbSeatId, UInt64 bbSeatBet, UInt64 bbSeatBalance, UInt64 mainpot);
    public delegate void PreflopNoCardsHook(UInt32 tid, int seatid);
    public delegate void PreflopWithCardsHook(UInt32 tid, int card1, int card2);
    public delegate void RiverHook(UInt32 tid, int card, UInt64 mainpot);
    /// <summary>
    /// A single call describes the full set of choices for the current turn, not one action.
    /// </summary>
    public delegate void SeatActionHook(UInt32 tid, bool fold, bool check, bool bet, bool call, bool raise, UInt64 min, UInt64 max, UInt64 balance);
    public delegate void SeatBetChipsHook(UInt32 tid, int seatid, UInt64 bet, UInt64 chips);
    public delegate void SeatSetInfoHook(UInt32 tid, int seatid, UInt32 uid, string name, UInt64 chips, UInt64 bet, int action);
    public delegate void ShowHandWithSeatHook(UInt32 tid, int seatid, int card1, int card2);
    public delegate void TableBuyInHook(UInt32 tid, UInt64 min, UInt64 max, UInt64 balance);
    public delegate void TableChipsSendHook(UInt32 tid, int from_sid, int to_sid, UInt32 chips);
    public delegate void TableGiftListHook(UInt32 tid, gift_item_info[] data);
    /// <summary>
    /// Unlike the other seat-based hooks, this one takes the recipients as a raw byte array of
    /// seats.
    /// </summary>
    public delegate void TableGiftSendHook(UInt32 tid, int from_sid, byte[] to_seats, int gift_type, int gift_id, UInt64 balance);
    public delegate void TableIdHook(UInt32 tid);
    public delegate void TableProfileHook(UInt32 tid, UInt32 uid, string name, UInt32 like, UInt32 dislike);
    public delegate void TableSeatIdHook(UInt32 tid, int sid);
    public delegate void TableSetInfoHook(holdem_init_table_info info);
    public delegate void TableTextChatHook(UInt32 tid, int channel_id, int seatid, string s);
    public delegate void TableUidHook(UInt32 tid, UInt32 uid);
    public delegate void TableVisitorModeHook(UInt32 tid, bool isVisitor, byte[] idleSeats);
    /// <summary>
    /// handtype and cards are passed as the server encodes them; this class does not interpret
    /// them.
    /// </summary>
    public delegate void TableWinnerInfoHook(UInt32 tid, int sid, int handtype, UInt64 chips, UInt64 total, byte[] cards);
    public delegate void TurnHook(UInt32 tid, int card, UInt64 mainpot);
}
