/*
 * Carries three strings, sku, price and currency_code, written with WriteUTF and read with
 * ReadUTFBytes in the same order. price travels as text rather than as a number, so any parsing of
 * it happens outside this type.
 */
using System;

namespace NetProto.Proto
{
    //包体名：iap_store_checkout_req_info

    public class iap_store_checkout_req_info : NetBase
    {
        public String sku;
        public String price;
        public String currency_code;


        public iap_store_checkout_req_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUTF(sku);
            w.WriteUTF(price);
            w.WriteUTF(currency_code);
        }

        public static iap_store_checkout_req_info UnPack(ByteArray reader)
        {
            var o = new iap_store_checkout_req_info
            {
                sku = reader.ReadUTFBytes(),
                price = reader.ReadUTFBytes(),
                currency_code = reader.ReadUTFBytes(),
            };
            return o;
        }
    }
}
