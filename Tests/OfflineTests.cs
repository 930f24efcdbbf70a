/*
 * Runs the scenes with OFFLINE_MODE set by the constructor, so no server or network is involved.
 * Each Test Button click steps a scene to its next canned state, and J29 checks what each step
 * shows. The other tests cover settings persistence and the room's sound, the exit dialog and the
 * screenshot thumbnail.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OfflineTests : GameTest
{
    public OfflineTests()
    {
        Settings.OFFLINE_MODE = true;
    }

    [Fact]
    public void J29_Offline_from_Loading_to_the_menu_and_the_room()
    {
        Load("Loading");
        Until(() => Active("Loading/Test Button"));
        Do("click Loading/Test Button");
        // Right after the click the loading bar is still only partly filled.
        Assert.True(Get<Image>("Loading/loading").fillAmount < 1);
        Until(() => Find("MainMenu") != null);
        // One frame lets the menu start before its Test Button is clicked.
        EngineLoop.Frame();
        // The menu steps, in order: hide the badge, show 56, show 99+ for a larger count, then
        // open the exit dialog.
        Do("click MainMenu/Test Button");
        Assert.False(Active("MainMenu/ShortCutButtons Group/Inbox Button/inbox"));
        Do("click MainMenu/Test Button");
        Assert.Equal("56", Text("MainMenu/ShortCutButtons Group/Inbox Button/inbox/Text"));
        Do("click MainMenu/Test Button");
        Assert.Equal("99+", Text("MainMenu/ShortCutButtons Group/Inbox Button/inbox/Text"));
        Do("click MainMenu/Test Button");
        Assert.Equal("Exit", Text("MainMenu/Quit Dialog/Title Text"));
        Do("click MainMenu/BigButtons Group/Leaderboards Button");
        // Offline, the own leaderboard row is rank 100, 99 places behind.
        Assert.Equal("100", Text("MainMenu/Leaderboards Dialog/myItem/rank"));
        Assert.Equal("-99", Text("MainMenu/Leaderboards Dialog/myItem/offset"));

        Do("click MainMenu/BigButtons Group/PlayNow Button");
        Until(() => Find("Room") != null);
        EngineLoop.Frame();
        // The room steps seat the guest at Seat2 and deal cards, and each wait is on a card's
        // sprite name.
        Do("click Room/Test Button");
        Assert.Equal("guest", Text("Room/Table/Seats_5/Seat2/Playing Layer/Name Text"));
        Until(() => Get<Image>("Room/Table/Deck/card3").sprite?.name == "faces[23]");
        Do("click Room/Test Button");
        Until(() => Get<Image>("Room/Table/Seats_5/Seat1/Playing Layer/Card 2").sprite?.name == "faces[29]");
        Do("click Room/Test Button");
        Until(() => Get<Image>("Room/Table/Seats_5/Seat2/Playing Layer/Card 1").sprite?.name == "faces[39]");
        Do("click Room/Table/Seats_5/Seat2/Playing Layer/Avatar Image");
        Do("click Room/Table/SeatInfo Dialog/grid/BuyGift Button");
        // Both gift tables hold at least fifteen items, and item 14 carries a different price in
        // each.
        Assert.Equal("$200", Text("Room/Table/GiftStore Dialog/Food Table/grid/item(Clone)#14/price"));
        Assert.Equal("$500", Text("Room/Table/GiftStore Dialog/Drink Table/grid/item(Clone)#14/price"));
    }

    [Fact]
    public void J13_Settings_saved_shown_and_obeyed_by_the_room()
    {
        Load("MainMenu");
        Do("click MainMenu/ShortCutButtons Group/Settings Button");
        EngineLoop.Frame();
        // Choosing traditional betting turns modern betting off, as the saved flag and the shown
        // toggle both confirm.
        Do("toggle MainMenu/Settings Dialog/tglSound off");
        Do("toggle MainMenu/Settings Dialog/tglTraditionBetting on");
        Do("click MainMenu/Settings Dialog/Close Button");
        Assert.False(Settings.SoundEnabled);
        Assert.False(Settings.BettingsStyleModernEnabled);
        Do("click MainMenu/ShortCutButtons Group/Settings Button");
        Assert.Equal("off", Do("show MainMenu/Settings Dialog/tglSound").Trim().Split(' ').Last());
        Assert.Equal("off", Do("show MainMenu/Settings Dialog/tglModernBetting").Trim().Split(' ').Last());
        // Music is off too, so only the sound flag decides whether the check sound plays.
        Settings.MusicEnabled = false;

        Load("Room");
        EngineLoop.Frame();
        RoomView.instance.sndPlayer.PlayCheck();
        // With sound off nothing is logged as audio. Turning sound back on makes the same call log
        // the check sound.
        Assert.DoesNotContain("[Audio]", output.ToString());
        Settings.SoundEnabled = true;
        RoomView.instance.sndPlayer.PlayCheck();
        Assert.Contains("[Audio] sndCheck[", output.ToString());
    }

    [Fact]
    public void J15_Exit_dialog_quits_on_Yes()
    {
        Load("MainMenu");
        // The fourth click is the step that opens the exit dialog.
        for (int i = 0; i < 4; i++) Do("click MainMenu/Test Button");
        Do("click MainMenu/Quit Dialog/Yes Button");
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void J26_Screenshot_animates_the_thumbnail()
    {
        Load("Room");
        Do("click Room/Table/ScreenShot Button");
        Assert.True(Active("Room/Table/screenShot Image(Clone)"));
        // The thumbnail's texture is the full screen width, and the thumbnail removes itself once
        // its animation ends.
        Assert.Equal(Screen.width, Get<Image>("Room/Table/screenShot Image(Clone)").sprite.texture.width);
        Until(() => Find("Room/Table/screenShot Image(Clone)") == null);
    }
}
