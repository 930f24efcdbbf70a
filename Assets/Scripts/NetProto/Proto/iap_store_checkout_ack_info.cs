/*
 * Carries a single uuid string, written with WriteUTF and read back with ReadUTFBytes, so the
 * encoding of those two ByteArray calls defines the whole message.
 */
using System;

namespace NetProto.Proto
{
    //包体名：iap_store_checkout_ack_info

    public class iap_store_checkout_ack_info : NetBase
    {
        public String uuid;


        public iap_store_checkout_ack_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUTF(uuid);
        }

        public static iap_store_checkout_ack_info UnPack(ByteArray reader)
        {
            var o = new iap_store_checkout_ack_info
            {
                uuid = reader.ReadUTFBytes(),
            };
            return o;
        }
    }
}
