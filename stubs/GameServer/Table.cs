// Stand-in for the game server's table (not the real one): one table of five seats, blinds 50 and 100,
// buy-in 1,000 to 10,000, two robots that check when they may and else call. Cards are 1 to 52:
// rank (id - 1) % 13 (2 to ace), suit (id - 1) / 13.
using System;
using System.Collections.Generic;
using System.Linq;
using NetProto.Api;
using NetProto.Proto;

public class Seat
{
    public int id;
    public Account account;
    public Session session;
    public ulong stack, bet, put;
    public bool inHand, folded, allIn, acted;
    public byte[] cards = new byte[0];
    public bool CanAct { get { return inHand && !folded && !allIn; } }
}

public class Table
{
    public const int Size = 5;
    public const ulong SmallBlind = 50, BigBlind = 100, BuyInMin = 1000, BuyInMax = 10000;
    private static readonly uint[] foodPrices = { 30, 30, 30, 30, 50, 50, 50, 50, 100, 100, 100, 100, 200, 200, 200 };
    private static readonly uint[] drinkPrices = { 100, 100, 100, 200, 200, 200, 300, 300, 300, 400, 400, 400, 500, 500, 500 };

    public readonly uint tid;
    public readonly Seat[] seats = new Seat[Size + 1];
    public readonly List<byte> board = new List<byte>();
    public int dealer, active;
    public ulong pot, currentBet;
    private readonly GameServer server;
    private readonly List<Session> people = new List<Session>();
    private readonly System.Random random = new System.Random();
    private List<byte> deck = new List<byte>();
    private List<Seat> dealt = new List<Seat>();
    private int hand;
    private bool running, starting;

    public Table(GameServer server, uint tid)
    {
        this.server = server;
        this.tid = tid;
    }

    public void RegisterRequests(Dictionary<ENetMsgId, Action<Session, ByteArray>> requests)
    {
        requests[ENetMsgId.holdem_init_sync_table_req] = (s, r) => InitSync(s);
        requests[ENetMsgId.holdem_sitdown_req] = (s, r) => SitDown(s, table_seat_id_info.UnPack(r).id);
        requests[ENetMsgId.holdem_buyin_req] = (s, r) => BuyIn(s, table_chips_info.UnPack(r).chips);
        requests[ENetMsgId.holdem_check_req] = (s, r) => Act(s, "check", 0);
        requests[ENetMsgId.holdem_call_req] = (s, r) => Act(s, "call", 0);
        requests[ENetMsgId.holdem_fold_req] = (s, r) => Act(s, "fold", 0);
        requests[ENetMsgId.holdem_bet_req] = (s, r) => Act(s, "bet", table_chips_info.UnPack(r).chips);
        requests[ENetMsgId.holdem_allin_req] = (s, r) => Act(s, "allin", 0);
        requests[ENetMsgId.holdem_text_chat_req] = (s, r) =>
        {
            text_chat_req_info chat = text_chat_req_info.UnPack(r);
            ToAll(ENetMsgId.holdem_text_chat_ack, new text_chat_ack_info { tid = tid, seat_id = (byte)s.seat, channel_id = chat.channel_id, text = chat.text });
        };
        requests[ENetMsgId.gift_food_list_req] = (s, r) => s.Send(ENetMsgId.gift_food_list_succeed_ack, GiftList(0, foodPrices));
        requests[ENetMsgId.gift_drink_list_req] = (s, r) => s.Send(ENetMsgId.gift_drink_list_succeed_ack, GiftList(1, drinkPrices));
        requests[ENetMsgId.holdem_gift_send_req] = (s, r) => SendGift(s, gift_send_req_info.UnPack(r));
        requests[ENetMsgId.holdem_chips_send_req] = (s, r) => SendChips(s, chips_send_req_info.UnPack(r));
        requests[ENetMsgId.profile_get_req] = (s, r) =>
        {
            Account a = AccountOf(table_uid_info.UnPack(r).uid);
            if (a != null) s.Send(ENetMsgId.profile_get_succeed_ack, new table_profile_info { tid = tid, uid = a.uid, name = a.nickname, like = a.likes, dislike = a.dislikes });
        };
        requests[ENetMsgId.profile_like_req] = (s, r) => Rate(s, table_uid_info.UnPack(r), ENetMsgId.profile_like_succeed_ack, a => a.likes++);
        requests[ENetMsgId.profile_dislike_req] = (s, r) => Rate(s, table_uid_info.UnPack(r), ENetMsgId.profile_dislike_succeed_ack, a => a.dislikes++);
        requests[ENetMsgId.profile_add_friend_req] = (s, r) =>
        {
            Account a = AccountOf(table_uid_info.UnPack(r).uid);
            if (a == null || a == s.account) return;
            a.friends.Add(s.account.uid);
            s.account.friends.Add(a.uid);
        };
        requests[ENetMsgId.profile_abuse_req] = (s, r) =>
        {
            Account a = AccountOf(table_uid_info.UnPack(r).uid);
            if (a != null) a.abuseReports++;
        };
        requests[ENetMsgId.stand_up_req] = (s, r) => StandUp(s);
        requests[ENetMsgId.holdem_leave_req] = (s, r) => Leave(s);
    }

