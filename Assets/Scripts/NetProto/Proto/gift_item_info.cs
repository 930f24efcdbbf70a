/*
 * Encodes type and id as one byte each, followed by a UInt32 price; UnPack decodes the same three
 * fields in the same order, so any new field must go at the same position in both methods.
 */
using System;

namespace NetProto.Proto
{
    //包体名：gift_item_info

    public class gift_item_info : NetBase
    {
        public Byte type;
        public Byte id;
        public UInt32 price;


        public gift_item_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt8(type);
            w.WriteUnsignedInt8(id);
            w.WriteUnsignedInt(price);
        }

        public static gift_item_info UnPack(ByteArray reader)
        {
            var o = new gift_item_info
            {
                type = reader.ReadUnsignedInt8(),
                id = reader.ReadUnsignedInt8(),
                price = reader.ReadUnsignedInt32(),
            };
            return o;
        }
    }
}
