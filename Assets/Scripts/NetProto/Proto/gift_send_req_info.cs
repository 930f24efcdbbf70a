/*
 * Serializes a single-target gift request: tid, then gift_type, gift_id and to_seat as single
 * bytes. Unlike the ack, it names one to_seat instead of a seat list and carries no balance;
 * UnPack reads the fields in the order Pack writes them.
 */
using System;

namespace NetProto.Proto
{
    //包体名：gift_send_req_info

    public class gift_send_req_info : NetBase
    {
        public UInt32 tid;
        public Byte gift_type;
        public Byte gift_id;
        public Byte to_seat;


        public gift_send_req_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt8(gift_type);
            w.WriteUnsignedInt8(gift_id);
            w.WriteUnsignedInt8(to_seat);
        }

        public static gift_send_req_info UnPack(ByteArray reader)
        {
            var o = new gift_send_req_info
            {
                tid = reader.ReadUnsignedInt32(),
                gift_type = reader.ReadUnsignedInt8(),
                gift_id = reader.ReadUnsignedInt8(),
                to_seat = reader.ReadUnsignedInt8(),
            };
            return o;
        }
    }
}
