using System.Linq;
using NetProto.Api;
using NetProto.Proto;
using Xunit;

// The table's rules that the Room jobs rest on.
public class RulesTests : GameTest
{
    private static byte Card(string c)
    {
        int rank = "23456789TJQKA".IndexOf(c[0]);
        int suit = "cdhs".IndexOf(c[1]);
        return (byte)(suit * 13 + rank + 1);
    }

    private static Hands.Hand Best(string cards) { return Hands.Best(cards.Split(' ').Select(Card).ToArray()); }

    [Fact]
    public void Hand_types_and_best_five_cards()
    {
        Assert.Equal(10, Best("Ah Kh Qh Jh Th 2c 3d").type);
        Assert.Equal(9, Best("9s 8s 7s 6s 5s Ac Ad").type);
        Assert.Equal(8, Best("7c 7d 7h 7s Kd 2c 3d").type);
        Assert.Equal(7, Best("7c 7d 7h Ks Kd 2c 3d").type);
        Assert.Equal(6, Best("2h 9h 4h Jh Kh Ac Ad").type);
        Assert.Equal(5, Best("Ac 2d 3h 4s 5c Kd Kh").type);
        Assert.Equal(4, Best("Qc Qd Qh 4s 5c 9d 2h").type);
        Assert.Equal(3, Best("Qc Qd 4h 4s 5c 9d 2h").type);
        Assert.Equal(2, Best("Qc Qd 7h 4s 5c 9d 2h").type);
        Assert.Equal(1, Best("Ac Jd 7h 4s 5c 9d 2h").type);
        Assert.Equal(new[] { "Ah", "Kh", "Qh", "Jh", "Th" }.Select(Card).OrderBy(c => c), Best("Ah Kh Qh Jh Th 2c 3d").cards.OrderBy(c => c));
        Assert.True(Best("6c 2d 3h 4s 5c Kd Kh").score > Best("Ac 2d 3h 4s 5c Kd Kh").score);
        Assert.True(Best("Qc Qd 7h 4s Ac 9d 2h").score > Best("Qc Qd 7h 4s Kc 9d 2h").score);
    }

    [Fact]
    public void Betting_goes_round_and_a_request_out_of_turn_is_ignored()
    {
        Sit();
        Table t = server.table;
        Until(() => Active("Room/Table/Action Bar/Main Panel/Call Button"));
        lock (server.gate)
        {
            Assert.Equal(1, t.dealer);
            Assert.Equal(1, t.active);
            Assert.Equal(4900ul, t.seats[4].stack);
            t.Act(t.seats[2], "call", 0);
            Assert.Equal(4950ul, t.seats[2].stack);
        }
        Do("click Room/Table/Action Bar/Main Panel/Call Button");
        Until(() => { lock (server.gate) return t.board.Count == 3; });
        lock (server.gate)
        {
            Assert.Equal(300ul, t.pot);
            Assert.True(t.seats.Where(s => s != null).All(s => s.bet == 0));
        }
        Until(() => Text("Room/Table/Seats_5/Seat4/Playing Layer/Action Panel/Text") == "Check");
        Assert.Equal("Call", Text("Room/Table/Seats_5/Seat2/Playing Layer/Action Panel/Text"));
    }
}
