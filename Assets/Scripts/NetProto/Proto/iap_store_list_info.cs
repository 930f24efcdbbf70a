/*
 * Defines a store listing: iap_store_list_info holds a notice string and a counted array of
 * iap_store_item entries, each made of six strings. Pack writes the notice, a UInt16 item count,
 * then each item through iap_store_item.Pack; UnPack reads the same sequence and calls
 * iap_store_item.UnPack once per counted item.
 */
using System;

namespace NetProto.Proto
{
    /// <summary>
    /// Six strings, sku, short_name, full_name, desc, price and img, in a fixed order that Pack and
    /// UnPack share.
    /// </summary>
    public class iap_store_item : NetBase
    {
        public string sku;
        public string short_name;
        public string full_name;
        public string desc;
        public string price;
        public string img;
        public iap_store_item()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUTF(sku);
            w.WriteUTF(short_name);
            w.WriteUTF(full_name);
            w.WriteUTF(desc);
            w.WriteUTF(price);
            w.WriteUTF(img);
        }

        public static iap_store_item UnPack(ByteArray reader)
        {
            var o = new iap_store_item
            {
                sku = reader.ReadUTFBytes(),
                short_name = reader.ReadUTFBytes(),
                full_name = reader.ReadUTFBytes(),
                desc = reader.ReadUTFBytes(),
                price = reader.ReadUTFBytes(),
                img = reader.ReadUTFBytes(),
            };
            return o;
        }
    }
    public class iap_store_list_info : NetBase
    {
        public string notice;
        public iap_store_item[] skus;
        public iap_store_list_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUTF(notice);
            // skus must be non-null with at most 65535 items, each of them non-null; notice comes
            // before the count, so it is read first.
            w.WriteUnsignedInt16((UInt16)(this.skus.Length));
            for (int i = 0; i < this.skus.Length; i++)
            {
                this.skus[i].Pack(w);
            }
        }

        public static iap_store_list_info UnPack(ByteArray reader)
        {
            var o = new iap_store_list_info();
            o.notice = reader.ReadUTFBytes();
            UInt16 skus_length = reader.ReadUnsignedInt16();
            o.skus = new iap_store_item[skus_length];
            for (int i = 0; i < skus_length; i++)
            {
                o.skus[i] = iap_store_item.UnPack(reader);
            }
            return o;
        }
    }
}
