/*
 * Turns each client request into one call that packs a protocol object and passes it to the shared
 * NetCore under a fixed message id. Requests without a payload send a fresh empty_data, so their
 * frame holds only the length and the id. These methods only send. A reply reaches whatever action
 * was registered on NetCore for the matching ack id, which is what MainMenuScene sets up.
 */
using NetProto.Proto;

namespace NetProto.Api
{
	// 场景的每个请求：组包并以对应的消息号发送
	public class ApiHandle
	{
		/// <summary>
		/// Set once in the constructor. NetCore builds its own ApiHandle and passes itself in, so
		/// every call here goes to that connection.
		/// </summary>
		private readonly NetCore core;

		public ApiHandle(NetCore core)
		{
			this.core = core;
		}

		/// <summary>
		/// Send does not wait for a reply, and it drops the request with a logged warning while no
		/// stream is connected.
		/// </summary>
		public void GetSeedReq() { core.Send(ENetMsgId.get_seed_req, new empty_data()); }
		public void UserLoginReq(user_login_info info) { core.Send(ENetMsgId.user_login_req, info); }
		public void HeartBeatReq() { core.Send(ENetMsgId.heart_beat_req, new empty_data()); }

		public void HoldemUserProfileReq(uint uid)
		{
			auto_id req = new auto_id();
			// The unsigned uid is cast to auto_id's signed Int32. A value such as 4294967295
			// becomes -1, but WriteInt32 still emits the same four bytes, FF FF FF FF.
			req.id = (int)uid;
			core.Send(ENetMsgId.holdem_user_profile_req, req);
		}

		public void HoldemOnlineFriendsReq() { core.Send(ENetMsgId.holdem_online_friends_req, new empty_data()); }
		public void HoldemOnlineFeaturedPlayersReq() { core.Send(ENetMsgId.holdem_online_featured_players_req, new empty_data()); }
		public void HoldemInboxUnreadCountReq() { core.Send(ENetMsgId.holdem_inbox_unread_count_req, new empty_data()); }
		public void HoldemLeaderboardsListReq(leaderboards_list_req req) { core.Send(ENetMsgId.holdem_leaderboards_list_req, req); }
		public void HoldemPlayNowReq(holdem_join_table_req_info req) { core.Send(ENetMsgId.holdem_playnow_req, req); }
		public void ProfileFreeAvatarListReq(empty_data req) { core.Send(ENetMsgId.profile_free_avatar_list_req, req); }
		public void ProfilePremiumAvatarListReq(empty_data req) { core.Send(ENetMsgId.profile_premium_avatar_list_req, req); }
		public void ProfileUpdateReq(profile_update_info req) { core.Send(ENetMsgId.profile_update_req, req); }
		public void DailyLotteryReq() { core.Send(ENetMsgId.daily_lottery_req, new empty_data()); }
		public void HoldemSignUpWithEmailReq(holdem_signup_with_email_info req) { core.Send(ENetMsgId.holdem_signup_with_email_req, req); }
		public void StoreListReq(empty_data req) { core.Send(ENetMsgId.store_list_req, req); }
		public void StoreCheckoutReq(iap_store_checkout_req_info req) { core.Send(ENetMsgId.store_checkout_req, req); }
		public void StoreConfirmReq(json_data req) { core.Send(ENetMsgId.store_confirm_req, req); }
		public void HoldemInitSyncTableReq(table_id_info req) { core.Send(ENetMsgId.holdem_init_sync_table_req, req); }
		public void HoldemCheckReq(table_id_info req) { core.Send(ENetMsgId.holdem_check_req, req); }
		public void HoldemCallReq(table_id_info req) { core.Send(ENetMsgId.holdem_call_req, req); }
		public void HoldemFoldReq(table_id_info req) { core.Send(ENetMsgId.holdem_fold_req, req); }
		public void SitDownReq(table_seat_id_info req) { core.Send(ENetMsgId.holdem_sitdown_req, req); }
	}
}
