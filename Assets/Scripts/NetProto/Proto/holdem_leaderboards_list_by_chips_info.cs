/*
 * Combines a counted array of leaderboard rows with one trailing myinfo record. Pack writes the
 * UInt16 row count, each row through its own Pack, then myinfo. UnPack reads the count, decodes
 * that many rows, and only then decodes myinfo from where the rows end.
 */
using System;

namespace NetProto.Proto
{
    //包体名：holdem_leaderboards_list_by_chips_info

    public class holdem_leaderboards_list_by_chips_info : NetBase
    {
        public holdem_leaderboards_by_chips_item[] list;

        public holdem_leaderboards_by_chips_myinfo myinfo;

    
        public holdem_leaderboards_list_by_chips_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt16((UInt16)(this.list.Length));
            for (int i = 0; i < this.list.Length; i++)
            {
                this.list[i].Pack(w);
            }

            // myinfo must be non-null, as must list and each of its entries.
            this.myinfo.Pack(w);
        }

        public static holdem_leaderboards_list_by_chips_info UnPack(ByteArray reader)
        {
            var o = new holdem_leaderboards_list_by_chips_info();
            UInt16 list_length = reader.ReadUnsignedInt16();
            o.list = new holdem_leaderboards_by_chips_item[list_length];
            for (int i = 0; i < list_length; i++)
            {
                o.list[i] = holdem_leaderboards_by_chips_item.UnPack(reader);
            }

            o.myinfo = holdem_leaderboards_by_chips_myinfo.UnPack(reader);
            return o;
        }
    }
}
