/*
 * Connects a poker table screen to the shared NetCore connection. Table, chat, gift and profile
 * requests go out through NetCore, and incoming table messages come back through per-message hook
 * properties that callers assign on this object. The constructor takes over NetCore's disconnect
 * hook, so a disconnect reaches whoever set _onDisconnected on the most recently constructed
 * instance. registerHandlers installs one decoding callback per incoming message id, and
 * UnregisterHandlers removes exactly that set of ids. The callbacks read the hooks only when a
 * message arrives, so hooks can be assigned before or after registration; requests that expect a
 * one-shot reply register their Action first and then send.
 */
using System;
using UnityEngine;
using NetProto;
using NetMsgId = NetProto.Api.ENetMsgId;

namespace Solvirex.Dalrarix.Networking
{
    // 房间场景
    public class RoomScene
    {
#region 协议响应委托

        /// <summary>
        /// Each hook type takes one decoded protocol object, and OnDisconnectedHandler takes none.
        /// Several message ids share a payload type, so the message id decides which property
        /// fires, not the payload type. For example, table_seat_id_info is used for active seat,
        /// check, fold, preflop without cards and leave.
        /// </summary>
        public delegate void OnDisconnectedHandler();
        public delegate void GotHoldemSeatIdHook(NetProto.Proto.table_seat_id_info info);
        public delegate void GotHoldemSeatActionHook(NetProto.Proto.holdem_seat_action_info info);
        public delegate void GotHoldemSeatChipsBetInfoHook(NetProto.Proto.holdem_seat_chips_bet_info info);
        public delegate void GotHoldemFlopWithCardsHook(NetProto.Proto.holdem_flop_info info);
        public delegate void GotHoldemTurnWithCardHook(NetProto.Proto.holdem_turn_info info);
        public delegate void GotHoldemRiverWithCardHook(NetProto.Proto.holdem_river_info info);
        public delegate void GotHoldemPreflopWithCardsHook(NetProto.Proto.holdem_preflop_info info);
        public delegate void GotHoldemHandStartInfoHook(NetProto.Proto.holdem_hand_start_info info);
        public delegate void GotHoldemShowHandWithSeatHook(NetProto.Proto.holdem_seat_cards_info info);
        public delegate void GotHoldemSeatInfoHook( NetProto.Proto.holdem_table_seat_info info );
        public delegate void GotHoldemTableWinnerInfoHook(NetProto.Proto.holdem_winner_info info);
        /// <summary>
        /// TableIdHook carries only a table id. It is reused for hand end, not-enough-chips,
        /// wait-for-others and wait-for-next-hand, and these four differ only in which property
        /// holds the handler.
        /// </summary>
        public delegate void TableIdHook(NetProto.Proto.table_id_info info);
        public delegate void GotVisitorModeHook(NetProto.Proto.table_visitor_mode_info info);
        public delegate void GotTableBuyInInfoHook(NetProto.Proto.table_buyin_info info);
        public delegate void GotChipsSendHook(NetProto.Proto.chips_send_ack_info info);
        public delegate void GotGiftSendHook(NetProto.Proto.gift_send_ack_info info);
        public delegate void GotTextChatHook(NetProto.Proto.text_chat_ack_info info);
        /// <summary>
        /// One list type serves both the food and the drink replies. They arrive under separate
        /// message ids and are sent to separate properties.
        /// </summary>
        public delegate void GotGiftListHook(NetProto.Proto.gift_list_info info);

        #endregion

        #region 成员

        /// <summary>
			/// 断开连接时的委托
			/// </summary>
			public OnDisconnectedHandler _onDisconnected;
        #region 一轮游戏开始后
        /// <summary>
        /// 开始一轮发牌
        /// </summary>
        public GotHoldemHandStartInfoHook _gotHoldemHandStartInfoHook { get; set; }

        /// <summary>
        /// current seat id
        /// </summary>
        public GotHoldemSeatIdHook _gotHoldemActiveSeatHook { get; set; }


        /// <summary>
        /// 牌局在Flop阶段，玩家选择了allin，此时所有玩家之间的allin金额相同。table.hot_flop.active_seat 行动玩家座位；
        /// </summary>
        public GotHoldemShowHandWithSeatHook _gotHoldemShowHandWithSeatHook { get; set; }

        /// <summary>
        /// 玩家座位信息
        /// </summary>
        public GotHoldemSeatInfoHook _gotHoldemSeatInfoHook { get; set; }



        #endregion 一轮游戏开始后

        /// <summary>
        /// 服务器都确认Table牌桌动作完成
        /// 客户端可以发送协议
        /// </summary>
        public TableIdHook _gotHoldemHandEndHook { get; set; }

        /// <summary>
        /// Invoked with the decoded table_visitor_mode_info when table_visitor_mode_ack arrives. If
        /// it is unset, the callback in registerHandlers only logs a warning and still returns the
        /// decoded object to the dispatcher.
        /// </summary>
        public GotVisitorModeHook _gotVisitorModeHook { get; set; }