    public void SeatRobots()
    {
        foreach (int id in new[] { 2, 4 })
            seats[id] = new Seat { id = id, account = server.NewAccount(id == 2 ? "Robot Ann" : "Robot Bob", 0), stack = 5000 };
    }

    public IEnumerable<Account> RobotAccounts() { return Taken().Where(x => x.session == null).Select(x => x.account); }

    private IEnumerable<Seat> Taken() { return seats.Where(x => x != null); }
    private Account AccountOf(uint uid) { return server.accounts.FirstOrDefault(a => a.uid == uid); }

    private void ToAll(ENetMsgId id, NetBase packet)
    {
        foreach (Session s in people.ToList()) s.Send(id, packet);
    }

    public void Join(Session s)
    {
        if (!people.Contains(s)) people.Add(s);
    }

    private void InitSync(Session s)
    {
        Seat own = s.seat > 0 ? seats[s.seat] : null;
        s.Send(ENetMsgId.holdem_init_sync_table_succeed_ack, new holdem_init_table_info
        {
            tid = tid, blind = (uint)BigBlind, human_seat_id = (byte)(own == null ? 1 : own.id), size = Size,
            pot = pot + (ulong)Taken().Sum(x => (decimal)x.bet), call = currentBet, dealer_id = (byte)dealer, current_seat_id = (byte)active,
            seats = Taken().Select(x => new holdem_seat_info { sid = (byte)x.id, uid = x.account.uid, name = x.account.nickname, chips = x.stack, bet = x.bet }).ToArray(),
            community_cards = board.ToArray(),
            cards = own != null && own.inHand ? own.cards : new byte[0],
        });
        SendVisitorMode(s);
    }

    private void SendVisitorMode(Session s)
    {
        byte[] idle = s.seat == 0 ? Enumerable.Range(1, Size).Where(i => seats[i] == null).Select(i => (byte)i).ToArray() : new byte[0];
        s.Send(ENetMsgId.table_visitor_mode_ack, new table_visitor_mode_info { tid = tid, is_visitor = s.seat == 0, idle_seats = idle });
    }

    private void SitDown(Session s, int id)
    {
        if (s.seat != 0 || id < 1 || id > Size || seats[id] != null) return;
        if (s.account.chips < BuyInMin)
        {
            s.Send(ENetMsgId.table_no_enough_chips_ack, new table_id_info { tid = tid });
            return;
        }
        s.pendingSeat = id;
        s.Send(ENetMsgId.table_buyin_ack, new table_buyin_info { tid = tid, min = BuyInMin, max = BuyInMax, balance = s.account.chips });
    }

    private void BuyIn(Session s, ulong chips)
    {
        int id = s.pendingSeat;
        if (s.seat != 0 || id == 0 || seats[id] != null || s.account.chips < BuyInMin) return;
        chips = Math.Min(Math.Min(Math.Max(chips, BuyInMin), BuyInMax), s.account.chips);
        s.account.chips -= chips;
        s.seat = id;
        s.pendingSeat = 0;
        seats[id] = new Seat { id = id, account = s.account, session = s, stack = chips };
        s.Send(ENetMsgId.holdem_sitdown_succeed_ack, new table_seat_id_info { tid = tid, id = (byte)id });
        foreach (Session other in people.Where(p => p != s).ToList())
            other.Send(ENetMsgId.holdem_table_seat_info_ack, new holdem_table_seat_info { tid = tid, sid = (byte)id, uid = s.account.uid, name = s.account.nickname, chips = chips });
        ScheduleHand();
    }

