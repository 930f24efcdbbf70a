/*
 * Carries tid and two card bytes, card1 then card2; UnPack reads them back in that order, so
 * changing the order in only one method would swap the two cards.
 */
using System;

namespace NetProto.Proto
{
    //包体名：holdem_preflop_info

    public class holdem_preflop_info : NetBase
    {
        public UInt32 tid;
        public Byte card1;
        public Byte card2;


        public holdem_preflop_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt8(card1);
            w.WriteUnsignedInt8(card2);
        }

        public static holdem_preflop_info UnPack(ByteArray reader)
        {
            // Both cards are single unsigned bytes read right after the UInt32 tid.
            var o = new holdem_preflop_info
            {
                tid = reader.ReadUnsignedInt32(),
                card1 = reader.ReadUnsignedInt8(),
                card2 = reader.ReadUnsignedInt8(),
            };
            return o;
        }
    }
}