        /// <summary>
        /// 玩家筹码没有达到坐下的最低要求
        /// </summary>
        public TableIdHook _gotTableNoEnoughChipsHook { get; set; }


        /// <summary>
        /// 等待所有其他玩家完成动作
        /// 客户端需要等待，不可发送协议
        /// </summary>
        public TableIdHook _gotWaitForOthersHook { get; set; }

        /// <summary>
        /// 本局游戏结束后，等待下一局游戏开始
        /// 客户端需要等待，不可发送协议
        /// </summary>
        public TableIdHook _gotWaitForNextHandHook { get; set; }


        /// <summary>
        /// Fed by holdem_seat_action_ack. This property and the ones after it map one to one onto
        /// message ids in registerHandlers. Check, fold, preflop-without-cards and leave share
        /// GotHoldemSeatIdHook, and call, all-in, raise and bet share
        /// GotHoldemSeatChipsBetInfoHook. A single method can be assigned to several of them, but
        /// its argument will not tell it which message fired.
        /// </summary>
        public GotHoldemSeatActionHook _gotHoldemSeatActionHook { get; set; }
        /// <summary>
        /// Fed by holdem_check_with_seat_ack with only a seat id; no chip amount comes with a
        /// check.
        /// </summary>
        public GotHoldemSeatIdHook _gotHoldemCheckWithSeatHook { get; set; }
        /// <summary>
        /// Fed by holdem_call_with_seat_ack, and decoded as holdem_seat_chips_bet_info like all-in,
        /// raise and bet.
        /// </summary>
        public GotHoldemSeatChipsBetInfoHook _gotHoldemCallWithSeatHook { get; set; }
        /// <summary>
        /// Fed by holdem_fold_with_seat_ack, with the same seat-id-only payload as check.
        /// </summary>
        public GotHoldemSeatIdHook _gotHoldemFoldWithSeatHook { get; set; }
        /// <summary>
        /// Flop, turn and river each arrive under their own id and have their own payload type:
        /// holdem_flop_info, holdem_turn_info and holdem_river_info.
        /// </summary>
        public GotHoldemFlopWithCardsHook _gotHoldemFlopWithCardsHook { get; set; }
        public GotHoldemTurnWithCardHook _gotHoldemTurnWithCardHook { get; set; }
        public GotHoldemRiverWithCardHook _gotHoldemRiverWithCardHook { get; set; }
        /// <summary>
        /// Preflop comes in two forms under two ids. This one carries only a seat id, and
        /// _gotHoldemPreflopWithCardsHook below receives the fuller holdem_preflop_info.
        /// </summary>
        public GotHoldemSeatIdHook _gotHoldemPreflopWithoutCardsHook { get; set; }
        public GotHoldemPreflopWithCardsHook _gotHoldemPreflopWithCardsHook { get; set; }
        public GotHoldemSeatChipsBetInfoHook _gotHoldemAllInWithSeatHook { get; set; }
        public GotHoldemSeatChipsBetInfoHook _gotHoldemRaiseWithSeatHook { get; set; }
        /// <summary>
        /// Fed by holdem_win_with_seat_ack; the property name does not follow the message id name,
        /// so search by id when tracing winner handling.
        /// </summary>
        public GotHoldemTableWinnerInfoHook _gotHoldemTableWinnerInfoHook { get; set; }
        /// <summary>
        /// Fed by holdem_leave_ack. LeaveReq registers nothing, so this property is the only place
        /// a leave message surfaces in this class.
        /// </summary>
        public GotHoldemSeatIdHook _gotLeaveWithSeatHook { get; set; }
        public GotHoldemSeatChipsBetInfoHook _gotHoldemBetWithSeatHook { get; set; }
        /// <summary>
        /// Fed by table_buyin_ack, decoded as table_buyin_info.
        /// </summary>
        public GotTableBuyInInfoHook _gotTableBuyInInfoHook { get; set; }

        /// <summary>
        /// 赠送筹码成功
        /// </summary>
        public GotChipsSendHook _gotChipsSendHook { get; set; }

        /// <summary>
        /// 赠送礼物成功
        /// </summary>
        public GotGiftSendHook _gotGiftSendHook { get; set; }

        /// <summary>
        /// 文本聊天
        /// </summary>
        public GotTextChatHook _gotTextChatHook { get; set; }

        /// <summary>
        /// 取得食物礼物列表
        /// </summary>
        public GotGiftListHook _gotGiftFoodListHook { get; set; }

        /// <summary>
        /// 取得饮品礼物列表
        /// </summary>
        public GotGiftListHook _gotGiftDrinkListHook { get; set; }
        #endregion

          /// <summary>
          /// 断开连接
          /// </summary>
        private void onDisconnected()
        {
            // _onDisconnected is a public field that stays null until a caller assigns it. The
            // check keeps a disconnect with no subscriber from throwing a NullReferenceException
            // out of this callback.
            if( null != _onDisconnected )
            {
                // Because this is a delegate field, callers may combine several methods with +=;
                // invoking it runs them all in the order they were added.
                _onDisconnected();
            }
        }

