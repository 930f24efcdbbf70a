/*
 * Carries one signed 32-bit id, packed as exactly four big-endian bytes. UnPack reads the same
 * four bytes back.
 */
using System;

namespace NetProto.Proto
{
    //包体名：auto_id

    public class auto_id : NetBase
    {
        public Int32 id;


        public auto_id()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteInt32(id);
        }

        public static auto_id UnPack(ByteArray reader)
        {
            var o = new auto_id
            {
                id = reader.ReadInt32(),
            };
            return o;
        }
    }
}
