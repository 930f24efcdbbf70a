/*
 * Handles the main menu's server traffic through one MainMenuScene instance. Start creates the
 * scene and builds the response callbacks in registerHandlers. It then requests the daily lottery,
 * the player's profile, online friends, featured players and the unread inbox count. Each callback
 * casts its object payload to the expected proto type and passes the fields to a hook or event
 * assigned by UI code; if none is assigned, it logs a warning, or an error for the profile. Update
 * sends a heartbeat once 30 seconds pass without one being sent or acknowledged.
 */
using UnityEngine;
using System;
using NetProto;
using Solvirex.Dalrarix.Networking;
using Proto = NetProto.Proto;

public class MainMenuNetworking : MonoBehaviour
{
	/// <summary>
	/// Null until Start runs, so the public request methods below need Start to have run first.
	/// </summary>
	MainMenuScene mainmenuScene;
	/// <summary>
	/// Seconds since the last heartbeat was sent or acknowledged. Update adds to it each frame, and
	/// both sending and the ack reset it to 0.
	/// </summary>
	float heartbeatCount = 0;
	/// <summary>
	/// Each callback is assigned once in registerHandlers and handed to the scene with every
	/// request of its kind, so a callback used before then is null.
	/// </summary>
	Action<object> gotHoldemOnlineFriendsAction;
	Action<object> gotHoldemOnlineFeaturedPlayersAction;
	Action<object> gotProfileAction;
	Action<object> gotInboxUnreadCountAction;
	Action<object> gotLeaderboardsListAction;
	Action<object> gotHoldemPlayNowSucceedAction;
	Action<object> gotProfileFreeAvatarListAction;
	Action<object> gotProfilePremiumAvatarListAction;
	Action<object> gotHeartBeatAckAction;
	Action<object> gotProfileUpdateSucceedAction;
	Action<object> gotDailyBonusAction;
	Action<object> gotSignUpWithEmailSucceedAction;
	Action<object> gotSignUpWithEmailFailedAction;

	/// <summary>
	/// C# events allow several subscribers, unlike the hook properties, where assigning replaces
	/// any earlier delegate.
	/// </summary>
	public event Action<uint,int> OnDailyLottery;
	public event Action<uint,string> OnSignUpWithEmailSucceed;
	public event Action<int, string> OnSignUpWithEmailFailed;

	public delegate void GotHoldemUserProfileHook(Proto.holdem_user_profile profile);
	public GotHoldemUserProfileHook _gotHoldemUserProfileHook { get; set; }

	public delegate void GotUintIDsHook(uint[] ids);
	public GotUintIDsHook _gotHoldemOnlineFriendsHook { get; set; }
	public GotUintIDsHook _gotHoldemOnlineFeaturedPlayersHook { get; set; }

	public delegate void GotInboxUnreadCountHook(int number);
	public GotInboxUnreadCountHook _gotInboxUnreadCountHook { get; set; }

	public delegate void GotLeaderboardsListHook(Proto.holdem_leaderboards_list_by_chips_info info);
	public GotLeaderboardsListHook _gotLeaderboardsListHook { get; set; }

	public delegate void GotHoldemPlayNowSucceedHook();
	public GotHoldemPlayNowSucceedHook _gotHoldemPlayNowSucceedHook { get; set; }

	/// <summary>
	/// urlBase is Settings.API_URL with "/avatars/free" or "/avatars/premium" appended, so the hook
	/// gets a base URL plus avatar ids.
	/// </summary>
	public delegate void GotAvatarUintIDsHook(string urlBase, uint[] ids);
	public GotAvatarUintIDsHook _gotProfileFreeAvatarListHook { get; set; }
	public GotAvatarUintIDsHook _gotProfilePremiumAvatarListHook { get; set; }

	public delegate void GotStoreListSucceedHook(Proto.iap_store_list_info info);
	public GotStoreListSucceedHook _gotStoreListSucceedHook { get; set; }

	public delegate void GotStoreListFailedHook(int err_no, string err_txt);
	public GotStoreListFailedHook _gotStoreListFailedHook { get; set; }

	public delegate void VoidHook();
	public VoidHook _gotProfileUpdateSucceedHook { get; set; }

	/// <summary>
	/// Raised from _onDisconnected when the scene reports a lost connection.
	/// </summary>
	public VoidHook OnDisconnected { get; set; }

	public delegate void GotStoreCheckoutSucceedHook(NetProto.Proto.iap_store_checkout_ack_info info);
	public GotStoreCheckoutSucceedHook _gotStoreCheckoutSucceedHook { get; set; }