        public RoomScene()
        {
            // Plain assignment replaces whatever disconnect hook NetCore held before. Constructing
            // a second RoomScene therefore routes disconnects to the new instance only. The
            // delegate also keeps this instance reachable from NetCore.Instance, and nothing in
            // this class clears the hook.
            NetCore.Instance._disconnectedHook = new NetCore.DisconnectedHook(onDisconnected);
        }

        /// <summary>
        /// Removes, one for one, every message id that registerHandlers installs, so it leaves none
        /// of this object's decoding callbacks in NetCore. It does not touch the one-shot actions
        /// set through RegisterAction, such as init sync, sit down, heartbeat, like, dislike and
        /// profile get.
        /// </summary>
        public void UnregisterHandlers()
        {
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_active_seat_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_seat_action_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_check_with_seat_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_call_with_seat_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_fold_with_seat_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_flop_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_turn_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_river_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_preflop_without_cards_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_preflop_with_cards_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_hand_start_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_showhand_with_seat_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_allin_with_seat_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_raise_with_seat_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_table_seat_info_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_win_with_seat_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_hand_end_ack );
            NetCore.Instance.UnregisterHandler( NetMsgId.holdem_bet_with_seat_ack );
            NetCore.Instance.UnregisterHandler(NetMsgId.table_visitor_mode_ack);
            NetCore.Instance.UnregisterHandler(NetMsgId.table_buyin_ack);
            NetCore.Instance.UnregisterHandler(NetMsgId.table_no_enough_chips_ack);
            NetCore.Instance.UnregisterHandler(NetMsgId.holdem_leave_ack);
            NetCore.Instance.UnregisterHandler(NetMsgId.holdem_wait_for_next_hand_ack);
            NetCore.Instance.UnregisterHandler(NetMsgId.holdem_wait_for_others_ack);
            NetCore.Instance.UnregisterHandler(NetMsgId.holdem_chips_send_ack);
            NetCore.Instance.UnregisterHandler(NetMsgId.holdem_gift_send_ack);
            NetCore.Instance.UnregisterHandler(NetMsgId.holdem_text_chat_ack);
            NetCore.Instance.UnregisterHandler(NetMsgId.gift_food_list_succeed_ack);
            NetCore.Instance.UnregisterHandler(NetMsgId.gift_drink_list_succeed_ack);
        }

