/*
 * Serializes one winner record: tid, sid, chips, total, handtype, then the cards bytes. The fixed
 * fields use matching unsigned write and read calls in the same order, and cards, the last field,
 * goes through WriteBytes and ReadBytes.
 */
using System;

namespace NetProto.Proto
{
    //包体名：holdem_winner_info

    public class holdem_winner_info : NetBase
    {
        public UInt32 tid;
        public Byte sid;
        public UInt64 chips;
        public UInt64 total;
        public Byte handtype;
        public Byte[] cards;


        public holdem_winner_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt8(sid);
            w.WriteUnsignedInt64(chips);
            w.WriteUnsignedInt64(total);
            w.WriteUnsignedInt8(handtype);
            // No count for cards is written in this method; how its length is carried depends on
            // the WriteBytes and ReadBytes pair.
            w.WriteBytes(cards);

        }

        public static holdem_winner_info UnPack(ByteArray reader)
        {
            var o = new holdem_winner_info
            {
                tid = reader.ReadUnsignedInt32(),
                sid = reader.ReadUnsignedInt8(),
                chips = reader.ReadUnsignedInt64(),
                total = reader.ReadUnsignedInt64(),
                handtype = reader.ReadUnsignedInt8(),
                cards = reader.ReadBytes(),
            };
            return o;
        }
    }
}
