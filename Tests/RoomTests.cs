/*
 * Drives the game client's room scene through its UI against the game server, with one xUnit fact
 * per room feature: joining, buying in, hands, chat, seat info, sending chips and gifts, the menu,
 * heartbeat, disconnect and another player leaving. Every test first reaches the table through
 * PlayNow or Sit. It then issues text commands such as click, slide or type through Do, and waits
 * with Until for the scene to reach a state. Its asserts cover texts, active objects, messages in
 * the output log, and the server's own table and accounts. The robots in seats 2 and 4 only check
 * or call, so a hand moves on by itself once a player is seated.
 */
using System.Linq;
using NetProto.Api;
using NetProto.Proto;
using UnityEngine;
using Xunit;

/// <summary>
/// Server, Me, output and the scene helpers are not declared here and come from GameTest; every
/// path names an object by its place in the scene hierarchy.
/// </summary>
public class RoomTests : GameTest
{
    /// <summary>
    /// Prefix of the five seat slots, Seat1 to Seat5.
    /// </summary>
    private const string Seats = "Room/Table/Seats_5/";
    private const string Bar = "Room/Table/Action Bar/Main Panel/";

    [Fact]
    public void J18_Join_draws_the_table_and_idle_seats_show_Sit()
    {
        PlayNow();
        // The server seats Robot Ann at 2 and Robot Bob at 4 with 5000 each before anyone joins;
        // seat 3 is empty, so its idle layer offers Sit, while a taken seat hides its idle layer.
        Assert.Equal("Robot Ann", Text(Seats + "Seat2/Playing Layer/Name Text"));
        Assert.Equal("5000", Text(Seats + "Seat4/Playing Layer/Chips Text"));
        Assert.True(Active(Seats + "Seat3/Idle Layer/Sit Button"));
        Assert.False(Active(Seats + "Seat2/Idle Layer"));
    }

    [Fact]
    public void J19_Sit_cancel_buy_in_and_too_few_chips()
    {
        PlayNow();
        // First pass: the buy-in dialog is opened and closed without buying.
        Do("click " + Seats + "Seat1/Idle Layer/Sit Button");
        Until(() => Active("Room/Table/BuyIn Dialog"));
        // 1000 is the table's minimum buy-in, and the balance is the account's chips as the server
        // sent them with the buy-in reply.
        Assert.Equal("1000", Text("Room/Table/BuyIn Dialog/Min Text"));
        Assert.Equal(Me.chips.ToString(), Text("Room/Table/BuyIn Dialog/Balance Text"));
        // While the dialog is open the other empty seats hide their idle layers, and closing it
        // brings them back.
        Assert.False(Active(Seats + "Seat3/Idle Layer"));
        Do("click Room/Table/BuyIn Dialog/Close Button");
        Assert.True(Active(Seats + "Seat3/Idle Layer/Sit Button"));

        // Second pass: one Add press is expected to raise the amount to 1300, and the server takes
        // exactly that from the account, since 1300 already lies inside the 1000 to 10000 range it
        // clamps to.
        ulong before = Me.chips;
        Do("click " + Seats + "Seat1/Idle Layer/Sit Button");
        Until(() => Active("Room/Table/BuyIn Dialog"));
        Do("click Room/Table/BuyIn Dialog/Add Button");
        EngineLoop.Frame();
        Do("click Room/Table/BuyIn Dialog/Ok Button");
        Until(() => Text(Seats + "Seat1/Playing Layer/Chips Text") == "1300" && Active("Room/Table/Chat Button"));
        Assert.Equal(before - 1300, Me.chips);

        // Standing up returns the 1300 stack to the account, and the balance is then overwritten
        // with 500. That is below the 1000 minimum, so each later Sit gets the not-enough-chips
        // reply instead of a buy-in dialog.
        Do("click Room/Table/Menu/Stand Up Button");
        Until(() => Active(Seats + "Seat1/Idle Layer/Sit Button"));
        // Server request handlers run under server.gate, so the write is made under the same lock
        // to keep it from interleaving with one.
        lock (server.gate) Me.chips = 500;
        Do("click " + Seats + "Seat1/Idle Layer/Sit Button");
        Until(() => Active("Room/Table/NoEnoughChips Dialog"));
        Do("click Room/Table/NoEnoughChips Dialog/Close Button");
        Assert.True(Active(Seats + "Seat3/Idle Layer/Sit Button"));
        Do("click " + Seats + "Seat1/Idle Layer/Sit Button");
        Until(() => Active("Room/Table/NoEnoughChips Dialog"));
        // On the second refusal, the dialog's Buy button leads to the store.
        Do("click Room/Table/NoEnoughChips Dialog/Buy Button");
        Assert.True(Active("Room/Table/Store Dialog"));
    }

