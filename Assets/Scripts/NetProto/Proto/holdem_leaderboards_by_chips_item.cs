/*
 * Serializes one leaderboard row: a rank byte, uid, the name and status strings, chips and a
 * signed Int32 offset. Both strings go out through WriteUTF and come back through ReadUTFBytes,
 * and chips and offset line up only if those two calls agree.
 */
using System;

namespace NetProto.Proto
{
    //包体名：holdem_leaderboards_by_chips_item

    public class holdem_leaderboards_by_chips_item : NetBase
    {
        public Byte rank;
        public UInt32 uid;
        public String name;
        public String status;
        public UInt64 chips;
        /// <summary>
        /// offset is the only signed field, so it pairs WriteInt32 with ReadInt32 instead of the
        /// unsigned calls used for the other fields.
        /// </summary>
        public Int32 offset;


        public holdem_leaderboards_by_chips_item()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt8(rank);
            w.WriteUnsignedInt(uid);
            w.WriteUTF(name);
            w.WriteUTF(status);
            w.WriteUnsignedInt64(chips);
            w.WriteInt32(offset);

        }

        public static holdem_leaderboards_by_chips_item UnPack(ByteArray reader)
        {
            var o = new holdem_leaderboards_by_chips_item
            {
                rank = reader.ReadUnsignedInt8(),
                uid = reader.ReadUnsignedInt32(),
                name = reader.ReadUTFBytes(),
                status = reader.ReadUTFBytes(),
                chips = reader.ReadUnsignedInt64(),
                offset = reader.ReadInt32(),
            };
            return o;
        }
    }
}
