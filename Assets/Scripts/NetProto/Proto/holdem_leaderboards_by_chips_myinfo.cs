/*
 * Serializes the caller's own leaderboard entry as rank, chips and offset. Unlike the row type,
 * rank is a UInt32 rather than a byte and there is no uid and no string, and UnPack reads the
 * three fields in Pack's order.
 */
using System;

namespace NetProto.Proto
{
    //包体名：holdem_leaderboards_by_chips_myinfo

    public class holdem_leaderboards_by_chips_myinfo : NetBase
    {
        public UInt32 rank;
        public UInt64 chips;
        public Int32 offset;


        public holdem_leaderboards_by_chips_myinfo()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(rank);
            w.WriteUnsignedInt64(chips);
            w.WriteInt32(offset);
        }

        public static holdem_leaderboards_by_chips_myinfo UnPack(ByteArray reader)
        {
            var o = new holdem_leaderboards_by_chips_myinfo
            {
                rank = reader.ReadUnsignedInt32(),
                chips = reader.ReadUnsignedInt64(),
                offset = reader.ReadInt32(),
            };
            return o;
        }
    }
}