    private void ScheduleHand()
    {
        if (running || starting || Taken().Count(x => x.stack > 0) < 2 || !Taken().Any(x => x.session != null)) return;
        starting = true;
        server.After(3000, StartHand);
    }

    public void StandUp(Session s)
    {
        Seat x = s.seat > 0 ? seats[s.seat] : null;
        if (x == null) return;
        if (running && x.inHand && !x.folded)
        {
            if (x.id == active) Act(x, "fold", 0);
            else
            {
                x.folded = true;
                ToAll(ENetMsgId.holdem_fold_with_seat_ack, new table_seat_id_info { tid = tid, id = (byte)x.id });
                if (active != 0 && dealt.Count(o => !o.folded) == 1) Advance(seats[active]);
            }
        }
        seats[x.id] = null;
        s.seat = 0;
        s.account.chips += x.stack;
        ToAll(ENetMsgId.holdem_leave_ack, new table_seat_id_info { tid = tid, id = (byte)x.id });
        foreach (Session visitor in people.Where(p => p.seat == 0).ToList()) SendVisitorMode(visitor);
    }

    public void Leave(Session s)
    {
        StandUp(s);
        people.Remove(s);
    }

    private gift_list_info GiftList(byte type, uint[] prices)
    {
        return new gift_list_info { tid = tid, data = prices.Select((p, i) => new gift_item_info { type = type, id = (byte)(i + 1), price = p }).ToArray() };
    }

    private void SendGift(Session s, gift_send_req_info req)
    {
        uint[] prices = req.gift_type == 0 ? foodPrices : drinkPrices;
        Seat from = s.seat > 0 ? seats[s.seat] : null;
        Seat[] to = req.to_seat == 0 ? Taken().ToArray() : seats.Where(x => x != null && x.id == req.to_seat).ToArray();
        if (from == null || req.gift_id < 1 || req.gift_id > prices.Length || to.Length == 0) return;
        ulong cost = prices[req.gift_id - 1] * (ulong)to.Length;
        if (from.stack < cost) return;
        from.stack -= cost;
        foreach (Seat x in to) x.account.inbox++;
        ToAll(ENetMsgId.holdem_gift_send_ack, new gift_send_ack_info { tid = tid, gift_type = req.gift_type, gift_id = req.gift_id, from_seat = (byte)from.id, to_seats = to.Select(x => (byte)x.id).ToArray(), balance = from.stack });
    }

    private void SendChips(Session s, chips_send_req_info req)
    {
        Seat from = s.seat > 0 ? seats[s.seat] : null;
        Seat to = req.to_seat >= 1 && req.to_seat <= Size ? seats[req.to_seat] : null;
        if (from == null || to == null || to == from || req.chips == 0 || from.stack < req.chips) return;
        from.stack -= req.chips;
        to.stack += req.chips;
        to.account.inbox++;
        ToAll(ENetMsgId.holdem_chips_send_ack, new chips_send_ack_info { tid = tid, from_seat = (byte)from.id, to_seat = (byte)to.id, chips = req.chips });
    }

    private void Rate(Session s, table_uid_info req, ENetMsgId ack, Action<Account> count)
    {
        Account a = AccountOf(req.uid);
        if (a == null) return;
        count(a);
        s.Send(ack, new table_uid_info { tid = tid, uid = a.uid });
    }

    // The next seat after id, round the table, that matches.
    private Seat Next(int id, Func<Seat, bool> match)
    {
        for (int i = 1; i <= Size; i++)
        {
            Seat x = seats[(id - 1 + i) % Size + 1];
            if (x != null && match(x)) return x;
        }
        return null;
    }

