/*
 * Runs the main menu screen: it finds its buttons, text fields and dialogs by child path, wires
 * their clicks and events, and keeps the profile panel and inbox badge up to date.
 * Settings.OFFLINE_MODE picks one of two paths: the debugger component and local Settings writes
 * offline, or MainMenuNetworking requests online, whose replies come back through the hooks set in
 * registerHandlers. A typical online round trip is a save from the profile dialog going to
 * UpdateProfileReq, whose success triggers GetProfileReq, whose reply updates Settings and the
 * panel. Awake must run before OnEnable, because OnEnable subscribes to events on the dialogs and
 * networking component that Awake looks up.
 */
using System;
using System.Collections;
using NetProto.Proto;
using Solvirex.Dalrarix.Networking;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuView : MonoBehaviour
{
  /// <summary>
  /// Exactly one of the debugger and the networking component is enabled, chosen by OFFLINE_MODE in
  /// Awake.
  /// </summary>
  private MainMenuDebuggerController debugger;
  private MainMenuNetworking networking;

  private Button btnPlayNow;
  private Button btnTest;

  // short cut buttons
  private Button btnInbox;
  private Button btnProfile;
  private Button btnLeaderboards;
  private Button btnStore;
  private Button btnFriends;
  private Button btnSettings;
  private Button btnSignIn;
  private Button btnSignOut;

  private GameObject inbox;
  private Text inboxText;

  private Text txtVersion;

  // dialog:
  private ProfileDialogView dlgProfile;
  private InboxDialogView dlgInbox;
  private StoreDialogView dlgStore;
  private LeaderboardsDialogView dlgLeaderboards;
  private OnlineFriendsView onlineFriends;
  private OnlineFriendsView onlineFeaturedPlayers;

  private WebImage imgProfileAvatar;
  private Text txtProfileName;
  private Text txtProfileChips;
  private Text txtProfileGolds;

  private QueryDialogView dlgQuit;
  private SettingsDialogView dlgSettings;
  private DailyLotteryDialogView dlgDailyLottery;
  private SignUpDialogView dlgSignUp;

  private void Awake()
  {
    debugger = GetComponent<MainMenuDebuggerController>();
    // Offline mode enables the local debugger and disables networking; online mode does the
    // reverse.
    debugger.enabled = Settings.OFFLINE_MODE;

    networking = GetComponent<MainMenuNetworking>();
    networking.enabled = !Settings.OFFLINE_MODE;

    // Hooks are only assigned online, so offline no server reply can reach the view.
    if (false == Settings.OFFLINE_MODE) {
      registerHandlers();
    }

    btnPlayNow = transform.Find("BigButtons Group/PlayNow Button").GetComponent<Button>();
    btnPlayNow.onClick.AddListener(PlayNow);

    btnTest = transform.Find("Test Button").GetComponent<Button>();
    // The test button is only visible offline, although its listener is attached in both modes.
    btnTest.gameObject.SetActive(Settings.OFFLINE_MODE);
    btnTest.onClick.AddListener(debugger.doTest);

    btnInbox = transform.Find("ShortCutButtons Group/Inbox Button").GetComponent<Button>();
    btnInbox.onClick.AddListener(openInboxDialog);
    // The badge child holds the unread count and is shown or hidden by SetInboxNewMessagesCount.
    inbox = btnInbox.transform.FindChild("inbox").gameObject;
    inboxText = inbox.transform.FindChild("Text").GetComponent<Text>();

    btnProfile = transform.Find("Profile Panel/Profile Button").GetComponent<Button>();
    btnProfile.onClick.AddListener(openProfileDialog);

    imgProfileAvatar = btnProfile.transform.Find("AvatarBg/Avatar Mask/Avatar Image").GetComponent<WebImage>();
    txtProfileName = btnProfile.transform.Find("Name Text").GetComponent<Text>();
    txtProfileChips = btnProfile.transform.Find("Chips Text").GetComponent<Text>();
    txtProfileGolds = btnProfile.transform.Find("Golds Text").GetComponent<Text>();

    dlgProfile = transform.Find("Profile Dialog").GetComponent<ProfileDialogView>();
    // Close is called before onSave is assigned, so the Close call here, which passes the input
    // fields to onSave, does not reach saveProfile.
    dlgProfile.Close();
    dlgProfile.onUploadAvatar = new ProfileDialogView.UploadAvatarHandler(uploadAvatar);
    dlgProfile.onSave = new ProfileDialogView.SaveHandler(saveProfile);

    btnLeaderboards = transform.Find("BigButtons Group/Leaderboards Button").GetComponent<Button>();
    btnLeaderboards.onClick.AddListener(openLeaderboardsDialog);

    btnStore = transform.Find("ShortCutButtons Group/Store Button").GetComponent<Button>();
    btnStore.onClick.AddListener(openStoreDialog);

    btnFriends = transform.Find("ShortCutButtons Group/Friends Button").GetComponent<Button>();
    btnFriends.onClick.AddListener(openFriendsDialog);

    btnSettings = transform.Find("ShortCutButtons Group/Settings Button").GetComponent<Button>();
    btnSettings.onClick.AddListener(openSettingsDialog);

    btnSignIn = transform.Find("ShortCutButtons Group/SignIn Button").GetComponent<Button>();
    btnSignIn.onClick.AddListener(openSignUpDialog);
    // Sign-in and sign-out are mutually exclusive: with no stored email only sign-in shows,
    // otherwise only sign-out.
    btnSignIn.gameObject.SetActive(string.IsNullOrEmpty(Settings.Email));

    btnSignOut = transform.Find("ShortCutButtons Group/SignOut Button").GetComponent<Button>();
    btnSignOut.onClick.AddListener(onSignOut);
    btnSignOut.gameObject.SetActive(false == string.IsNullOrEmpty(Settings.Email));

    txtVersion = transform.Find("Version Text").GetComponent<Text>();

    dlgInbox = transform.Find("Inbox Dialog").GetComponent<InboxDialogView>();
    dlgInbox.Close();

    dlgLeaderboards = transform.Find("Leaderboards Dialog").GetComponent<LeaderboardsDialogView>();
    // The leaderboards dialog calls this hook to ask for data; the reply returns through
    // gotLeaderboardsList.
    dlgLeaderboards._getLeaderboardsListHook = new LeaderboardsDialogView.GetLeaderboardsList(getLeaderboardsList);
    dlgLeaderboards.Close();

    dlgStore = transform.Find("Store Dialog").GetComponent<StoreDialogView>();
    dlgStore.Close();

    onlineFeaturedPlayers = transform.Find("Online Featured Players").GetComponent<OnlineFriendsView>();
    onlineFriends = transform.Find("Online Friends/Friends Text/friends").GetComponent<OnlineFriendsView>();

    dlgQuit = transform.Find("Quit Dialog").GetComponent<QueryDialogView>();
    dlgQuit.Close();
    dlgQuit.onYes = new QueryDialogView.YesHandler(quitApp);

    dlgSettings = transform.Find("Settings Dialog").GetComponent<SettingsDialogView>();
    dlgSettings.Close();

    dlgDailyLottery = transform.Find("DailyLottery Dialog").GetComponent<DailyLotteryDialogView>();
    dlgDailyLottery.Close();

    dlgSignUp = transform.Find("SignIn Dialog").GetComponent<SignUpDialogView>();

  }

  private void uploadAvatar(byte[] data) {
    StartCoroutine(_upload_avatar_to_server(data));
  }

  private void saveProfile(string name, string status) {
    if (Settings.OFFLINE_MODE) {
      Settings.NickName = name;
      Settings.Status = status;
    } else {
      // Online, the name and status are sent to the server instead of being stored; on success
      // gotProfileUpdateSucceed re-requests the profile, and gotHoldemUserProfile then writes
      // Settings.
      networking.UpdateProfileReq(name, status, 0, 0);
    }
  }

  /// <summary>
  /// Posts the PNG bytes as a multipart form field named "image" to
  /// API_URL/profiles/{uid}/avatar/b/{uid}, polling once per frame until the request finishes. The
  /// only outcome is a log line: the error text, or the response body on success.
  /// </summary>
  private IEnumerator _upload_avatar_to_server(byte[] data) {
    WWWForm form = new WWWForm();
    form.AddBinaryData("image", data, "profile.png", "image/png");
    string url = string.Format("{0:s}/profiles/{1:d}/avatar/b/{2:d}",
                     Settings.API_URL, Settings.Uid, Settings.Uid);
    WWW w = new WWW(url, form);
    while (!w.isDone) {
      yield return new WaitForEndOfFrame();
    }
    if (w.error != null) {
      Debug.Log(w.error);
    } else {
      Debug.Log(w.text);
    }
  }

  private void Start()
  {
    updateVersionInfo();
  }

  /// <summary>
  /// GetKey is true on every frame the key is held, so the quit dialog is opened again on each of
  /// those frames.
  /// </summary>
  private void Update() {
    if (Application.platform == RuntimePlatform.Android &&
        Input.GetKey(KeyCode.Escape))
    {
      OpenQuitDialog();
      return;
    }
  }

  private void OnEnable() {
    // Each subscription here has a matching removal in OnDisable, so a disabled menu receives no
    // dialog or network events.
    dlgStore.OnClose += onStoreDialogClose;
    networking.OnDailyLottery += onDailyLottery;
    networking.OnSignUpWithEmailSucceed += onSignUpWithEmailSucceed;
    networking.OnSignUpWithEmailFailed += onSignUpWithEmailFailed;
    dlgSignUp.OnClose += onSignUpClose;
    dlgSignUp.OnSignUp += onSignUpSignUp;
  }

  private void OnDisable() {
    dlgStore.OnClose -= onStoreDialogClose;
    networking.OnDailyLottery -= onDailyLottery;
    networking.OnSignUpWithEmailSucceed -= onSignUpWithEmailSucceed;
    networking.OnSignUpWithEmailFailed -= onSignUpWithEmailFailed;
    dlgSignUp.OnClose -= onSignUpClose;
    dlgSignUp.OnSignUp -= onSignUpSignUp;
  }

  private void onDailyLottery(uint chips, int next_hours) {
    dlgDailyLottery.Open(chips, next_hours);
  }

  private void quitApp() {
    Application.Quit();
  }

  /// <summary>
  /// The server-issued uid and uuid are stored with login method 1 before the Loading scene
  /// replaces this one.
  /// </summary>
  private void onSignUpWithEmailSucceed(uint uid, string uuid) {
    Settings.Uid = uid;
    Settings.Uuid = uuid;
    Settings.LoginMethod = 1;
    SceneManager.LoadScene("Loading", LoadSceneMode.Single);
  }

  private void onSignUpWithEmailFailed(int err_no, string msg) {
    // Clears the credentials that onSignUpSignUp stored before the request and reopens the dialog
    // with an error text.
    Settings.Email = string.Empty;
    Settings.Password = string.Empty;
    Settings.LoginMethod = 0;
    dlgSignUp.Open("Sign up with email failed, please use another email address.");
  }

  public void SwitchToRoom()
  {
    SceneManager.LoadScene("Room", LoadSceneMode.Single);
  }

  /// <summary>
  /// Offline this goes straight to the Room scene; online it waits for the server, and
  /// gotHoldemPlayNowSucceed switches scenes.
  /// </summary>
  public void  PlayNow() {
    if (Settings.OFFLINE_MODE) {
      SwitchToRoom();
    } else {
      networking.PlayNow();
    }
  }

  public void openProfileDialog()
  {
    dlgProfile.Open();
  }

  private void openLeaderboardsDialog()
  {
    dlgLeaderboards.Open();
  }

  private void openStoreDialog() {
    dlgStore.Open();
  }

  public void OpenQuitDialog() {
    dlgQuit.Open("Exit", "Are you sure you want to close the app?");
  }

  private void openFriendsDialog()
  {
    Debug.Log("TODO: openFriendsDialog");
  }

  private void openSettingsDialog() {
    dlgSettings.Open();
  }

  private void openSignUpDialog() {
    dlgSignUp.Open(string.Empty);
  }

  /// <summary>
  /// Signing out quits the application.
  /// </summary>
  private void onSignOut() {
    Application.Quit();
  }

  private void openInboxDialog()
  {
    Debug.Log("TODO: openInboxDialog");
    dlgInbox.Open();
  }

  private void updateVersionInfo()
  {
    txtVersion.text = Application.version;
  }

  /////////// callback, only using in networking mode:

  private void getLeaderboardsList() {
    networking.LeaderboardsListByChipsReq();
  }

  private void loadProfile(uint uid, string name, ulong chips, uint golds, uint exp) {
    // chips and golds are shown with ToString, with no grouping or abbreviation.
    Debug.LogWarningFormat("name {0:s} chips {1:d} golds {2:d} exp {3:d}",
                           name, chips, golds, exp);
    txtProfileName.text = name;
    txtProfileChips.text = chips.ToString();
    txtProfileGolds.text = golds.ToString();

    // The avatar URL repeats the uid, giving API_URL/profiles/{uid}/avatar/s/{uid}.
    imgProfileAvatar.Load(Settings.API_URL + "/profiles/" + uid + "/avatar/s/" + uid);
  }

  private void addOnlineFriends(uint[] uids) {
    onlineFriends.Add (uids);
  }

  private void addOnlineFeaturedPlayers(uint[] uids) {
    onlineFeaturedPlayers.Add(uids);
  }

  private void onStoreDialogClose() {
    // Closing the store re-requests the profile so the chips label reflects any purchase.
    networking.GetProfileReq(); // update chips from server
    }

  ////////////////// signup

  private void onSignUpClose()
  {
  }

  /// <summary>
  /// Email and password are saved before the request so they are already stored on success;
  /// onSignUpWithEmailFailed clears them again.
  /// </summary>
  private void onSignUpSignUp(string email, string password) {
    Settings.Email = email;
    Settings.Password = password;
    networking.SignUpWithEmailReq(email, password, Settings.Uuid);
  }
  ////////////////// signup

  public void SetInboxNewMessagesCount(int n)
  {
    // Counts up to 0 hide the badge, 1 to 99 show the number, and anything larger shows "99+"; for
    // example 150 is shown as "99+".
    if (n <= 0) {
      inbox.SetActive(false);
    } else if (n > 0 && n < 100) {
      inbox.SetActive(true);
      inboxText.text = n.ToString();
    }else {
      inbox.SetActive(true);
      inboxText.text = "99+";
    }
  }

  // register network handlers
  private void registerHandlers() {
    // Each hook is assigned with "=", which replaces any delegate already set on networking rather
    // than adding to it.
    networking._gotHoldemPlayNowSucceedHook = new MainMenuNetworking.GotHoldemPlayNowSucceedHook(gotHoldemPlayNowSucceed);
    networking._gotHoldemOnlineFriendsHook = new MainMenuNetworking.GotUintIDsHook(gotHoldemOnlineFriends);
    networking._gotHoldemOnlineFeaturedPlayersHook = new MainMenuNetworking.GotUintIDsHook(gotHoldemOnlineFeaturedPlayers);
    networking._gotHoldemUserProfileHook = new MainMenuNetworking.GotHoldemUserProfileHook(gotHoldemUserProfile);
    networking._gotInboxUnreadCountHook = new MainMenuNetworking.GotInboxUnreadCountHook(gotInboxUnreadCount);
    networking._gotLeaderboardsListHook = new MainMenuNetworking.GotLeaderboardsListHook(gotLeaderboardsList);
    networking._gotProfileFreeAvatarListHook = new MainMenuNetworking.GotAvatarUintIDsHook(gotFreeAvatarList);
    networking._gotProfilePremiumAvatarListHook = new MainMenuNetworking.GotAvatarUintIDsHook(gotPremiumAvatarList);
    networking._gotProfileUpdateSucceedHook = new MainMenuNetworking.VoidHook(gotProfileUpdateSucceed);
    networking.OnDisconnected = new MainMenuNetworking.VoidHook(netDisconnected);
  }

  private void gotHoldemPlayNowSucceed() {
    SwitchToRoom();
  }

  private void gotHoldemOnlineFriends(uint[] uids) {
    addOnlineFriends(uids);
  }

  private void gotHoldemOnlineFeaturedPlayers(uint[] uids) {
    addOnlineFeaturedPlayers(uids);
  }

  /// <summary>
  /// The nickname and status are cached in Settings before the panel is refreshed, so offline-style
  /// reads of Settings see the server values.
  /// </summary>
  private void gotHoldemUserProfile(holdem_user_profile profile) {
    Settings.NickName = profile.nickname;
    Settings.Status = profile.status;
    loadProfile(profile.uid, profile.nickname, profile.chips, profile.golds, profile.exp);
  }

  private void gotInboxUnreadCount(int number) {
    SetInboxNewMessagesCount(number);
  }

  private void gotLeaderboardsList(holdem_leaderboards_list_by_chips_info info) {
    dlgLeaderboards.GotDataFromServer(info);
  }

  private void gotFreeAvatarList(string urlbase, uint[] ids) {
  }

  private void gotPremiumAvatarList(string urlbase, uint[] ids) {
  }

  private void gotStoreList(iap_store_list_info info) {
      dlgStore.LoadData(info);
  }

  private void gotProfileUpdateSucceed() {
    networking.GetProfileReq();
  }

  private void netDisconnected() {
    Debug.LogWarning("netDisconnected");
  }
}
