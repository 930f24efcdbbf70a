/*
 * Carries tid, to_seat and chips as UInt32, byte and UInt32. It has the ack message's layout minus
 * from_seat, and UnPack reads the fields back in the same order Pack writes them.
 */
using System;

namespace NetProto.Proto
{
    //包体名：chips_send_req_info

    public class chips_send_req_info : NetBase
    {
        public UInt32 tid;
        public Byte to_seat;
        public UInt32 chips;


        public chips_send_req_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt8(to_seat);
            w.WriteUnsignedInt(chips);
        }

        public static chips_send_req_info UnPack(ByteArray reader)
        {
            var o = new chips_send_req_info
            {
                tid = reader.ReadUnsignedInt32(),
                to_seat = reader.ReadUnsignedInt8(),
                chips = reader.ReadUnsignedInt32(),
            };
            return o;
        }
    }
}
