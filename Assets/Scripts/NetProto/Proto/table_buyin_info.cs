/*
 * Carries tid and the three UInt64 amounts min, max and balance, written and read in that order.
 * The shape matches the first four fields of holdem_seat_action_info, which follows them with five
 * flags.
 */
using System;

namespace NetProto.Proto
{
    //包体名：table_buyin_info

    public class table_buyin_info : NetBase
    {
        public UInt32 tid;
        public UInt64 min;
        public UInt64 max;
        public UInt64 balance;


        public table_buyin_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt64(min);
            w.WriteUnsignedInt64(max);
            w.WriteUnsignedInt64(balance);
        }

        public static table_buyin_info UnPack(ByteArray reader)
        {
            var o = new table_buyin_info
            {
                tid = reader.ReadUnsignedInt32(),
                min = reader.ReadUnsignedInt64(),
                max = reader.ReadUnsignedInt64(),
                balance = reader.ReadUnsignedInt64(),
            };
            return o;
        }
    }
}
