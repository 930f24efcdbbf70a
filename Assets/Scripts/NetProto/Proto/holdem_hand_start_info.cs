/*
 * Serializes the opening state of a hand as ten fixed fields: tid, dealer_seat_id and blind, then
 * a seat byte, bet and balance for the sb seat, the same three for the bb seat, then mainpot. No
 * field has variable length, so Pack and UnPack only need to keep the same order.
 */
using System;

namespace NetProto.Proto
{
    //包体名：holdem_hand_start_info

    public class holdem_hand_start_info : NetBase
    {
        public UInt32 tid;
        public Byte dealer_seat_id;
        public UInt32 blind;
        public Byte sb_seat_id;
        public UInt64 sb_seat_bet;
        public UInt64 sb_seat_balance;
        public Byte bb_seat_id;
        public UInt64 bb_seat_bet;
        public UInt64 bb_seat_balance;
        public UInt64 mainpot;


        public holdem_hand_start_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt8(dealer_seat_id);
            // blind is written as a UInt32 while the bets and balances are UInt64; the reader must
            // use the matching width for each field, or every later field shifts.
            w.WriteUnsignedInt(blind);
            w.WriteUnsignedInt8(sb_seat_id);
            w.WriteUnsignedInt64(sb_seat_bet);
            w.WriteUnsignedInt64(sb_seat_balance);
            w.WriteUnsignedInt8(bb_seat_id);
            w.WriteUnsignedInt64(bb_seat_bet);
            w.WriteUnsignedInt64(bb_seat_balance);
            w.WriteUnsignedInt64(mainpot);
        }

        public static holdem_hand_start_info UnPack(ByteArray reader)
        {
            var o = new holdem_hand_start_info
            {
                tid = reader.ReadUnsignedInt32(),
                dealer_seat_id = reader.ReadUnsignedInt8(),
                blind = reader.ReadUnsignedInt32(),
                sb_seat_id = reader.ReadUnsignedInt8(),
                sb_seat_bet = reader.ReadUnsignedInt64(),
                sb_seat_balance = reader.ReadUnsignedInt64(),
                bb_seat_id = reader.ReadUnsignedInt8(),
                bb_seat_bet = reader.ReadUnsignedInt64(),
                bb_seat_balance = reader.ReadUnsignedInt64(),
                mainpot = reader.ReadUnsignedInt64(),
            };
            return o;
        }
    }
}
