/*
 * Carries only tid, written with WriteUnsignedInt and read with ReadUnsignedInt32; the two calls
 * must use the same width for the value to round-trip.
 */
using System;

namespace NetProto.Proto
{
    //包体名：table_id_info

    public class table_id_info : NetBase
    {
        public UInt32 tid;


        public table_id_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
        }

        public static table_id_info UnPack(ByteArray reader)
        {
            var o = new table_id_info
            {
                tid = reader.ReadUnsignedInt32(),
            };
            return o;
        }
    }
}
