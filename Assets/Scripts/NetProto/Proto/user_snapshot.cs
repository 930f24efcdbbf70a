/*
 * Carries a numeric uid as four bytes, followed by a uuid as a length-prefixed UTF-8 string.
 * NetCore uses it to decode the login success ack.
 */
using System;

namespace NetProto.Proto
{
    //包体名：user_snapshot

    public class user_snapshot : NetBase
    {
        public UInt32 uid;
        public String uuid;


        public user_snapshot()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(uid);
            w.WriteUTF(uuid);
        }

        public static user_snapshot UnPack(ByteArray reader)
        {
            var o = new user_snapshot
            {
                uid = reader.ReadUnsignedInt32(),
                uuid = reader.ReadUTFBytes(),
            };
            return o;
        }
    }
}
