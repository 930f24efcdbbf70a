/*
 * Carries one receipt string; Pack writes only that string through WriteUTF and UnPack reads it
 * through ReadUTFBytes, so the string is the message's entire payload.
 */
using System;

namespace NetProto.Proto
{
    //包体名：iap_store_confirm_ack_info

    public class iap_store_confirm_ack_info : NetBase
    {
        public String receipt;


        public iap_store_confirm_ack_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUTF(receipt);
        }

        public static iap_store_confirm_ack_info UnPack(ByteArray reader)
        {
            var o = new iap_store_confirm_ack_info
            {
                receipt = reader.ReadUTFBytes(),
            };
            return o;
        }
    }
}
