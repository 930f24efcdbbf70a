/*
 * Drives login over the NetCore singleton. The constructor installs NetCore's connect, send,
 * receive and timeout hooks and a handler for profile-replacement acks. Connect stores the login
 * info and opens the connection. A successful connection sends a seed request, and its ack
 * registers the login result handlers and then sends the login request. Results reach callers
 * through the public hook properties; any that are null are skipped.
 */
using System;
using UnityEngine;
using NetProto;
using NetProto.Api;
using NetProto.Proto;

namespace Solvirex.Dalrarix.Networking {
	public class LoadingScene {
		public delegate void AfterLoginSucceedHook(user_snapshot us);
		public delegate void AfterLoginFailedHook(int err_no, string err_msg);
		public delegate void ClearHeartBeatsHook();

		private AfterLoginSucceedHook afterLoginSucceedHook;
		public AfterLoginSucceedHook _afterLoginSucceedHook {
			get { return afterLoginSucceedHook; }
			set { afterLoginSucceedHook = value; }
		}

		private AfterLoginFailedHook afterLoginFailedHook;
		public AfterLoginFailedHook _afterLoginFailedHook {
			get { return afterLoginFailedHook; }
			set { afterLoginFailedHook = value; }
		}

		private ClearHeartBeatsHook clearHeartBeatsHook;
		public ClearHeartBeatsHook _clearHeartBeatsHook {
			get { return clearHeartBeatsHook; }
			set { clearHeartBeatsHook = value; }
		}

		public delegate void MgrReplaceProfileHook (string uuid);
		private MgrReplaceProfileHook mgrReplaceProfileHook;
		public MgrReplaceProfileHook _mgrReplaceProfileHook {
			get { return mgrReplaceProfileHook; }
			set { mgrReplaceProfileHook = value; }
		}

		private user_login_info uli;
		public event Action _connectionTimeoutHook;

		private Action<object> gotMgrReplaceProfileAction;

		public LoadingScene() {
			NetCore.Instance._afterConnHook = new NetCore.AfterConnHook(AfterConnHook);
			NetCore.Instance._beforeSendHook = new NetCore.BeforeSendHook(BeforeSendHook);
			NetCore.Instance._afterRecvHook = new NetCore.AfterRecvHook (AfterRecvHook);
			NetCore.Instance._timeoutHook += TimeoutHook;

			gotMgrReplaceProfileAction = (obj) =>
			{
				// The ack payload is cast to replace_profile_info and only its uuid is passed on;
				// with no listener the ack is just logged.
				replace_profile_info rep = (replace_profile_info)obj;
				if (_mgrReplaceProfileHook != null) {
					_mgrReplaceProfileHook (rep.uuid);
				} else {
					Debug.LogWarning ("TODO:_mgrReplaceProfileHook");
				}
			};
			NetCore.Instance.RegisterAction(ENetMsgId.mgr_replace_profile_ack, gotMgrReplaceProfileAction);
		}

		private void TimeoutHook() {
			// Forwards NetCore's timeout to subscribers of _connectionTimeoutHook and does nothing
			// when there are none.
			if (_connectionTimeoutHook != null) {
				_connectionTimeoutHook ();
			}
		}

		public void Connect(string ip, int port, user_login_info a_uli) {
			// uli must be stored before connecting, because the seed handler set up in
			// AfterConnHook sends it only after get_seed_ack arrives.
			uli = a_uli;
			Debug.LogFormat("connecting to {0:s}:{1:d}", ip, port);
			NetCore.Instance.Connect(ip, port);
		}

		public void Disconnect() {
			NetCore.Instance.Close ();
		}

		private void AfterConnHook(bool conn) {
			if (conn) {
				Action<object> loggedInAction = (obj) =>
				{
					user_snapshot us = (user_snapshot)obj;
					if (_afterLoginSucceedHook != null) {
						_afterLoginSucceedHook (us);
					}
				};
				Action<object> loginFailedAction = (obj) =>
				{
					error_info ei  = (error_info)obj;
					if (_afterLoginFailedHook != null) {
						_afterLoginFailedHook (ei.code, ei.msg);
					}
				};
				// The login handlers are registered only once the seed ack arrives, so the login
				// request always follows the seed exchange. When conn is false nothing is sent.
				Action<object> gotSeedAction = (obj) => {
					NetCore.Instance.RegisterAction(ENetMsgId.user_login_succeed_ack, loggedInAction);
					NetCore.Instance.RegisterAction(ENetMsgId.user_login_failed_ack, loginFailedAction);
					NetCore.Instance.Handle.UserLoginReq(uli);
				};
				NetCore.Instance.RegisterAction(ENetMsgId.get_seed_ack, gotSeedAction);
				NetCore.Instance.Handle.GetSeedReq();
			}


		}

		private void AfterRecvHook(ENetMsgId msgId) {
			Debug.Log("RECV " + msgId);
		}

		private void BeforeSendHook(ENetMsgId msgId, byte[] data) {
			// Reached through NetCore's before-send hook; the message id and data are ignored.
			if (_clearHeartBeatsHook != null) _clearHeartBeatsHook();
		}

		private bool isAndroidTV()
		{
			return false;
		}
	}
}