        /// <summary>
        /// 先注册消息处理回调，再发送请求
        /// </summary>
        /// 上层发送请求之前，不需要更新协议处理回调的状态
        public void registerHandlers()
        {
            // One local variable holds all 29 callbacks in turn. Each lambda is handed to
            // RegisterHandler before the variable is reassigned, and the lambdas never read the
            // variable, only this object's hook properties. Because of that, reusing the variable
            // does not mix the handlers up.
            NetProto.Dispatcher.MsgHandler callback = (byte[] data) =>
            {
                // Wraps the raw bytes for UnPack. If UnPack throws, the Dispose on the next line
                // is skipped, the exception leaves the callback, and no hook runs.
                NetProto.Proto.ByteArray byteArray = new NetProto.Proto.ByteArray(data);
                NetProto.Proto.table_seat_id_info protocol = NetProto.Proto.table_seat_id_info.UnPack(byteArray);
                // The buffer is disposed right after decoding and before the hook runs, so a hook
                // only ever receives the decoded object, never the buffer.
                byteArray.Dispose();

                // The property is read at message time, not at registration time, so a hook
                // assigned after registerHandlers still sees this message. An unset hook costs
                // only a warning in the log.
                if (null != _gotHoldemActiveSeatHook)
                {
                    _gotHoldemActiveSeatHook(protocol);
                }else
                {
                    Debug.LogWarning("_gotHoldemActiveSeatHook == null");
                }

                // The decoded object goes back to NetCore's dispatcher whether or not a hook ran.
                return protocol;
            };
            // Every callback after this one follows the same steps: decode, dispose, invoke or
            // warn, then return. Only the payload type and the hook change.
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_active_seat_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray byteArray = new NetProto.Proto.ByteArray(data);
                NetProto.Proto.holdem_seat_action_info protocol = NetProto.Proto.holdem_seat_action_info.UnPack(byteArray);
                byteArray.Dispose();

                if (null != _gotHoldemSeatActionHook)
                {
                    _gotHoldemSeatActionHook(protocol);
                }else
                {
                    Debug.LogWarning("_gotHoldemSeatActionHook == null");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_seat_action_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray byteArray = new NetProto.Proto.ByteArray(data);
                // A check decodes table_seat_id_info, the same type as the active-seat message
                // above; only the id registered below sends it to the check hook.
                NetProto.Proto.table_seat_id_info protocol = NetProto.Proto.table_seat_id_info.UnPack(byteArray);
                byteArray.Dispose();

                if (null != _gotHoldemCheckWithSeatHook)
                {
                    _gotHoldemCheckWithSeatHook(protocol);
                }else
                {
                    Debug.LogWarning("_gotHoldemCheckWithSeatHook==null");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_check_with_seat_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray byteArray = new NetProto.Proto.ByteArray(data);
                // A call decodes holdem_seat_chips_bet_info, unlike check and fold, which carry
                // only a seat id.
                NetProto.Proto.holdem_seat_chips_bet_info protocol = NetProto.Proto.holdem_seat_chips_bet_info.UnPack(byteArray);
                byteArray.Dispose();

                if (null != _gotHoldemCallWithSeatHook)
                {
                    _gotHoldemCallWithSeatHook(protocol);
                }
                else
                {
                    Debug.LogWarning("_gotHoldemCallWithSeatHook==null");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_call_with_seat_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray byteArray = new NetProto.Proto.ByteArray(data);
                // Fold uses the seat-id-only payload, like check.
                NetProto.Proto.table_seat_id_info protocol = NetProto.Proto.table_seat_id_info.UnPack(byteArray);
                byteArray.Dispose();

                if (null != _gotHoldemFoldWithSeatHook)
                {
                    _gotHoldemFoldWithSeatHook(protocol);
                }
                else
                {
                    Debug.LogWarning("_gotHoldemFoldWithSeatHook==null");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_fold_with_seat_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray byteArray = new NetProto.Proto.ByteArray(data);
                // Flop gets its own payload type, holdem_flop_info, distinct from the turn and
                // river types below.
                NetProto.Proto.holdem_flop_info protocol = NetProto.Proto.holdem_flop_info.UnPack(byteArray);
                byteArray.Dispose();

                if (null != _gotHoldemFlopWithCardsHook)
                {
                    _gotHoldemFlopWithCardsHook(protocol);
                }
                else
                {
                    Debug.LogWarning("_gotHoldemFlopWithCardsHook==null");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_flop_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray byteArray = new NetProto.Proto.ByteArray(data);
                NetProto.Proto.holdem_turn_info protocol = NetProto.Proto.holdem_turn_info.UnPack(byteArray);
                byteArray.Dispose();

                if (null != _gotHoldemTurnWithCardHook)
                {
                    _gotHoldemTurnWithCardHook(protocol);
                }
                else
                {
                    Debug.LogWarning("_gotHoldemTurnWithCardHook==null");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_turn_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray byteArray = new NetProto.Proto.ByteArray(data);
                NetProto.Proto.holdem_river_info protocol = NetProto.Proto.holdem_river_info.UnPack(byteArray);
                byteArray.Dispose();

                if (null != _gotHoldemRiverWithCardHook)
                {
                    _gotHoldemRiverWithCardHook(protocol);
                }
                else
                {
                    Debug.LogWarning("_gotHoldemRiverWithCardHook==null");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_river_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray byteArray = new NetProto.Proto.ByteArray(data);
                // The preflop-with-cards variant decodes holdem_preflop_info, which differs from
                // the seat-id-only preflop callback after it.
                NetProto.Proto.holdem_preflop_info protocol = NetProto.Proto.holdem_preflop_info.UnPack(byteArray);
                byteArray.Dispose();

                if (null!=_gotHoldemPreflopWithCardsHook)
                {
                    _gotHoldemPreflopWithCardsHook(protocol);
                }
                else
                {
                    Debug.LogWarning("_gotHoldemPreflopWithCardsHook==null");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_preflop_with_cards_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray byteArray = new NetProto.Proto.ByteArray(data);
                // This callback uses the same payload type as active seat, check and fold. The
                // holdem_preflop_without_cards_ack id alone sends it to
                // _gotHoldemPreflopWithoutCardsHook.
                NetProto.Proto.table_seat_id_info protocol = NetProto.Proto.table_seat_id_info.UnPack(byteArray);
                byteArray.Dispose();

                if (null!=_gotHoldemPreflopWithoutCardsHook)
                {
                    _gotHoldemPreflopWithoutCardsHook(protocol);
                }
                else
                {
                    Debug.LogWarning("_gotHoldemPreflopWithoutCardsHook==null");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_preflop_without_cards_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray byteArray = new NetProto.Proto.ByteArray(data);
                // Decodes holdem_hand_start_info for _gotHoldemHandStartInfoHook when a hand
                // begins.
                NetProto.Proto.holdem_hand_start_info protocol = NetProto.Proto.holdem_hand_start_info.UnPack(byteArray);
                byteArray.Dispose();

                if (null != _gotHoldemHandStartInfoHook)
                {
                    _gotHoldemHandStartInfoHook(protocol);
                }else
                {
                    Debug.LogWarning("_gotHoldemHandStartInfoHook==null");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_hand_start_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray byteArray = new NetProto.Proto.ByteArray(data);
                // The show-hand message decodes holdem_seat_cards_info, a seat's cards, rather
                // than a chip amount.
                NetProto.Proto.holdem_seat_cards_info protocol = NetProto.Proto.holdem_seat_cards_info.UnPack(byteArray);
                byteArray.Dispose();

                if (null!=_gotHoldemShowHandWithSeatHook)
                {
                    _gotHoldemShowHandWithSeatHook(protocol);
                }
                else
                {
                    Debug.LogWarning("_gotHoldemShowHandWithSeatHook==null");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_showhand_with_seat_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray byteArray = new NetProto.Proto.ByteArray(data);
                // All-in, raise and bet below all decode holdem_seat_chips_bet_info, the type used
                // by call.
                NetProto.Proto.holdem_seat_chips_bet_info protocol = NetProto.Proto.holdem_seat_chips_bet_info.UnPack(byteArray);
                byteArray.Dispose();

                if (null != _gotHoldemAllInWithSeatHook)
                {
                    _gotHoldemAllInWithSeatHook(protocol);
                }
                else
                {
                    Debug.LogWarning("_gotHoldemAllInWithSeatHook==null");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_allin_with_seat_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray byteArray = new NetProto.Proto.ByteArray(data);
                NetProto.Proto.holdem_seat_chips_bet_info protocol = NetProto.Proto.holdem_seat_chips_bet_info.UnPack(byteArray);
                byteArray.Dispose();

                if (null != _gotHoldemRaiseWithSeatHook)
                {
                    _gotHoldemRaiseWithSeatHook(protocol);
                }
                else
                {
                    Debug.LogWarning("_gotHoldemRaiseWithSeatHook==null");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_raise_with_seat_ack, callback);

            callback = (byte[] data) =>
            {
                // From here on the buffer local is named protocolData instead of byteArray; the
                // steps do not change.
                NetProto.Proto.ByteArray protocolData = new NetProto.Proto.ByteArray(data);
                NetProto.Proto.holdem_table_seat_info protocol = NetProto.Proto.holdem_table_seat_info.UnPack(protocolData);
                protocolData.Dispose();

                if (null != _gotHoldemSeatInfoHook)
                {
                    _gotHoldemSeatInfoHook(protocol);
                }else
                {
                    // This warning text, and the ones in the callbacks after it, hold only the
                    // hook name without "==null". Search the log for the bare name.
                    Debug.LogWarning("_gotHoldemSeatInfoHook");
                }
                

                return protocol;
            };
            NetCore.Instance.RegisterHandler( NetMsgId.holdem_table_seat_info_ack, callback );

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray protocolData = new NetProto.Proto.ByteArray(data);
                // Winner data decodes as holdem_winner_info and goes to
                // _gotHoldemTableWinnerInfoHook. It is registered under holdem_win_with_seat_ack.
                NetProto.Proto.holdem_winner_info protocol = NetProto.Proto.holdem_winner_info.UnPack(protocolData);
                protocolData.Dispose();

                if (null != _gotHoldemTableWinnerInfoHook)
                {
                    _gotHoldemTableWinnerInfoHook(protocol);
                }else
                {
                    Debug.LogWarning("_gotHoldemTableWinnerInfoHook");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_win_with_seat_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray protocolData = new NetProto.Proto.ByteArray(data);
                // Hand end carries only table_id_info, so the hook learns which table finished but
                // gets no per-seat data from this message.
                NetProto.Proto.table_id_info protocol = NetProto.Proto.table_id_info.UnPack(protocolData);
                protocolData.Dispose();

                if (null != _gotHoldemHandEndHook)
                {
                    _gotHoldemHandEndHook(protocol);
                }else
                {
                    Debug.LogWarning("_gotHoldemHandEndHook");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_hand_end_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray protocolData = new NetProto.Proto.ByteArray(data);
                // Bet uses the same chip payload type as call, raise and all-in.
                NetProto.Proto.holdem_seat_chips_bet_info protocol = NetProto.Proto.holdem_seat_chips_bet_info.UnPack(protocolData);
                protocolData.Dispose();

                if( null != _gotHoldemBetWithSeatHook )
                {
                    _gotHoldemBetWithSeatHook(protocol);
                }else
                {
                    Debug.LogWarning("_gotHoldemBetWithSeatHook");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_bet_with_seat_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray protocolData = new NetProto.Proto.ByteArray(data);
                // Decodes table_visitor_mode_info for _gotVisitorModeHook.
                NetProto.Proto.table_visitor_mode_info protocol = NetProto.Proto.table_visitor_mode_info.UnPack(protocolData);
                protocolData.Dispose();

                if (null != _gotVisitorModeHook)
                {
                    _gotVisitorModeHook(protocol);
                }else
                {
                    Debug.LogWarning("_gotVisitorModeHook");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler( NetMsgId.table_visitor_mode_ack, callback );

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray protocolData = new NetProto.Proto.ByteArray(data);
                // Decodes table_buyin_info for _gotTableBuyInInfoHook when table_buyin_ack
                // arrives.
                NetProto.Proto.table_buyin_info protocol = NetProto.Proto.table_buyin_info.UnPack(protocolData);
                protocolData.Dispose();

                if (null != _gotTableBuyInInfoHook)
                {
                    _gotTableBuyInInfoHook(protocol);
                }else
                {
                    Debug.LogWarning("_gotTableBuyInInfoHook");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.table_buyin_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray protocolData = new NetProto.Proto.ByteArray(data);
                // Not-enough-chips shares table_id_info with hand end and the two wait messages;
                // only the id picks _gotTableNoEnoughChipsHook.
                NetProto.Proto.table_id_info protocol = NetProto.Proto.table_id_info.UnPack(protocolData);
                protocolData.Dispose();

                if (null != _gotTableNoEnoughChipsHook)
                {
                    _gotTableNoEnoughChipsHook(protocol);
                }else
                {
                    Debug.LogWarning("_gotTableNoEnoughChipsHook");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.table_no_enough_chips_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray protocolData = new NetProto.Proto.ByteArray(data);
                // Leave decodes a seat id, so the hook learns which seat left the table.
                NetProto.Proto.table_seat_id_info protocol = NetProto.Proto.table_seat_id_info.UnPack(protocolData);
                protocolData.Dispose();

                if( null!=_gotLeaveWithSeatHook )
                {
                    _gotLeaveWithSeatHook(protocol);
                }else
                {
                    Debug.LogWarning("_gotLeaveWithSeatHook");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_leave_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray protocolData = new NetProto.Proto.ByteArray(data);
                // Wait-for-others and wait-for-next-hand below both carry only table_id_info and
                // differ only by message id.
                NetProto.Proto.table_id_info protocol = NetProto.Proto.table_id_info.UnPack(protocolData);
                protocolData.Dispose();

                if (null != _gotWaitForOthersHook)
                {
                    _gotWaitForOthersHook(protocol);
                }else
                {
                    Debug.LogWarning("_gotWaitForOthersHook");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_wait_for_others_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray protocolData = new NetProto.Proto.ByteArray(data);
                NetProto.Proto.table_id_info protocol = NetProto.Proto.table_id_info.UnPack(protocolData);
                protocolData.Dispose();

                if (null != _gotWaitForNextHandHook)
                {
                    _gotWaitForNextHandHook(protocol);
                }else
                {
                    Debug.LogWarning("_gotWaitForNextHandHook");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_wait_for_next_hand_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray protocolData = new NetProto.Proto.ByteArray(data);
                // Decodes chips_send_ack_info for _gotChipsSendHook; ChipsSendReq registers no
                // action of its own.
                NetProto.Proto.chips_send_ack_info protocol = NetProto.Proto.chips_send_ack_info.UnPack(protocolData);
                protocolData.Dispose();

                if (null != _gotChipsSendHook)
                {
                    _gotChipsSendHook(protocol);
                }
                else
                {
                    Debug.LogWarning("_gotChipsSendHook");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_chips_send_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray protocolData = new NetProto.Proto.ByteArray(data);
                // Decodes gift_send_ack_info for _gotGiftSendHook; GiftSendReq registers no action
                // of its own.
                NetProto.Proto.gift_send_ack_info protocol = NetProto.Proto.gift_send_ack_info.UnPack(protocolData);
                protocolData.Dispose();

                if (null != _gotGiftSendHook)
                {
                    _gotGiftSendHook(protocol);
                }
                else
                {
                    Debug.LogWarning("_gotGiftSendHook");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_gift_send_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray protocolData = new NetProto.Proto.ByteArray(data);
                // Decodes text_chat_ack_info; TextChatReq registers no action, so this hook is
                // where chat replies surface.
                NetProto.Proto.text_chat_ack_info protocol = NetProto.Proto.text_chat_ack_info.UnPack(protocolData);
                protocolData.Dispose();

                if (null != _gotTextChatHook)
                {
                    _gotTextChatHook(protocol);
                }
                else
                {
                    Debug.LogWarning("_gotTextChatHook");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.holdem_text_chat_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray protocolData = new NetProto.Proto.ByteArray(data);
                // Food and drink lists both decode gift_list_info. The gift_food_list_succeed_ack
                // id alone sends this one to the food hook.
                NetProto.Proto.gift_list_info protocol = NetProto.Proto.gift_list_info.UnPack(protocolData);
                protocolData.Dispose();

                if (null != _gotGiftFoodListHook)
                {
                    _gotGiftFoodListHook(protocol);
                }
                else
                {
                    Debug.LogWarning("_gotGiftFoodListHook");
                }

                return protocol;
            };
            NetCore.Instance.RegisterHandler(NetMsgId.gift_food_list_succeed_ack, callback);

            callback = (byte[] data) =>
            {
                NetProto.Proto.ByteArray protocolData = new NetProto.Proto.ByteArray(data);
                // Same payload as the food list, but routed to _gotGiftDrinkListHook by
                // gift_drink_list_succeed_ack.
                NetProto.Proto.gift_list_info protocol = NetProto.Proto.gift_list_info.UnPack(protocolData);
                protocolData.Dispose();

                if (null != _gotGiftDrinkListHook)
                {
                    _gotGiftDrinkListHook(protocol);
                }
                else
                {
                    Debug.LogWarning("_gotGiftDrinkListHook");
                }

                return protocol;
            };
            // This is the last registration. Any id added in this method must also be added to
            // UnregisterHandlers, or it stays installed after UnregisterHandlers runs.
            NetCore.Instance.RegisterHandler(NetMsgId.gift_drink_list_succeed_ack, callback);
        }

        /// <summary>
        /// 取得Table初始状态
        /// 请求成功返回：holdem_active_seat、holdem_hand_end、holdem_hand_start、holdem_flop、holdem_turn、holdem_river、holdem_win、holdem_bet、holdem_seat_action
        /// 请求失败返回：holdem_init_sync_table_failed
        /// </summary>
        public void GetInitSyncTable(NetProto.Proto.table_id_info tii, Action<System.Object> act )
        {
            // Registers the success action directly on NetCore, not through this class's
            // RegisterAction wrapper, which makes the same call. Registering before the request
            // puts the action in place before any reply can come back. The returned bool is
            // ignored here.
            NetCore.Instance.RegisterAction(NetMsgId.holdem_init_sync_table_succeed_ack, act);
            // Sent through a Handle helper rather than Send. act is registered only for the
            // succeed id, so a failure reply does not reach it.
            NetCore.Instance.Handle.HoldemInitSyncTableReq( tii );
        }

        /// <summary>
        /// 座位Seat执行动作Check
        /// 请求成功返回：holdem_check
        /// </summary>
        public void CheckReq( NetProto.Proto.table_id_info tii )
        {
            // Registers no action, so any reply to Check, Call or Fold comes back only through the
            // hooks installed by registerHandlers.
            NetCore.Instance.Handle.HoldemCheckReq( tii );
        }

        /// <summary>
        /// 座位Seat执行动作Call
        /// 请求成功返回：holdem_call
        /// </summary>
        public void CallReq( NetProto.Proto.table_id_info tii )
        {
            NetCore.Instance.Handle.HoldemCallReq( tii );
        }

        /// <summary>
        /// 座位Seat执行动作Fold
        /// 请求成功返回：holdem_fold
        /// </summary>
        public void FoldReq( NetProto.Proto.table_id_info tii )
        {
            NetCore.Instance.Handle.HoldemFoldReq( tii );
        }

        /// <summary>
        /// 聊天
        /// </summary>
          /// <param name="info">内容不为空（包含空格的情况下不能为空）、换行符时请求视为无效请求</param>
          /// 暂时不限制协议的发送长度
          /// 请求成功返回：holdem_text_chat_ack；请求失败返回：holdem_text_chat_failed
        public void TextChatReq( NetProto.Proto.text_chat_req_info info )
        {
            // Uses Send with an explicit message id, unlike Check, Call and Fold, which use Handle
            // helpers. A holdem_text_chat_ack reply reaches the caller only through
            // _gotTextChatHook.
            NetCore.Instance.Send(NetMsgId.holdem_text_chat_req, info );
        }

        /// <summary>
            /// 玩家入桌指定座位后完成认证
            /// 客户端完成NetCore.Setup之后发送
            /// 请求成功返回：sitdown
            /// </summary>
        public void SitDownReq( NetProto.Proto.table_seat_id_info tii, Action<System.Object> act )
        {
            // Registers the action through this class's wrapper before sending, and discards
            // whatever bool the registration returns.
            RegisterAction( NetMsgId.holdem_sitdown_succeed_ack, act );
            NetCore.Instance.Handle.SitDownReq(tii);
        }

        /// <summary>
        /// 注册协议发送之后，服务器应答的处理委托
        /// 一次只能注册一个DelegateUpdateUi
        /// </summary>
        public bool RegisterAction(NetProto.Api.ENetMsgId id, Action<System.Object> act)
        {
            // Forwards to NetCore unchanged and passes its bool back. Every method in this class
            // that calls it, directly or through NetCore, ignores that bool.
            return NetCore.Instance.RegisterAction( id, act );
        }

        /// <summary>
        /// 心跳协议
        /// </summary>
        public void HeartBeatReq( Action<System.Object> act )
        {
            // The action is keyed to heart_beat_ack and set before the request, which carries no
            // payload.
            RegisterAction( NetMsgId.heart_beat_ack, act );
            NetCore.Instance.Handle.HeartBeatReq();
        }

        /// <summary>
        /// 读取食物道具列表
        /// </summary>
        /// <param name="info"></param>
        public void GiftFoodListReq( NetProto.Proto.table_id_info info )
        {
            // Registers no action. A gift_food_list_succeed_ack reply reaches the caller through
            // _gotGiftFoodListHook, and only while registerHandlers' callbacks are installed.
            NetCore.Instance.Send(NetMsgId.gift_food_list_req, info);
        }

        /// <summary>
        /// 读取饮品礼物列表
        /// </summary>
        /// <param name="info"></param>
        public void GiftDrinkListReq( NetProto.Proto.table_id_info info )
        {
            // Mirrors the food list request, with the reply routed to _gotGiftDrinkListHook
            // through gift_drink_list_succeed_ack.
            NetCore.Instance.Send(NetMsgId.gift_drink_list_req, info);
        }

        /// <summary>
        /// Action : Bet
        /// </summary>
        /// <param name="info"></param>
        public void BetReq( NetProto.Proto.table_chips_info info )
        {
            // Bet and buy-in send table_chips_info, while all-in sends only table_id_info.
            NetCore.Instance.Send(NetMsgId.holdem_bet_req, info);
        }

        /// <summary>
        /// Action : AllIn
        /// </summary>
        /// <param name="info"></param>
        public void AllInReq( NetProto.Proto.table_id_info info )
        {
            // All-in carries only the table id.
            NetCore.Instance.Send(NetMsgId.holdem_allin_req, info);
        }

        /// <summary>
        /// Action : BuyIn
        /// </summary>
        /// <param name="info"></param>
        public void BuyInReq( NetProto.Proto.table_chips_info info )
        {
            // Buy-in sends holdem_buyin_req with table_chips_info. No action is registered, and
            // the incoming handler in registerHandlers is keyed to table_buyin_ack.
            NetCore.Instance.Send(NetMsgId.holdem_buyin_req, info);
        }

        /// <summary>
        /// Action : Give chip
        /// </summary>
        /// <param name="info"></param>
        public void ChipsSendReq( NetProto.Proto.chips_send_req_info info )
        {
            // Registers no action; the outcome surfaces only through the handler for
            // holdem_chips_send_ack set up in registerHandlers.
            NetCore.Instance.Send(NetMsgId.holdem_chips_send_req, info);
        }

        /// <summary>
        /// Action : Give gift
        /// </summary>
        /// <param name="info"></param>
        public void GiftSendReq(NetProto.Proto.gift_send_req_info info )
        {
            // Registers no action; the outcome surfaces only through the handler for
            // holdem_gift_send_ack set up in registerHandlers.
            NetCore.Instance.Send(NetMsgId.holdem_gift_send_req, info);
        }

        #region Profile界面

        /// <summary>
        /// 点赞
        /// </summary>
        /// <param name="info"></param>
        /// <param name="act"></param>
        public void LikeReq( NetProto.Proto.table_uid_info info, Action<System.Object> act )
        {
            // Profile requests carry table_uid_info. The action is set on profile_like_succeed_ack
            // before the request goes out.
            RegisterAction( NetMsgId.profile_like_succeed_ack, act );
            NetCore.Instance.Send( NetMsgId.profile_like_req, info );
        }

        /// <summary>
        /// 踩人
        /// </summary>
        /// <param name="info"></param>
        /// <param name="act"></param>
        public void DislikeReq( NetProto.Proto.table_uid_info info, Action<System.Object> act )
        {
            // Same ordering as LikeReq, keyed to profile_dislike_succeed_ack.
            RegisterAction( NetMsgId.profile_dislike_succeed_ack, act );
            NetCore.Instance.Send( NetMsgId.profile_dislike_req, info );
        }

        /// <summary>
        /// 加好友
        /// </summary>
        public void AddFriendReq( NetProto.Proto.table_uid_info info )
        {
            // Registers no action, and registerHandlers has no profile ids, so no reply to this
            // request is routed by this class.
            NetCore.Instance.Send( NetMsgId.profile_add_friend_req, info );
        }

        /// <summary>
        /// 举报
        /// </summary>
        public void AbuseReq( NetProto.Proto.table_uid_info info )
        {
            // Like AddFriendReq, it only sends; no reply is routed by this class.
            NetCore.Instance.Send( NetMsgId.profile_abuse_req, info );
        }

        /// <summary>
        /// 读取指定用户的Profile
        /// </summary>
        /// <param name="info"></param>
        /// <param name="act"></param>
        public void ProfileGetReq( NetProto.Proto.table_uid_info info, Action<System.Object> act )
        {
            // The action registered on profile_get_succeed_ack is where the requested profile is
            // delivered, as an Object the caller must cast.
            RegisterAction( NetMsgId.profile_get_succeed_ack, act );
            NetCore.Instance.Send( NetMsgId.profile_get_req, info );
        }

        #endregion

        /// <summary>
        /// 退出桌子请求
        /// </summary>
        /// <param name="info"></param>
        public void LeaveReq( NetProto.Proto.table_id_info info )
        {
            // Leaving the table sends holdem_leave_req. Standing up from a seat sends a separate
            // stand_up_req below with the same table_id_info payload.
            NetCore.Instance.Send(NetMsgId.holdem_leave_req, info);
        }

        /// <summary>
        /// 退出座位请求
        /// </summary>
        /// <param name="info"></param>
        public void StandUpReq( NetProto.Proto.table_id_info info )
        {
            // No action is registered here, and registerHandlers installs no handler under a
            // stand-up id.
            NetCore.Instance.Send( NetMsgId.stand_up_req, info );
        }
    }
}
