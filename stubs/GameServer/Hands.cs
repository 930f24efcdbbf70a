// Stand-in for the game server's hand judge (not the real one): Texas Hold'em hand types as the game's
// Proto names them (1 high card to 10 royal flush), the best five of seven cards, and the pots.
using System.Collections.Generic;
using System.Linq;

public static class Hands
{
    public class Hand
    {
        public int type;
        public long score;
        public byte[] cards;
    }

    public static int Rank(byte card) { return (card - 1) % 13 + 2; }
    public static int Suit(byte card) { return (card - 1) / 13; }

    public static Hand Best(byte[] cards)
    {
        Hand best = null;
        int n = cards.Length;
        for (int mask = 0; mask < 1 << n; mask++)
        {
            if (System.Numerics.BitOperations.PopCount((uint)mask) != 5) continue;
            Hand h = Five(Enumerable.Range(0, n).Where(i => (mask >> i & 1) != 0).Select(i => cards[i]).ToArray());
            if (best == null || h.score > best.score) best = h;
        }
        return best;
    }

    private static Hand Five(byte[] cards)
    {
        List<IGrouping<int, int>> groups = cards.Select(Rank).GroupBy(r => r).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
        List<int> order = groups.Select(g => g.Key).ToList();
        bool flush = cards.All(c => Suit(c) == Suit(cards[0]));
        bool straight = order.Count == 5 && (order[0] - order[4] == 4 || order.SequenceEqual(new[] { 14, 5, 4, 3, 2 }));
        if (straight) order = new List<int> { order[0] == 14 && order[1] == 5 ? 5 : order[0] };
        int[] counts = groups.Select(g => g.Count()).ToArray();
        int type = straight && flush ? (order[0] == 14 ? 10 : 9)
            : counts[0] == 4 ? 8
            : counts[0] == 3 && counts[1] == 2 ? 7
            : flush ? 6
            : straight ? 5
            : counts[0] == 3 ? 4
            : counts[0] == 2 && counts[1] == 2 ? 3
            : counts[0] == 2 ? 2 : 1;
        long score = type;
        for (int i = 0; i < 5; i++) score = score * 16 + (i < order.Count ? order[i] : 0);
        return new Hand { type = type, score = score, cards = cards };
    }

    // Each level of what the players still in put in is a pot, won by the best hand among those who reached it.
    public static Dictionary<Seat, ulong> Split(Dictionary<Seat, ulong> put, Dictionary<Seat, Hand> best)
    {
        var won = new Dictionary<Seat, ulong>();
        ulong previous = 0, paid = 0;
        List<Seat> winners = null;
        foreach (ulong level in best.Keys.Select(s => put[s]).Distinct().OrderBy(l => l))
        {
            ulong portion = (ulong)put.Values.Sum(c => (decimal)(System.Math.Min(c, level) - System.Math.Min(c, previous)));
            List<Seat> eligible = best.Keys.Where(s => put[s] >= level).ToList();
            long top = eligible.Max(s => best[s].score);
            winners = eligible.Where(s => best[s].score == top).ToList();
            foreach (Seat w in winners)
            {
                ulong share = portion / (ulong)winners.Count + (w == winners[0] ? portion % (ulong)winners.Count : 0);
                won[w] = (won.TryGetValue(w, out ulong had) ? had : 0) + share;
            }
            paid += portion;
            previous = level;
        }
        ulong rest = (ulong)put.Values.Sum(c => (decimal)c) - paid;
        if (rest > 0) won[winners[0]] += rest;
        return won;
    }
}
