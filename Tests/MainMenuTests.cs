/*
 * Covers the main menu after a guest login against GameServer: what appears on entry, leaderboard
 * order and the own row, and Play Now. It also covers profile edits, the store with PIETools.Paid
 * deciding billing, checkout and confirm errors, and email sign-up and sign-out. The inbox,
 * heartbeats and disconnect, and the avatar list hooks complete the set. Server state is read or
 * changed under server.gate. The menu is then reloaded or a dialog reopened so the client fetches
 * the state again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    /// <summary>
    /// Prefix for the profile button's children. The button itself is this path without its final
    /// slash.
    /// </summary>
    private const string Profile = "MainMenu/Profile Panel/Profile Button/";

    [Fact]
    public void J8_Menu_load_lottery_profile_players_inbox_version()
    {
        LoginAsGuest();
        const string avatar = Profile + "AvatarBg/Avatar Mask/Avatar Image";
        // The wait covers everything that arrives after login: the lottery message, three featured
        // players, a single Image on the avatar, and the inbox badge hidden.
        Until(() => Text("MainMenu/DailyLottery Dialog/Message Text").StartsWith("You won ") && Find("MainMenu/Online Featured Players/table/grid").transform.childCount == 3
            && Find(avatar).transform.GetComponents<Image>().Length == 1 && !Active("MainMenu/ShortCutButtons Group/Inbox Button/inbox"));
        Assert.Contains(" chips, come back tomorrow", Text("MainMenu/DailyLottery Dialog/Message Text"));
        Assert.Equal(Me.nickname, Text(Profile + "Name Text"));
        Assert.Equal(Me.chips.ToString(), Text(Profile + "Chips Text"));
        // The avatar sprite is named after the URL it came from, which ends in the uid twice.
        Assert.EndsWith("/profiles/" + Me.uid + "/avatar/s/" + Me.uid, Get<Image>(avatar).sprite.name);
        Assert.Equal(Application.version, Text("MainMenu/Version Text"));
        // The count is set on the server, then the scene is reloaded so the menu fetches it anew
        // and shows the badge.
        lock (server.gate) Me.inbox = 3;
        Load("MainMenu");
        Until(() => Text("MainMenu/ShortCutButtons Group/Inbox Button/inbox/Text") == "3");
    }

    [Fact]
    public void J9_Leaderboards_list_players_by_chips_and_my_row()
    {
        LoginAsGuest();
        Do("click MainMenu/BigButtons Group/Leaderboards Button");
        const string grid = "MainMenu/Leaderboards Dialog/grid/";
        // Rows are named item(Clone)#n in order, so waiting for #2 means three rows are in.
        Until(() => Find(grid + "item(Clone)#2") != null);
        // Right after login the guest leads with the most chips and the top cup.
        Assert.Equal(Me.nickname, Text(grid + "item(Clone)#0/name"));
        Assert.True(Active(grid + "item(Clone)#0/cup1"));
        Assert.Equal(server.table.seats[2].account.chips.ToString(), Text(grid + "item(Clone)#1/left"));
        Assert.True(Active(grid + "item(Clone)#1/cup2"));
        Assert.Equal(Me.chips.ToString(), Text("MainMenu/Leaderboards Dialog/myItem/left"));

        // Raising another account just above the guest puts that account first and sets the
        // guest's offset to -1.
        lock (server.gate) server.accounts.Single(a => a.nickname == "Robot Bob").chips = Me.chips + 1;
        Do("click MainMenu/Leaderboards Dialog/Close Button");
        Do("click MainMenu/BigButtons Group/Leaderboards Button");
        Until(() => Text("MainMenu/Leaderboards Dialog/myItem/offset") == "-1");
        Assert.Equal("Robot Bob", Text(grid + "item(Clone)#0/name"));
        // Still only three rows.
        Assert.Null(Find(grid + "item(Clone)#3"));
        Assert.True(Active("MainMenu/Leaderboards Dialog/myItem/downArrow"));

        // The peer's login adds a fourth account. The wait on the count confirms it before the
        // guest's chips drop to zero.
        using (var peer = new Peer())
        {
            Until(() => { lock (server.gate) return server.accounts.Count == 4; });
            lock (server.gate) Me.chips = 0;
            Do("click MainMenu/Leaderboards Dialog/Close Button");
            Do("click MainMenu/BigButtons Group/Leaderboards Button");
            // With no chips the guest is last of four and has no cup.
            Until(() => Text("MainMenu/Leaderboards Dialog/myItem/rank") == "4");
            Assert.False(Active("MainMenu/Leaderboards Dialog/myItem/cup2"));
        }
    }

    [Fact]
    public void J10_Play_Now_opens_the_room()
    {
        PlayNow();
        Assert.Null(Find("MainMenu"));
    }

    [Fact]
    public void J11_Profile_dialog_saves_name_and_status_and_uploads_the_photo()
    {
        LoginAsGuest();
        // TrimEnd drops the trailing slash to name the button itself.
        Do("click " + Profile.TrimEnd('/'));
        Until(() => Get<InputField>("MainMenu/Profile Dialog/bg/Name InputField").text == Me.nickname);
        Do("type MainMenu/Profile Dialog/bg/Name InputField Ace High");
        Do("type MainMenu/Profile Dialog/bg/status/Status InputField all in");
        Do("click MainMenu/Profile Dialog/bg/PickPhoto Button");
        // Closing the dialog sends the new name and status. The photo upload logs its own result.
        Do("click MainMenu/Profile Dialog/Close Button");
        Until(() => Text(Profile + "Name Text") == "Ace High");
        Assert.Equal("all in", Me.status);
        Until(() => output.ToString().Contains("[Log] {\"result\":0}"));
        Do("click " + Profile.TrimEnd('/'));
        // Reopening the dialog loads the large avatar, 128 pixels wide, from a path ending in l/
        // and the uid.
        Until(() => Get<Image>("MainMenu/Profile Dialog/bg/headBg/head/Avatar Image").sprite?.texture.width == 128);
        Assert.EndsWith("/avatar/l/" + Me.uid, Get<Image>("MainMenu/Profile Dialog/bg/headBg/head/Avatar Image").sprite.name);
    }

    [Fact]
    public void J12_Store_unpaid_delivers_nothing_paid_delivers()
    {
        LoginAsGuest();
        ulong chips = Me.chips;
        Do("click MainMenu/ShortCutButtons Group/Store Button");
        const string store = "MainMenu/Store Dialog/";
        // Three products are listed. The first is chips_10k, which Buy purchases without any
        // toggling.
        Until(() => Find(store + "Table/Grid").transform.childCount == 3);
        Assert.Equal("chips_10k", Text(store + "Table/Grid/Store Item(Clone)#0/Name Label/Text"));
        // With Paid false the purchase is logged as not paid and nothing is delivered.
        Do("click " + store + "Buy Button");
        Until(() => output.ToString().Contains("[Billing] purchase of chips_10k not paid"));
        // Toggling item #1 off then on selects the second product, which the next unpaid buy shows
        // to be chips_50k.
        Do("toggle " + store + "Table/Grid/Store Item(Clone)#1 off");
        Do("toggle " + store + "Table/Grid/Store Item(Clone)#1 on");
        PIETools.IapGetSkuDetails("chips_10k");
        Do("click " + store + "Buy Button");
        Until(() => output.ToString().Contains("[Billing] purchase of chips_50k not paid"));
        Do("toggle " + store + "Table/Grid/Store Item(Clone)#0 off");
        Do("toggle " + store + "Table/Grid/Store Item(Clone)#0 on");

        // Only now does billing pay, and delivery adds 10000 chips on the server.
        PIETools.Paid = true;
        Do("click " + store + "Buy Button");
        Until(() => Text(store + "Info Text") == "Your order has been delivered, thank you.");
        Assert.Equal(chips + 10000, Me.chips);
        Do("click " + store + "Close Button");
        Until(() => Text(Profile + "Chips Text") == (chips + 10000).ToString());
        Do("click MainMenu/ShortCutButtons Group/Store Button");
        Do("click " + store + "Buy Button");
        // A further buy brings the checkout ack count to three. No exception may be logged, and
        // the reopened grid must still hold three items.
        Until(() => Logged("RECV store_checkout_succeed_ack") == 3);
        Assert.Equal(0, Logged("[Exception]"));
        Assert.Equal(3, Find(store + "Table/Grid").transform.childCount);
    }

    [Fact]
    public void Store_checkout_and_confirm_failures_show_their_messages()
    {
        LoginAsGuest();
        ulong chips = Me.chips;
        Do("click MainMenu/ShortCutButtons Group/Store Button");
        IABNetworking iab = Get<IABNetworking>("MainMenu/Store Dialog");
        // An unknown product id makes checkout fail and show its message.
        iab.Checkout("no_such_sku", "", "");
        Until(() => Text("MainMenu/Store Dialog/Info Text") == "checkout failed...");
        // The server refuses a receipt with a payload it did not issue, with code 4, and credits
        // nothing.
        iab.Confirm("{\"productId\":\"chips_10k\",\"developerPayload\":\"forged\",\"purchaseToken\":\"t\"}");
        Until(() => output.ToString().Contains("ConfirmFailed: code 4"));
        Assert.Equal(chips, Me.chips);
    }

    [Fact]
    public void J14_Sign_up_empty_email_success_taken_and_sign_out()
    {
        LoginAsGuest();
        const string dialog = "MainMenu/SignIn Dialog/";
        Do("click MainMenu/ShortCutButtons Group/SignIn Button");
        // With every field empty the check fails before anything is sent.
        Do("click " + dialog + "Ok Button");
        Assert.Equal("email is empty or password & password 2 mismatch", Text(dialog + "Info Text"));
        Do("type " + dialog + "Email InputField new@example.com");
        Do("type " + dialog + "Password InputField pw");
        Do("type " + dialog + "Password2 InputField pw");
        Do("click " + dialog + "Ok Button");
        // Sign-up switches to email login and returns to Loading, where the email is filled in.
        Until(() => Find("Loading") != null);
        Assert.Equal(1, Settings.LoginMethod);
        Assert.Equal("new@example.com", Me.email);
        // The second result=0 comes from the reload. Only then is the dialog ready for Login.
        Until(() => Logged("result=0") == 2);
        Assert.Equal("new@example.com", Get<InputField>("Loading/Login Dialog/Email InputField").text);
        Do("click Loading/Login Dialog/Login Button");
        Until(() => Find("MainMenu") != null && Active("MainMenu/ShortCutButtons Group/SignOut Button") && Text(Profile + "Chips Text") != "");
        Do("click MainMenu/ShortCutButtons Group/SignOut Button");
        // Sign-out asks the game to quit.
        Assert.True(EngineLoop.QuitRequested);

        EngineLoop.QuitRequested = false;
        Settings.LoginMethod = 0;
        // Clearing the uuid makes the next load log in as a fresh guest.
        Settings.Uuid = "";
        Load("Loading");
        Until(() => Find("MainMenu") != null && Text(Profile + "Chips Text") != "");
        Do("click MainMenu/ShortCutButtons Group/SignIn Button");
        Do("type " + dialog + "Email InputField new@example.com");
        Do("type " + dialog + "Password InputField pw");
        Do("type " + dialog + "Password2 InputField pw");
        Do("click " + dialog + "Ok Button");
        // The email is taken by now, so sign-up fails and the login method stays 0.
        Until(() => Text(dialog + "Info Text") == "Sign up with email failed, please use another email address.");
        Assert.Equal(0, Settings.LoginMethod);
    }

    [Fact]
    public void J15_Inbox_opens_and_closes()
    {
        LoginAsGuest();
        Do("click MainMenu/ShortCutButtons Group/Inbox Button");
        Assert.True(Active("MainMenu/Inbox Dialog"));
        Do("click MainMenu/Inbox Dialog/Close Button");
        Assert.False(Active("MainMenu/Inbox Dialog"));
    }

    [Fact]
    public void J16_Heartbeat_after_30_seconds_and_disconnect_logged()
    {
        LoginAsGuest();
        HeartbeatOnce(Get<MainMenuNetworking>("MainMenu"));
        // Stopping the server drops the connection. server is nulled so Dispose does not stop it a
        // second time.
        server.Stop();
        server = null;
        Until(() => output.ToString().Contains("[Warning] netDisconnected"));
    }

    [Fact]
    public void J17_Avatar_lists_reach_their_hooks()
    {
        LoginAsGuest();
        MainMenuNetworking networking = Find("MainMenu").transform.GetComponents<MainMenuNetworking>().Single();
        string free = null, premium = null;
        // These hooks replace whatever the menu had set, so the lists land in the test. Each comes
        // back as its base URL joined with the ids.
        networking._gotProfileFreeAvatarListHook = (url, ids) => free = url + " " + string.Join(",", ids);
        networking._gotProfilePremiumAvatarListHook = (url, ids) => premium = url + " " + string.Join(",", ids);
        networking.ProfileFreeAvatarListReq();
        networking.ProfilePremiumAvatarListReq();
        Until(() => free != null && premium != null);
        Assert.Equal(Settings.API_URL + "/avatars/free 1,2,3,4,5,6,7,8", free);
        Assert.Equal(Settings.API_URL + "/avatars/premium 101,102,103,104", premium);
    }
}