    [Fact]
    public void J20_A_hand_played_to_the_showdown()
    {
        Sit();
        Until(() => Active(Seats + "Seat1/Playing Layer/Card 2"));
        // The player's own hole cards show the back sprite at first.
        Assert.Equal("back", Get<UnityEngine.UI.Image>(Seats + "Seat1/Playing Layer/Card 2").sprite.name);
        // Preflop the seat gets Call or Check depending on whether it owes chips; the other seats
        // show card backs, since the server sends them only preflop_without_cards.
        Until(() => Active(Bar + "Call Button") || Active(Bar + "Check Button"));
        Assert.True(Active(Seats + "Seat2/Playing Layer/CardsBack Image"));
        Assert.Contains("[Audio] sndBing", output.ToString());
        // Raise opens the betting controller, where the slider is set to 300 and confirmed.
        Do("click " + Bar + "Raise Button");
        EngineLoop.Frame();
        Do("slide Room/Table/Action Bar/BettingController_Old/slider 300");
        EngineLoop.Frame();
        Do("click Room/Table/Action Bar/BettingController_Old/ok");
        Until(() => Text(Seats + "Seat1/Playing Layer/Action Panel/Text") == "Raise");
        // At most four passes: the seat checks whenever Check is offered, and the loop stops early
        // once a winner row is in the hand history. Nobody folds, so the hand goes to a showdown.
        for (int street = 0; street < 4 && Text("Room/Table/HandHistory Dialog/grid/item(Clone)/winner") == null; street++)
        {
            Until(() => Active(Bar + "Check Button") || Find("Room/Table/HandHistory Dialog/grid/item(Clone)") != null);
            if (Active(Bar + "Check Button")) Do("click " + Bar + "Check Button");
        }
        Until(() => Find("Room/Table/HandHistory Dialog/grid/item(Clone)") != null);
        // The fifth community card is out, every remaining hand was shown, and the row's hand type
        // is one of the ten names.
        Assert.True(Active("Room/Table/Deck/card5"));
        Assert.Contains("RECV holdem_showhand_with_seat_ack", output.ToString());
        Assert.Contains(Text("Room/Table/HandHistory Dialog/grid/item(Clone)/cards"), new[] { "High Card", "Pair", "Two Pair", "Three Of A Kind", "Straight", "Flush", "Full House", "Four Of A Kind", "Striaght Flush", "Royal Flush" });
        // The server ends the hand three seconds after the win and clears the board, so the cards
        // leave the table.
        Until(() => !Active("Room/Table/Deck/card1"));
    }

    [Fact]
    public void J20_Fold_then_all_in_from_the_betting_dialog_next_hand()
    {
        Sit();
        Until(() => Active(Bar + "Fold Button"));
        Do("click " + Bar + "Fold Button");
        Until(() => Text(Seats + "Seat1/Playing Layer/Action Panel/Text") == "Fold");
        // Bet is offered only when the seat owes nothing, which may not come until a later hand,
        // so this wait gets an explicit limit of 40.
        Until(() => Active(Bar + "Bet Button"), 40);
        Do("click " + Bar + "Bet Button");
        EngineLoop.Frame();
        // All-in puts the whole stack in, leaving 0 both on screen and in server seat 1.
        Do("click Room/Table/Action Bar/BettingController_Old/allIn");
        Until(() => Text(Seats + "Seat1/Playing Layer/Action Panel/Text") == "All-In");
        Assert.Equal("0", Text(Seats + "Seat1/Playing Layer/Chips Text"));
        Assert.Equal(0ul, server.table.seats[1].stack);
    }