    private void StartHand()
    {
        starting = false;
        foreach (Seat x in Taken().Where(x => x.session == null && x.stack < BigBlind)) x.stack = 5000;
        if (running || Taken().Count(x => x.stack > 0) < 2 || !Taken().Any(x => x.session != null)) return;
        running = true;
        hand++;
        board.Clear();
        pot = 0;
        deck = Enumerable.Range(1, 52).Select(i => (byte)i).OrderBy(i => random.Next()).ToList();
        dealt = Taken().Where(x => x.stack > 0).ToList();
        foreach (Seat x in Taken())
        {
            x.inHand = x.stack > 0;
            x.folded = x.allIn = x.acted = false;
            x.bet = x.put = 0;
            x.cards = x.inHand ? new[] { Deal(), Deal() } : new byte[0];
        }
        dealer = Next(dealer, x => x.inHand).id;
        Seat sb = Taken().Count(x => x.inHand) == 2 ? seats[dealer] : Next(dealer, x => x.inHand);
        Seat bb = Next(sb.id, x => x.inHand);
        Put(sb, SmallBlind);
        Put(bb, BigBlind);
        currentBet = BigBlind;
        ToAll(ENetMsgId.holdem_hand_start_ack, new holdem_hand_start_info
        {
            tid = tid, dealer_seat_id = (byte)dealer, blind = (uint)BigBlind,
            sb_seat_id = (byte)sb.id, sb_seat_bet = sb.bet, sb_seat_balance = sb.stack,
            bb_seat_id = (byte)bb.id, bb_seat_bet = bb.bet, bb_seat_balance = bb.stack, mainpot = sb.bet + bb.bet,
        });
        foreach (Session s in people.ToList())
            foreach (Seat x in Taken().Where(x => x.inHand))
                if (x.session == s) s.Send(ENetMsgId.holdem_preflop_with_cards_ack, new holdem_preflop_info { tid = tid, card1 = x.cards[0], card2 = x.cards[1] });
                else s.Send(ENetMsgId.holdem_preflop_without_cards_ack, new table_seat_id_info { tid = tid, id = (byte)x.id });
        Advance(bb);
    }

    private byte Deal()
    {
        byte card = deck[0];
        deck.RemoveAt(0);
        return card;
    }

    private void Put(Seat x, ulong chips)
    {
        chips = Math.Min(chips, x.stack);
        x.stack -= chips;
        x.bet += chips;
        x.put += chips;
        x.allIn = x.stack == 0;
    }

    private void TurnTo(Seat x)
    {
        active = x == null ? 0 : x.id;
        if (x == null) return;
        ToAll(ENetMsgId.holdem_active_seat_ack, new table_seat_id_info { tid = tid, id = (byte)x.id });
        ulong toCall = currentBet - x.bet;
        foreach (Seat other in Taken().Where(o => o.session != null && o.inHand && o != x))
            other.session.Send(ENetMsgId.holdem_wait_for_others_ack, new table_id_info { tid = tid });
        if (x.session != null)
            x.session.Send(ENetMsgId.holdem_seat_action_ack, new holdem_seat_action_info
            {
                tid = tid, fold = true, check = toCall == 0, bet = toCall == 0, call = toCall > 0, raise = toCall > 0 && x.stack > toCall,
                min = toCall > 0 ? Math.Min(toCall, x.stack) : Math.Min(BigBlind, x.stack), max = x.stack, balance = x.stack,
            });
        else
        {
            int h = hand;
            server.After(1000, () => { if (hand == h && active == x.id && seats[x.id] == x) Act(x, toCall == 0 ? "check" : "call", 0); });
        }
    }

    private void Act(Session s, string action, ulong chips)
    {
        Seat x = s.seat > 0 ? seats[s.seat] : null;
        if (x != null) Act(x, action, chips);
    }

    // A request from the seat to act; any other is ignored.
    public void Act(Seat x, string action, ulong chips)
    {
        if (!running || x.id != active || !x.CanAct) return;
        ulong toCall = currentBet - x.bet;
        if (action == "check" && toCall > 0) return;
        if (action == "call") chips = toCall;
        if (action == "allin") chips = x.stack;
        if (action == "fold")
        {
            x.folded = true;
            ToAll(ENetMsgId.holdem_fold_with_seat_ack, new table_seat_id_info { tid = tid, id = (byte)x.id });
        }
        else if (action == "check")
            ToAll(ENetMsgId.holdem_check_with_seat_ack, new table_seat_id_info { tid = tid, id = (byte)x.id });
        else
        {
            ulong before = currentBet;
            Put(x, chips);
            ENetMsgId ack = x.allIn ? ENetMsgId.holdem_allin_with_seat_ack
                : x.bet <= before ? ENetMsgId.holdem_call_with_seat_ack
                : before == 0 ? ENetMsgId.holdem_bet_with_seat_ack : ENetMsgId.holdem_raise_with_seat_ack;
            if (x.bet > before)
            {
                currentBet = x.bet;
                foreach (Seat o in Taken()) o.acted = false;
            }
            ToAll(ack, new holdem_seat_chips_bet_info { tid = tid, id = (byte)x.id, bet = x.bet, chips = x.stack });
        }
        x.acted = true;
        Advance(x);
    }

