/*
 * Carries tid, one card byte, active_seat_id and mainpot as UInt32, byte, byte and UInt64; UnPack
 * reads them in Pack's order. The layout matches holdem_river_info, but the two are defined
 * separately, so a change to one format does not reach the other.
 */
using System;

namespace NetProto.Proto
{
    //包体名：holdem_turn_info

    public class holdem_turn_info : NetBase
    {
        public UInt32 tid;
        public Byte card;
        public Byte active_seat_id;
        public UInt64 mainpot;


        public holdem_turn_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt8(card);
            w.WriteUnsignedInt8(active_seat_id);
            w.WriteUnsignedInt64(mainpot);
        }

        public static holdem_turn_info UnPack(ByteArray reader)
        {
            var o = new holdem_turn_info
            {
                tid = reader.ReadUnsignedInt32(),
                card = reader.ReadUnsignedInt8(),
                active_seat_id = reader.ReadUnsignedInt8(),
                mainpot = reader.ReadUnsignedInt64(),
            };
            return o;
        }
    }
}