    [Fact]
    public void J21_Chat_sends_and_shows_others_in_their_bubble()
    {
        Sit();
        // The first send goes out with an empty input. Exactly one chat ack below shows that it
        // never reached the server, which would echo any text to everyone at the table.
        Do("click Room/Table/Chat Button");
        Do("click Room/Table/Chat Dialog/Send Button");
        Do("click Room/Table/Chat Button");
        Do("type Room/Table/Chat Dialog/Input Field good luck");
        Do("click Room/Table/Chat Dialog/Send Button");
        // The player's own bubble is filled before the server's echo is awaited.
        Assert.Equal("good luck", Text(Seats + "Seat1/Chat Bubble/Message Text"));
        Until(() => output.ToString().Contains("RECV holdem_text_chat_ack"));
        Assert.Equal(1, Logged("RECV holdem_text_chat_ack"));
        using (var peer = new Peer())
        {
            // A second connection sits at seat 3 and chats; the server tags each message with the
            // sender's seat, so the text lands in Seat3's bubble.
            peer.SitAt(3);
            peer.Send(ENetMsgId.holdem_text_chat_req, new text_chat_req_info { tid = 1, text = "hi all" });
            Until(() => Text(Seats + "Seat3/Chat Bubble/Message Text") == "hi all" && Active(Seats + "Seat3/Chat Bubble"));
        }
    }

    [Fact]
    public void J22_Seat_info_like_dislike_add_friend_abuse()
    {
        Sit();
        Do("click " + Seats + "Seat2/Playing Layer/Avatar Image");
        const string info = "Room/Table/SeatInfo Dialog/";
        // Ann's account is new, so both counts start at 0, and each button adds one on the server.
        Until(() => Text(info + "like/Like Text") == "0");
        Assert.Equal("Robot Ann", Text(info + "head/Name Text"));
        Do("click " + info + "like/Like Button");
        Do("click " + info + "dislike/Dislike Button");
        Do("click " + info + "grid/AddFriend Button");
        Do("click " + info + "head/Abuse Button");
        Account ann = server.table.seats[2].account;
        // The server sends no reply for abuse or add friend, so both are checked on the accounts
        // themselves; the friend link is added both ways.
        Until(() => Text(info + "like/Like Text") == "1" && Text(info + "dislike/Dislike Text") == "1" && ann.abuseReports == 1);
        Assert.Contains(ann.uid, Me.friends);
        Do("click " + info + "grid/SendChips Button");
        Assert.True(Active("Room/Table/SendChips Dialog"));

        // Back in the main menu, the online friends list now holds Ann, because the server counts
        // the robots as online players.
        Do("click Room/Table/Menu/Leave Game Button");
        Do("click Room/Quit Dialog/Yes Button");
        Until(() => Find("MainMenu/Online Friends/Friends Text/friends/table/grid/Image(Clone)") != null);
    }

    [Fact]
    public void J23_Send_chips_adds_up_to_the_limit_and_moves_them()
    {
        Sit();
        Do("click " + Seats + "Seat2/Playing Layer/Avatar Image");
        Do("click Room/Table/SeatInfo Dialog/grid/SendChips Button");
        const string dialog = "Room/Table/SendChips Dialog/";
        // An empty Send comes first; the server drops a zero-chip send without an ack, so the
        // single chips ack at the end means only one transfer happened.
        Do("click " + dialog + "Send Button");
        Do("click " + Seats + "Seat2/Playing Layer/Avatar Image");
        Do("click Room/Table/SeatInfo Dialog/grid/SendChips Button");
        // 100 plus 1K gives the 1100 shown in the value box.
        Do("click " + dialog + "100 Chips Button");
        Do("click " + dialog + "1K Chips Button");
        EngineLoop.Frame();
        Assert.Equal("1100", Text(dialog + "Value Box/Value Text"));
        Do("click " + dialog + "Send Button");
        Until(() => Text(Seats + "Seat1/Playing Layer/Chips Text") == "3900");
        // Seat 2's text settles on the server's stack once the flying chips image is gone.
        Until(() => Text(Seats + "Seat2/Playing Layer/Chips Text") == server.table.seats[2].stack.ToString() && !Active("Room/Table/Chips Image(Clone)"));
        Assert.True(server.table.seats[2].stack > 5000);
        Assert.Equal(1, Logged("RECV holdem_chips_send_ack"));
    }

