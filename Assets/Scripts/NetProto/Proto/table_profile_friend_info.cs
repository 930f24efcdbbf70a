/*
 * Carries tid and uid as UInt32 values, followed by a single status byte. UnPack reads the three
 * fields in Pack's order, and status, being a Byte, holds only values from 0 to 255.
 */
using System;

namespace NetProto.Proto
{
    //包体名：table_profile_friend_info

    public class table_profile_friend_info : NetBase
    {
        public UInt32 tid;
        public UInt32 uid;
        public Byte status;


        public table_profile_friend_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt(uid);
            w.WriteUnsignedInt8(status);
        }

        public static table_profile_friend_info UnPack(ByteArray reader)
        {
            var o = new table_profile_friend_info
            {
                tid = reader.ReadUnsignedInt32(),
                uid = reader.ReadUnsignedInt32(),
                status = reader.ReadUnsignedInt8(),
            };
            return o;
        }
    }
}
