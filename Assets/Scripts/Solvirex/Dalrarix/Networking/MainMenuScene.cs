/*
 * Gives main-menu code one call per request. Each call registers the caller's callback for the
 * matching ack id on the NetCore singleton, then sends the request through its ApiHandle.
 * Callbacks stay registered, and a later call for the same ack replaces the earlier callback. Two
 * overlapping requests of one kind therefore both answer to the newest callback. A callback
 * receives the decoded object typed as object and must cast it. The constructor also relays
 * NetCore's disconnect hook to _onDisconnected.
 */
using System;
using NetProto;
using NetProto.Api;
using NetProto.Proto;

namespace Solvirex.Dalrarix.Networking {
	public class MainMenuScene {
		public delegate void OnDisconnectedHandler ();
		public OnDisconnectedHandler _onDisconnected;

		public MainMenuScene() {
			// Subscribes with +=, so every MainMenuScene constructed is called on each disconnect.
			// Nothing here removes the subscription.
			NetCore.Instance._disconnectedHook += this.onDisconnectedFromServer;
		}

		private void onDisconnectedFromServer() {
			if (this._onDisconnected != null) {
				this._onDisconnected ();
			}
		}

	    public void GetHoldemUserProfileByUid(uint uid, Action<object> act) {
			NetCore.Instance.RegisterAction(ENetMsgId.holdem_user_profile_ack, act);
			NetCore.Instance.Handle.HoldemUserProfileReq(uid);
		}
		public void GetHoldemOnlineFriends(Action<object> act) {
			NetCore.Instance.RegisterAction(ENetMsgId.holdem_online_friends_ack, act);
			NetCore.Instance.Handle.HoldemOnlineFriendsReq();
		}
		public void GetHoldemOnlineFeaturedPlayers(Action<object> act) {
			NetCore.Instance.RegisterAction(ENetMsgId.holdem_online_featured_players_ack, act);
			NetCore.Instance.Handle.HoldemOnlineFeaturedPlayersReq();
		}

    public void GetHoldemInboxUnreadCount(Action<object> act) {
			NetCore.Instance.RegisterAction(ENetMsgId.holdem_inbox_unread_count_ack, act);
			NetCore.Instance.Handle.HoldemInboxUnreadCountReq();
		}

		public void GetHoldemLeaderboardsList(leaderboards_list_req req, Action<object> act) {
			NetCore.Instance.RegisterAction(ENetMsgId.holdem_leaderboards_list_ack, act);
			NetCore.Instance.Handle.HoldemLeaderboardsListReq(req);
		}

		public void PlayNow(Action<object> act) {
			NetCore.Instance.RegisterAction(ENetMsgId.holdem_join_table_success_ack, act);
			holdem_join_table_req_info req = new holdem_join_table_req_info();
			// All filters are zero, so the packed body is 21 zero bytes.
			req.tabletype = 0;
			req.blind = 0;
			req.buyin_max = 0;
			req.buyin_min = 0;
			NetCore.Instance.Handle.HoldemPlayNowReq(req);
		}

		public void GetProfileFreeAvatarList(Action<object> act) {
			NetCore.Instance.RegisterAction(ENetMsgId.profile_free_avatar_list_ack, act);
			NetCore.Instance.Handle.ProfileFreeAvatarListReq(new empty_data());
		}
		public void GetProfilePremiumAvatarList(Action<object> act) {
			NetCore.Instance.RegisterAction(ENetMsgId.profile_premium_avatar_list_ack, act);
			NetCore.Instance.Handle.ProfilePremiumAvatarListReq(new empty_data());
		}

		/// <summary>
		/// Passes NetCore's result through, which is always true.
		/// </summary>
		public bool RegisterAction(ENetMsgId id, Action<object> act) {
			return NetCore.Instance.RegisterAction(id, act);
		}
		public void HeartBeatReq(Action<object> act) {
			RegisterAction(ENetMsgId.heart_beat_ack, act);
			NetCore.Instance.Handle.HeartBeatReq ();
		}
		public void ProfileUpdateReq(profile_update_info info, Action<object> act){
			RegisterAction(ENetMsgId.profile_update_succeed_ack, act);
			NetCore.Instance.Handle.ProfileUpdateReq (info);
		}
		public void DailyLotteryReq(Action<object> act){
			RegisterAction(ENetMsgId.daily_lottery_ack, act);
			NetCore.Instance.Handle.DailyLotteryReq ();
		}
		/// <summary>
		/// Success and failure arrive under different ack ids, so both callbacks are registered.
		/// Each reply calls the callback registered for its own id.
		/// </summary>
		public void SignUpWithEmailReq(holdem_signup_with_email_info info, Action<object> signupSucc, Action<object> signupFailed) {
			RegisterAction (ENetMsgId.holdem_signup_with_email_succeed_ack, signupSucc);
			RegisterAction (ENetMsgId.holdem_signup_with_email_failed_ack, signupFailed);
			NetCore.Instance.Handle.HoldemSignUpWithEmailReq (info);
		}


	}
}
