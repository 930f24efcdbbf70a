/*
 * Defines receipt messages: a summary item with id and four strings, a detail item with the same
 * fields plus a trailing purchaseToken, and a list type holding a counted array of summary items.
 * The list's Pack writes a UInt16 count and then packs each item. Its UnPack reads the count,
 * allocates that many items and decodes each with iap_store_receipt_item.UnPack. The list's layout
 * uses only the summary item; the detail item has its own Pack and UnPack.
 */
using System;

namespace NetProto.Proto
{
    //包体名：iap_store_receipt_item

    public class iap_store_receipt_item : NetBase
    {
        public UInt32 id;
        public String sku;
        public String name;
        public String price;
        public String purchaseTime;


        public iap_store_receipt_item()
        {
        }

        /// <summary>
        /// id leads as a UInt32, then sku, name, price and purchaseTime as strings; purchaseTime
        /// stays text and is not parsed here.
        /// </summary>
        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(id);
            w.WriteUTF(sku);
            w.WriteUTF(name);
            w.WriteUTF(price);
            w.WriteUTF(purchaseTime);
        }

        public static iap_store_receipt_item UnPack(ByteArray reader)
        {
            var o = new iap_store_receipt_item
            {
                id = reader.ReadUnsignedInt32(),
                sku = reader.ReadUTFBytes(),
                name = reader.ReadUTFBytes(),
                price = reader.ReadUTFBytes(),
                purchaseTime = reader.ReadUTFBytes(),
            };
            return o;
        }
    }

    //包体名：iap_store_receipt_item_detail

    public class iap_store_receipt_item_detail : NetBase
    {
        public UInt32 id;
        public String sku;
        public String name;
        public String price;
        public String purchaseTime;
        /// <summary>
        /// purchaseToken is the one field the detail item adds to the summary item, and it comes
        /// last, so the first five fields keep the summary item's order.
        /// </summary>
        public String purchaseToken;


        public iap_store_receipt_item_detail()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(id);
            w.WriteUTF(sku);
            w.WriteUTF(name);
            w.WriteUTF(price);
            w.WriteUTF(purchaseTime);
            w.WriteUTF(purchaseToken);
        }

        public static iap_store_receipt_item_detail UnPack(ByteArray reader)
        {
            var o = new iap_store_receipt_item_detail
            {
                id = reader.ReadUnsignedInt32(),
                sku = reader.ReadUTFBytes(),
                name = reader.ReadUTFBytes(),
                price = reader.ReadUTFBytes(),
                purchaseTime = reader.ReadUTFBytes(),
                purchaseToken = reader.ReadUTFBytes(),
            };
            return o;
        }
    }

    //包体名：iap_store_receipt_list_info

    public class iap_store_receipt_list_info : NetBase
    {
        public iap_store_receipt_item[] list;


        public iap_store_receipt_list_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            // list must be non-null with at most 65535 entries; an empty list writes only the
            // count, and UnPack then returns an empty array.
            w.WriteUnsignedInt16((UInt16)(this.list.Length));
            for (int i = 0; i < this.list.Length; i++)
            {
                this.list[i].Pack(w);
            }
        }

        public static iap_store_receipt_list_info UnPack(ByteArray reader)
        {
            var o = new iap_store_receipt_list_info();
            UInt16 list_length = reader.ReadUnsignedInt16();
            o.list = new iap_store_receipt_item[list_length];
            for (int i = 0; i < list_length; i++)
            {
                o.list[i] = iap_store_receipt_item.UnPack(reader);
            }

            return o;
        }
    }
}