	public delegate void GotStoreCheckoutFailedHook(NetProto.Proto.error_info info);
	public GotStoreCheckoutFailedHook _gotStoreCheckoutFailedHook { get; set; }

	public delegate void GotStoreConfirmSucceedHook(NetProto.Proto.iap_store_confirm_ack_info info);
	public GotStoreConfirmSucceedHook _gotStoreConfirmSucceedHook { get; set; }

	public delegate void GotStoreConfirmFailedHook(NetProto.Proto.error_info info);
	public GotStoreConfirmFailedHook _gotStoreConfirmFailedHook { get; set; }

	// Use this for initialization
	void Start()
	{
		mainmenuScene = new MainMenuScene();
		// Runs before the requests because they pass the callback fields, which registerHandlers
		// fills in.
		registerHandlers();
		GetDailyLotteryReq();
		GetProfileReq();
		mainmenuScene.GetHoldemOnlineFriends(gotHoldemOnlineFriendsAction);
		mainmenuScene.GetHoldemOnlineFeaturedPlayers(gotHoldemOnlineFeaturedPlayersAction);
		mainmenuScene.GetHoldemInboxUnreadCount(gotInboxUnreadCountAction);
	}
	
	// Update is called once per frame
	void Update()
	{
		heartbeatCount += Time.deltaTime;
		// At 60 frames per second the sum passes 30 after about 1800 frames. It is then reset, so
		// heartbeats go out about every 30 seconds while no ack arrives sooner.
		if (heartbeatCount > 30.0f) {
			mainmenuScene.HeartBeatReq(gotHeartBeatAckAction);
			heartbeatCount = 0;
		}
	}

	void registerHandlers()
	{
		// Makes the scene's disconnect notice reach this component's OnDisconnected hook.
		mainmenuScene._onDisconnected = _onDisconnected;
		gotHeartBeatAckAction = (object obj) => {
			heartbeatCount = 0;
		};
		gotHoldemOnlineFriendsAction = (object obj) => {
			// A direct cast, so a payload of another type throws InvalidCastException instead of
			// reaching the hook.
			var info = (NetProto.Proto.uids_list_info)obj;
			if (_gotHoldemOnlineFriendsHook != null) _gotHoldemOnlineFriendsHook(info.list);
			else
			{
				Debug.LogWarningFormat("TODO: gotHoldemOnlineFriendsAction len {0:d}", info.list.Length);
			}
		};
		gotHoldemOnlineFeaturedPlayersAction = (object obj) => {
			var info = (NetProto.Proto.uids_list_info)obj;
			if (_gotHoldemOnlineFeaturedPlayersHook != null) _gotHoldemOnlineFeaturedPlayersHook(info.list);
			else
			{
				Debug.LogWarningFormat("TODO: gotHoldemOnlineFeaturedPlayersAction len {0:d}", info.list.Length);
			}
		};
		gotProfileAction = (object obj) => {
			var info = (NetProto.Proto.holdem_user_profile)obj;
			if(_gotHoldemUserProfileHook != null) _gotHoldemUserProfileHook(info);
			else{
				Debug.LogErrorFormat("_gotHoldemUserProfileHook == null");
			}
		};
		gotInboxUnreadCountAction = (object obj) => {
			// The unread count arrives in the id field of an auto_id message, not in a dedicated
			// count type.
			var info = (NetProto.Proto.auto_id)obj;
			if(_gotInboxUnreadCountHook != null) _gotInboxUnreadCountHook(info.id);
			else
			{
				Debug.LogWarningFormat("inbox has {0:d} unread mail", info.id);
			}
		};
		gotLeaderboardsListAction = (object obj) => {
			var info = (NetProto.Proto.holdem_leaderboards_list_by_chips_info)obj;
			if (_gotLeaderboardsListHook != null) _gotLeaderboardsListHook(info);
			else {
				Debug.LogWarning("TODO: _gotLeaderboardsListHook");
			}
		};
		gotHoldemPlayNowSucceedAction = (object obj) => {
			if(_gotHoldemPlayNowSucceedHook != null) _gotHoldemPlayNowSucceedHook();
			else
			{Debug.LogWarning("TODO: gotHoldemPlayNowSucceedAction");}
		};
		gotProfileFreeAvatarListAction = (object obj) => {
			var info = (Proto.avatar_list_info)obj;
			// The base URL is built again for each response, so a change to Settings.API_URL shows
			// up in the next result.
			if (_gotProfileFreeAvatarListHook != null) _gotProfileFreeAvatarListHook(Settings.API_URL + "/avatars/free", info.list);
			else
			{Debug.LogWarning("TODO: _gotProfileFreeAvatarListHook");}
		};
		gotProfilePremiumAvatarListAction = (object obj) => {
			var info = (Proto.avatar_list_info)obj;
			if (_gotProfilePremiumAvatarListHook != null) _gotProfilePremiumAvatarListHook(Settings.API_URL + "/avatars/premium", info.list);
			else
			{Debug.LogWarning("TODO: gotProfilePremiumAvatarListAction");}
		};
		gotProfileUpdateSucceedAction = (object obj) => {
			if(_gotProfileUpdateSucceedHook != null) _gotProfileUpdateSucceedHook();
			else
			{Debug.LogWarning("TODO: gotProfileUpdateSucceedAction");}
		};
		gotDailyBonusAction = (object obj) => {
			var info = (Proto.daily_lottery_info)obj;
			// The null check keeps an event with no subscribers from throwing, and the warning is
			// logged in its place.
			if (this.OnDailyLottery != null) {
				// The hook gets the chips awarded and the hours until the next lottery.
				OnDailyLottery(info.chips, info.next_hours);
			} else {
				Debug.LogWarning("TODO: OnDailyLottery");
			}
		};
		gotSignUpWithEmailFailedAction = (object obj) => {
			var info = (Proto.error_info)obj;
			if (this.OnSignUpWithEmailFailed != null) {
				// The server's error code and message are passed unchanged.
				OnSignUpWithEmailFailed(info.code,info.msg);
			} else {
				Debug.LogWarning("TODO: OnSignUpWithEmailFailed");
			}
		};
		gotSignUpWithEmailSucceedAction = (object obj) => {
			var info = (Proto.holdem_signup_with_email_succeed_info)obj;
			if (this.OnSignUpWithEmailSucceed != null) {
				// On success subscribers get the numeric uid and the uuid string from the server.
				OnSignUpWithEmailSucceed(info.uid,info.uuid);
			} else {
				Debug.LogWarning("TODO: OnSignUpWithEmailSucceed");
			}
		};
	}

