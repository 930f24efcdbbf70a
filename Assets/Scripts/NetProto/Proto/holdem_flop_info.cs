/*
 * Carries tid, three card bytes, active_seat_id and the mainpot total. Pack and UnPack walk the
 * fields in the same order, so the cards arrive as card1, card2, card3 exactly as written.
 */
using System;

namespace NetProto.Proto
{
    //包体名：holdem_flop_info

    public class holdem_flop_info : NetBase
    {
        public UInt32 tid;
        public Byte card1;
        public Byte card2;
        public Byte card3;
        public Byte active_seat_id;
        public UInt64 mainpot;


        public holdem_flop_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt8(card1);
            w.WriteUnsignedInt8(card2);
            w.WriteUnsignedInt8(card3);
            w.WriteUnsignedInt8(active_seat_id);
            w.WriteUnsignedInt64(mainpot);
        }

        public static holdem_flop_info UnPack(ByteArray reader)
        {
            // Each initializer read advances the reader, so the initializer order is the wire
            // order: a UInt32, four bytes, then a UInt64.
            var o = new holdem_flop_info
            {
                tid = reader.ReadUnsignedInt32(),
                card1 = reader.ReadUnsignedInt8(),
                card2 = reader.ReadUnsignedInt8(),
                card3 = reader.ReadUnsignedInt8(),
                active_seat_id = reader.ReadUnsignedInt8(),
                mainpot = reader.ReadUnsignedInt64(),
            };
            return o;
        }
    }
}
