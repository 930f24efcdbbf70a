/*
 * Carries tid as a UInt32 and chips as a UInt64, packed in that order and unpacked in the same
 * order through an object initializer whose reads run top to bottom.
 */
using System;

namespace NetProto.Proto
{
    //包体名：table_chips_info

    public class table_chips_info : NetBase
    {
        public UInt32 tid;
        public UInt64 chips;


        public table_chips_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt64(chips);
        }

        public static table_chips_info UnPack(ByteArray reader)
        {
            var o = new table_chips_info
            {
                tid = reader.ReadUnsignedInt32(),
                chips = reader.ReadUnsignedInt64(),
            };
            return o;
        }
    }
}
