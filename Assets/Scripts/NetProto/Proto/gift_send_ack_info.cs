/*
 * Serializes a gift delivery as fixed header fields, a variable list of target seats and a
 * trailing UInt64 balance. Pack writes tid, gift_type, gift_id and from_seat, then a UInt16 seat
 * count and one byte per seat, then balance. UnPack follows the same path, so balance can be read
 * only after every seat byte is consumed.
 */
using System;

namespace NetProto.Proto
{
    //包体名：gift_send_ack_info

    public class gift_send_ack_info : NetBase
    {
        public UInt32 tid;
        public Byte gift_type;
        public Byte gift_id;
        public Byte from_seat;
        public Byte[] to_seats;
        public UInt64 balance;


        public gift_send_ack_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt8(gift_type);
            w.WriteUnsignedInt8(gift_id);
            w.WriteUnsignedInt8(from_seat);
            // to_seats must be non-null and hold at most 65535 seats; an empty array still writes
            // its count, which keeps balance aligned.
            w.WriteUnsignedInt16((UInt16)(this.to_seats.Length));
            for (int i = 0; i < this.to_seats.Length; i++)
            {
                w.WriteUnsignedInt8(this.to_seats[i]);
            }


            w.WriteUnsignedInt64(balance);
        }

        public static gift_send_ack_info UnPack(ByteArray reader)
        {
            var o = new gift_send_ack_info();
            o.tid = reader.ReadUnsignedInt32();
            o.gift_type = reader.ReadUnsignedInt8();
            o.gift_id = reader.ReadUnsignedInt8();
            o.from_seat = reader.ReadUnsignedInt8();
            UInt16 to_seats_length = reader.ReadUnsignedInt16();
            o.to_seats = new Byte[to_seats_length];
            for (int i = 0; i < to_seats_length; i++)
            {
                o.to_seats[i] = reader.ReadUnsignedInt8();
            }


            o.balance = reader.ReadUnsignedInt64();
            return o;
        }
    }
}
