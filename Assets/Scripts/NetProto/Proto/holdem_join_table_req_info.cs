/*
 * Carries the filters of a join-table request: a one-byte table type, a 4-byte blind and two
 * 8-byte buy-in bounds, always 21 bytes in total. The maximum buy-in is written before the
 * minimum. UnPack reads them in that same order, so the two must change together.
 */
using System;

namespace NetProto.Proto
{
    //包体名：holdem_join_table_req_info

    public class holdem_join_table_req_info : NetBase
    {
        public Byte tabletype;
        public UInt32 blind;
        public UInt64 buyin_max;
        public UInt64 buyin_min;


        public holdem_join_table_req_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt8(tabletype);
            w.WriteUnsignedInt(blind);
            w.WriteUnsignedInt64(buyin_max);
            w.WriteUnsignedInt64(buyin_min);
        }

        public static holdem_join_table_req_info UnPack(ByteArray reader)
        {
            var o = new holdem_join_table_req_info
            {
                tabletype = reader.ReadUnsignedInt8(),
                blind = reader.ReadUnsignedInt32(),
                buyin_max = reader.ReadUnsignedInt64(),
                buyin_min = reader.ReadUnsignedInt64(),
            };
            return o;
        }
    }
}