    [Fact]
    public void J24_Gifts_for_a_seat_and_for_the_table()
    {
        Sit();
        Do("click " + Seats + "Seat4/Playing Layer/Gift Button");
        const string store = "Room/Table/GiftStore Dialog/";
        // Both lists hold fifteen items, matching the server's two price tables.
        Until(() => Find(store + "Food Table/grid").transform.childCount == 15 && Find(store + "Drink Table/grid").transform.childCount == 15);
        Assert.Equal("$30", Text(store + "Food Table/grid/item(Clone)#0/price"));
        Do("click " + store + "Buy Button");
        // One 30 food gift to one seat: 5000 - 30 = 4970.
        Until(() => Text(Seats + "Seat1/Playing Layer/Chips Text") == "4970");
        Until(() => Find(Seats + "Seat4/Gift Image(Clone)") != null || Find("Room/Table/Gift Image(Clone)") != null);
        // For the table the price is multiplied by every taken seat, the sender included: 3 seats
        // × 30 = 90, and 4970 - 90 = 4880.
        Do("click " + store + "BuyForTable Button");
        Until(() => Text(Seats + "Seat1/Playing Layer/Chips Text") == "4880");
    }

    [Fact]
    public void J25_Menu_resume_stand_up_settings_history_leave()
    {
        Sit();
        const string menu = "Room/Table/Menu/";
        Do("click Room/Table/Menu Button");
        Do("click " + menu + "Resume Button");
        Until(() => !Active("Room/Table/Menu"));
        Do("click Room/Table/Menu Button");
        // The condition never holds, so this only runs the engine loop up to its limit of 1,
        // giving the menu's slide time to end at y 0.
        EngineLoop.RunUntil(() => false, 1);
        Assert.Equal(0f, Find("Room/Table/Menu").GetComponent<RectTransform>().anchoredPosition.y);
        // Each menu item opens its dialog and then the menu hides, so the menu is reopened before
        // the next item.
        Do("click " + menu + "Settings Button");
        Assert.True(Active("Room/Settings Dialog"));
        Until(() => !Active("Room/Table/Menu"));
        Do("click Room/Table/Menu Button");
        Do("click " + menu + "Hand History Button");
        Assert.True(Active("Room/Table/HandHistory Dialog"));
        Until(() => !Active("Room/Table/Menu"));
        Do("click Room/Table/Menu Button");
        Do("click " + menu + "Stand Up Button");
        // After standing up, seat 1 offers Sit again, and the server's only session has seat 0.
        Until(() => Active(Seats + "Seat1/Idle Layer/Sit Button") && Active(Seats + "Seat3/Idle Layer/Sit Button"));
        Assert.Equal(0, server.sessions.Single().seat);
        Do("click Room/Table/Menu Button");
        Do("click " + menu + "Leave Game Button");
        Do("click Room/Quit Dialog/Yes Button");
        Until(() => Find("MainMenu") != null);
    }

    [Fact]
    public void J16_Heartbeat_in_the_room()
    {
        PlayNow();
        HeartbeatOnce(Get<RoomNetworking>("Room"));
    }

    [Fact]
    public void J27_Disconnect_in_the_room_asks_and_quits()
    {
        PlayNow();
        // Stop closes the server's listeners and every session's stream; the room reports the lost
        // connection with the error dialog, and Yes asks the engine loop to quit.
        server.Stop();
        server = null;
        Until(() => Text("Room/ServerError Dialog/Title Text") == "Unable to connect" && Active("Room/ServerError Dialog"));
        Do("click Room/ServerError Dialog/Yes Button");
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void J28_Another_player_leaving_empties_the_seat()
    {
        PlayNow();
        RoomNetworking networking = Get<RoomNetworking>("Room");
        networking.enabled = false;
        networking.enabled = true;
        using (var peer = new Peer())
        {
            // The peer's seat 3 is drawn with its countdown; once the peer is disposed, seat 3 is
            // expected to show Sit again with the countdown off, as the server stands a seat up
            // when its connection's read loop ends.
            peer.SitAt(3);
            Until(() => Active(Seats + "Seat3/Playing Layer/Name Text"));
            Until(() => Active(Seats + "Seat3/countDownImage"));
        }
        Until(() => Active(Seats + "Seat3/Idle Layer/Sit Button"));
        Assert.False(Find(Seats + "Seat3/countDownImage").activeSelf);
        Do("click " + Seats + "Seat3/Idle Layer/Sit Button");
        Until(() => Active("Room/Table/BuyIn Dialog/Ok Button"));
        Do("click Room/Table/BuyIn Dialog/Ok Button");
        // The player sat at seat 3, yet their own seat is drawn in the Seat1 slot, so the name is
        // looked up there.
        Until(() => Text(Seats + "Seat1/Playing Layer/Name Text") == Me.nickname);
    }
}