	public void PlayNow()
	{
		// The success hook takes no arguments, so this response passes no data to the UI.
		mainmenuScene.PlayNow(gotHoldemPlayNowSucceedAction);
	}

	public void ProfileFreeAvatarListReq()
	{
		mainmenuScene.GetProfileFreeAvatarList(gotProfileFreeAvatarListAction);
	}

	public void ProfilePremiumAvatarListReq()
	{
		mainmenuScene.GetProfilePremiumAvatarList(gotProfilePremiumAvatarListAction);
	}

	public void UpdateProfileReq(string name, string status, int avatar_type, int avatar_id)
	{
		// Only nickname and status are copied from the arguments into the update message.
		var req = new NetProto.Proto.profile_update_info();
		req.nickname = name;
		req.status = status;
		mainmenuScene.ProfileUpdateReq(req, gotProfileUpdateSucceedAction);
	}

	public void LeaderboardsListByChipsReq()
	{
		// Sent with the message's default field values, since no fields are set here.
		var req = new NetProto.Proto.leaderboards_list_req();
		mainmenuScene.GetHoldemLeaderboardsList(req, gotLeaderboardsListAction);
	}

	public void GetProfileReq()
	{
		// Always asks for the profile of Settings.Uid, the player's own id, and not another
		// player's.
		mainmenuScene.GetHoldemUserProfileByUid(Settings.Uid, gotProfileAction);
	}

	public void GetDailyLotteryReq()
	{
		mainmenuScene.DailyLotteryReq(gotDailyBonusAction);
	}

	public void SignUpWithEmailReq(string email, string password, string uuid)
	{
		var p = new Proto.holdem_signup_with_email_info ();
		p.email = email;
		p.password = password;
		p.uuid = uuid;
		// Unlike the other requests, this one passes separate success and failure callbacks, so
		// OnSignUpWithEmailFailed gets server errors.
		mainmenuScene.SignUpWithEmailReq (p, gotSignUpWithEmailSucceedAction, gotSignUpWithEmailFailedAction);
	}

	/// <summary>
	/// Called by the scene; with no OnDisconnected hook set, the disconnect is only logged.
	/// </summary>
	void _onDisconnected()
	{
		if(OnDisconnected != null) OnDisconnected();
		else
		{Debug.LogWarning("OnDisconnected");}
	}
}
