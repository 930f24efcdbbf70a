/*
 * Keeps one TCP connection to the game server and turns protocol objects into frames and back.
 * Connect starts a background task that connects within a 5000 ms limit and then reads frames in a
 * loop. Every result, including the connect outcome and the disconnect, is queued as an Action and
 * run only by Update. Each queued action first checks that its TcpClient is still the current
 * client, so late events from a closed or replaced connection are dropped. An incoming body is
 * decoded by a registered handler or else by the acks table, and the result goes to the action
 * registered for that id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using NetProto.Api;
using NetProto.Proto;

namespace NetProto {
    // 与游戏服务器的TCP连接：一帧 = UInt16长度(大端) + UInt16消息号 + 包体
    // 套接字在后台线程收发，收到的帧排队，在主线程的Update中处理
    public class NetCore : Singleton<NetCore> {
        public delegate void AfterConnHook(bool conn);
        public delegate void BeforeSendHook(ENetMsgId msgId, byte[] data);
        public delegate void AfterRecvHook(ENetMsgId msgId);
        public delegate void DisconnectedHook();

        /// <summary>
        /// _afterConnHook, _afterRecvHook and _disconnectedHook are called from Update.
        /// _beforeSendHook is called inside Send on the caller's thread and receives the packed
        /// body, even when the packet is then dropped for lack of a stream.
        /// </summary>
        public AfterConnHook _afterConnHook;
        public BeforeSendHook _beforeSendHook;
        public AfterRecvHook _afterRecvHook;
        public DisconnectedHook _disconnectedHook;
        /// <summary>
        /// Raised only after a connect attempt fails or exceeds connectTimeoutMs, and after
        /// _afterConnHook(false) has run.
        /// </summary>
        public event Action _timeoutHook;

        public readonly ApiHandle Handle;

        private const int connectTimeoutMs = 5000;
        private TcpClient client;
        private NetworkStream stream;
        /// <summary>
        /// The background task fills this queue and Update drains it. It is the only hand-off of
        /// received data between the two threads.
        /// </summary>
        private readonly ConcurrentQueue<Action> received = new ConcurrentQueue<Action>();
        /// <summary>
        /// Holds one action per ack id. Registering again replaces the previous action. An action
        /// stays registered after it runs, so every later frame with that id calls it again.
        /// </summary>
        private readonly Dictionary<ENetMsgId, Action<object>> actions = new Dictionary<ENetMsgId, Action<object>>();
        /// <summary>
        /// For the same id, a handler here takes precedence over the static acks table.
        /// </summary>
        private readonly Dictionary<ENetMsgId, Dispatcher.MsgHandler> handlers = new Dictionary<ENetMsgId, Dispatcher.MsgHandler>();

        // 场景注册了Action的应答：包体解成Action所要的类型
        private static readonly Dictionary<ENetMsgId, Func<ByteArray, object>> acks = new Dictionary<ENetMsgId, Func<ByteArray, object>> {
            { ENetMsgId.get_seed_ack, empty_data.UnPack },
            { ENetMsgId.heart_beat_ack, empty_data.UnPack },
            { ENetMsgId.user_login_succeed_ack, user_snapshot.UnPack },
            { ENetMsgId.user_login_failed_ack, error_info.UnPack },
            { ENetMsgId.mgr_replace_profile_ack, replace_profile_info.UnPack },
            { ENetMsgId.holdem_user_profile_ack, holdem_user_profile.UnPack },
            { ENetMsgId.holdem_online_friends_ack, uids_list_info.UnPack },
            { ENetMsgId.holdem_online_featured_players_ack, uids_list_info.UnPack },
            { ENetMsgId.holdem_inbox_unread_count_ack, auto_id.UnPack },
            { ENetMsgId.holdem_leaderboards_list_ack, holdem_leaderboards_list_by_chips_info.UnPack },
            { ENetMsgId.holdem_join_table_success_ack, table_id_info.UnPack },
            { ENetMsgId.profile_free_avatar_list_ack, avatar_list_info.UnPack },
            { ENetMsgId.profile_premium_avatar_list_ack, avatar_list_info.UnPack },
            { ENetMsgId.profile_update_succeed_ack, empty_data.UnPack },
            { ENetMsgId.daily_lottery_ack, daily_lottery_info.UnPack },
            { ENetMsgId.holdem_signup_with_email_succeed_ack, holdem_signup_with_email_succeed_info.UnPack },
            { ENetMsgId.holdem_signup_with_email_failed_ack, error_info.UnPack },
            { ENetMsgId.store_list_succeed_ack, iap_store_list_info.UnPack },
            { ENetMsgId.store_list_failed_ack, error_info.UnPack },
            { ENetMsgId.store_checkout_succeed_ack, iap_store_checkout_ack_info.UnPack },
            { ENetMsgId.store_checkout_failed_ack, error_info.UnPack },
            { ENetMsgId.store_confirm_succeed_ack, iap_store_confirm_ack_info.UnPack },
            { ENetMsgId.store_confirm_failed_ack, error_info.UnPack },
            { ENetMsgId.holdem_init_sync_table_succeed_ack, holdem_init_table_info.UnPack },
            { ENetMsgId.holdem_sitdown_succeed_ack, table_seat_id_info.UnPack },
            { ENetMsgId.profile_like_succeed_ack, table_uid_info.UnPack },
            { ENetMsgId.profile_dislike_succeed_ack, table_uid_info.UnPack },
            { ENetMsgId.profile_get_succeed_ack, table_profile_info.UnPack },
        };

        /// <summary>
        /// Builds Handle once, so it always sends through this instance.
        /// </summary>
        public NetCore() {
            Handle = new ApiHandle(this);
        }

        /// <summary>
        /// Closes any previous connection and swaps client before the task starts, so results from
        /// an older task fail their c == client checks. The task captures the local c, not the
        /// field.
        /// </summary>
        public void Connect(string ip, int port) {
            Close();
            TcpClient c = new TcpClient();
            client = c;
            Task.Run(() => {
                bool connected;
                try {
                    // Wait returns false when 5000 ms pass without a connection. A refused or
                    // failed connect surfaces as an exception from Wait and is mapped to false as
                    // well.
                    connected = c.ConnectAsync(ip, port).Wait(connectTimeoutMs);
                } catch (Exception) {
                    connected = false;
                }
                // The outcome is queued before reading begins. Because the queue is first in,
                // first out, afterConnect sets stream before any received frame is dispatched.
                received.Enqueue(() => afterConnect(c, connected));
                if (connected) {
                    receive(c);
                }
            });
        }

        /// <summary>
        /// Clearing stream makes later Send calls drop their packets. Closing the client makes the
        /// background read throw and queue its disconnect action, but that action then finds client
        /// null and does nothing. An explicit Close therefore raises no _disconnectedHook.
        /// </summary>
        public void Close() {
            if (client != null) {
                client.Close();
            }
            client = null;
            stream = null;
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        public bool RegisterAction(ENetMsgId id, Action<object> act) {
            actions[id] = act;
            return true;
        }

        public void RegisterHandler(ENetMsgId id, Dispatcher.MsgHandler handler) {
            handlers[id] = handler;
        }

        public void UnregisterHandler(ENetMsgId id) {
            handlers.Remove(id);
        }

        public void Send(ENetMsgId id, NetBase packet) {
            ByteArray w = new ByteArray();
            packet.Pack(w);
            byte[] body = w.ToArray();
            w.Dispose();

            if (_beforeSendHook != null) {
                _beforeSendHook(id, body);
            }
            if (stream == null) {
                Debug.LogWarningFormat("not connected, {0} dropped", id);
                return;
            }

            // length counts the 2-byte id plus the body but not the length field itself. For a
            // 10-byte body, length is 12 and the frame is 14 bytes: 0x00 0x0C, the two id bytes,
            // then the body.
            int length = 2 + body.Length;
            byte[] frame = new byte[2 + length];
            frame[0] = (byte)(length >> 8);
            frame[1] = (byte)length;
            frame[2] = (byte)((int)id >> 8);
            frame[3] = (byte)id;
            Array.Copy(body, 0, frame, 4, body.Length);
            // A write error is only logged; Send does not close the connection.
            try {
                stream.Write(frame, 0, frame.Length);
            } catch (Exception e) {
                Debug.LogWarningFormat("send {0} failed: {1}", id, e.Message);
            }
        }

        /// <summary>
        /// Drains every queued action in arrival order, including any that were enqueued while
        /// draining.
        /// </summary>
        void Update() {
            Action a;
            while (received.TryDequeue(out a)) {
                a();
            }
        }

        /// <summary>
        /// Ignores the result when c has since been replaced or closed. On failure it calls Close,
        /// so client and stream are already null when the hooks run.
        /// </summary>
        private void afterConnect(TcpClient c, bool connected) {
            if (c != client) {
                return;
            }
            if (connected) {
                stream = c.GetStream();
            } else {
                Close();
            }
            if (_afterConnHook != null) {
                _afterConnHook(connected);
            }
            if (!connected && _timeoutHook != null) {
                _timeoutHook();
            }
        }

        // 后台线程：读帧直到连接关闭
        private void receive(TcpClient c) {
            try {
                Stream s = c.GetStream();
                byte[] head = new byte[2];
                while (true) {
                    // ReadExactly throws EndOfStreamException when the server closes before or
                    // during a frame. That leaves the loop through the catch below.
                    s.ReadExactly(head, 0, 2);
                    // The 16-bit length covers the id and the body. For example, head 0x00 0x06
                    // reads 6 bytes: 2 for the id and 4 for the body. A length below 2 makes the
                    // id read throw, which is handled as a disconnect.
                    byte[] data = new byte[(head[0] << 8) | head[1]];
                    s.ReadExactly(data, 0, data.Length);
                    ENetMsgId id = (ENetMsgId)((data[0] << 8) | data[1]);
                    byte[] body = new byte[data.Length - 2];
                    Array.Copy(data, 2, body, 0, body.Length);
                    // The check against client runs later, in Update. Frames still queued when the
                    // connection is replaced are therefore discarded.
                    received.Enqueue(() => {
                        if (c == client) {
                            dispatch(id, body);
                        }
                    });
                }
            } catch (Exception) {
                // Any exception lands here, including the socket error caused by Close.
                received.Enqueue(() => {
                    if (c == client) {
                        Close();
                        if (_disconnectedHook != null) {
                            _disconnectedHook();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// _afterRecvHook fires for every frame of the current client, including ids that have no
        /// handler, acks entry or action. If there is neither a handler nor an acks entry, result
        /// stays null, and a registered action still runs with null.
        /// </summary>
        private void dispatch(ENetMsgId id, byte[] body) {
            if (_afterRecvHook != null) {
                _afterRecvHook(id);
            }

            object result = null;
            Dispatcher.MsgHandler handler;
            Func<ByteArray, object> unpack;
            if (handlers.TryGetValue(id, out handler)) {
                result = handler(body);
            } else if (acks.TryGetValue(id, out unpack)) {
                ByteArray reader = new ByteArray(body);
                result = unpack(reader);
                reader.Dispose();
            }

            Action<object> act;
            if (actions.TryGetValue(id, out act)) {
                act(result);
            }
        }
    }
}
