/*
 * Serializes the betting options for a seat: tid, the three UInt64 amounts min, max and balance,
 * then the five Boolean flags fold, check, bet, call and raise. Pack writes every field and UnPack
 * reads every field in that same sequence.
 */
using System;

namespace NetProto.Proto
{
    //包体名：holdem_seat_action_info

    public class holdem_seat_action_info : NetBase
    {
        public UInt32 tid;
        public UInt64 min;
        public UInt64 max;
        public UInt64 balance;
        public Boolean fold;
        public Boolean check;
        public Boolean bet;
        public Boolean call;
        public Boolean raise;


        public holdem_seat_action_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt64(min);
            w.WriteUnsignedInt64(max);
            w.WriteUnsignedInt64(balance);
            // The five flags go out with one WriteBoolean each in a fixed order; UnPack's
            // ReadBoolean calls must keep that order, or a flag such as call would be read as bet.
            w.WriteBoolean(fold);
            w.WriteBoolean(check);
            w.WriteBoolean(bet);
            w.WriteBoolean(call);
            w.WriteBoolean(raise);
        }

        public static holdem_seat_action_info UnPack(ByteArray reader)
        {
            var o = new holdem_seat_action_info
            {
                tid = reader.ReadUnsignedInt32(),
                min = reader.ReadUnsignedInt64(),
                max = reader.ReadUnsignedInt64(),
                balance = reader.ReadUnsignedInt64(),
                fold = reader.ReadBoolean(),
                check = reader.ReadBoolean(),
                bet = reader.ReadBoolean(),
                call = reader.ReadBoolean(),
                raise = reader.ReadBoolean(),
            };
            return o;
        }
    }
}
