/*
 * Converts an array of UInt32 values to and from a ByteArray as a UInt16 count followed by the
 * values; UnPack rebuilds the array by reading that count and then that many values.
 */
using System;

namespace NetProto.Proto
{
    //包体名：avatar_list_info

    public class avatar_list_info : NetBase
    {
        public UInt32[] list;


        public avatar_list_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            // list must be non-null and hold at most 65535 entries; an empty list packs just the
            // count.
            w.WriteUnsignedInt16((UInt16)(this.list.Length));
            for (int i = 0; i < this.list.Length; i++)
            {
                w.WriteUnsignedInt(this.list[i]);
            }

        }

        public static avatar_list_info UnPack(ByteArray reader)
        {
            var o = new avatar_list_info();
            UInt16 list_length = reader.ReadUnsignedInt16();
            o.list = new UInt32[list_length];
            for (int i = 0; i < list_length; i++)
            {
                o.list[i] = reader.ReadUnsignedInt32();
            }

            return o;
        }
    }
}
