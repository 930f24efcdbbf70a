/*
 * Carries tid, then uid, both UInt32, packed and unpacked in that order; since both fields share
 * one type, swapping the two reads would silently exchange their values.
 */
using System;

namespace NetProto.Proto
{
    //包体名：table_uid_info

    public class table_uid_info : NetBase
    {
        public UInt32 tid;
        public UInt32 uid;


        public table_uid_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt(uid);
        }

        public static table_uid_info UnPack(ByteArray reader)
        {
            var o = new table_uid_info
            {
                tid = reader.ReadUnsignedInt32(),
                uid = reader.ReadUnsignedInt32(),
            };
            return o;
        }
    }
}