    private void Advance(Seat last)
    {
        List<Seat> left = dealt.Where(o => !o.folded).ToList();
        if (left.Count == 1)
        {
            Collect();
            Award(new Dictionary<Seat, ulong> { { left[0], pot } }, null);
            return;
        }
        Seat next = Next(last.id, o => o.CanAct && (!o.acted || o.bet < currentBet));
        if (next != null && !(Taken().Count(o => o.CanAct) == 1 && next.bet >= currentBet))
        {
            TurnTo(next);
            return;
        }
        Collect();
        if (board.Count == 5)
        {
            Showdown();
            return;
        }
        int street = board.Count == 0 ? 3 : 1;
        for (int i = 0; i < street; i++) board.Add(Deal());
        Seat first = Taken().Count(o => o.CanAct) > 1 ? Next(dealer, o => o.CanAct) : null;
        active = first == null ? 0 : first.id;
        if (board.Count == 3) ToAll(ENetMsgId.holdem_flop_ack, new holdem_flop_info { tid = tid, card1 = board[0], card2 = board[1], card3 = board[2], active_seat_id = (byte)active, mainpot = pot });
        else if (board.Count == 4) ToAll(ENetMsgId.holdem_turn_ack, new holdem_turn_info { tid = tid, card = board[3], active_seat_id = (byte)active, mainpot = pot });
        else ToAll(ENetMsgId.holdem_river_ack, new holdem_river_info { tid = tid, card = board[4], active_seat_id = (byte)active, mainpot = pot });
        if (first != null) TurnTo(first);
        else
        {
            int h = hand;
            server.After(1000, () => { if (hand == h) Advance(last); });
        }
    }

    // The round's bets go to the pot.
    private void Collect()
    {
        foreach (Seat o in dealt)
        {
            pot += o.bet;
            o.bet = 0;
            o.acted = false;
        }
        currentBet = 0;
        active = 0;
    }

    private void Showdown()
    {
        List<Seat> left = dealt.Where(o => !o.folded).ToList();
        var best = new Dictionary<Seat, Hands.Hand>();
        foreach (Seat o in left)
        {
            ToAll(ENetMsgId.holdem_showhand_with_seat_ack, new holdem_seat_cards_info { tid = tid, sid = (byte)o.id, card1 = o.cards[0], card2 = o.cards[1] });
            best[o] = Hands.Best(o.cards.Concat(board).ToArray());
        }
        Award(Hands.Split(dealt.ToDictionary(o => o, o => o.put), best), best);
    }

    private void Award(Dictionary<Seat, ulong> won, Dictionary<Seat, Hands.Hand> hands)
    {
        foreach (var w in won.Where(w => w.Value > 0))
        {
            w.Key.stack += w.Value;
            Hands.Hand h = hands == null ? null : hands[w.Key];
            ToAll(ENetMsgId.holdem_win_with_seat_ack, new holdem_winner_info
            {
                tid = tid, sid = (byte)w.Key.id, chips = w.Value, total = w.Key.stack,
                handtype = (byte)(h == null ? 0 : h.type), cards = h == null ? new byte[0] : h.cards,
            });
        }
        int endedHand = hand;
        server.After(3000, () =>
        {
            if (hand != endedHand) return;
            running = false;
            pot = 0;
            board.Clear();
            foreach (Seat o in Taken()) o.inHand = false;
            ToAll(ENetMsgId.holdem_hand_end_ack, new table_id_info { tid = tid });
            ToAll(ENetMsgId.holdem_wait_for_next_hand_ack, new table_id_info { tid = tid });
            ScheduleHand();
        });
    }
}
