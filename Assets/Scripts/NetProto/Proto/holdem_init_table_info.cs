/*
 * Carries a full table snapshot: nine fixed fields, then three counted arrays, seats,
 * community_cards and cards. Pack writes each array as a UInt16 count followed by its elements and
 * hands each seat to holdem_seat_info.Pack. UnPack reads the fixed fields, then for each array
 * reads the count, allocates that many slots and fills them, calling holdem_seat_info.UnPack once
 * per seat. All three arrays share one reader position, so their order is part of the format.
 */
using System;

namespace NetProto.Proto
{
    //包体名：holdem_init_table_info

    public class holdem_init_table_info : NetBase
    {
        public UInt32 tid;
        public UInt32 blind;
        public Byte tax;
        public Byte human_seat_id;
        public Byte size;
        public UInt64 pot;
        public UInt64 call;
        public Byte dealer_id;
        public Byte current_seat_id;
        /// <summary>
        /// Each seat is packed by its own Pack, so its bytes sit inline between the seat count and
        /// the community card count.
        /// </summary>
        public holdem_seat_info[] seats;

        public Byte[] community_cards;
        public Byte[] cards;

        public holdem_init_table_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt(blind);
            w.WriteUnsignedInt8(tax);
            w.WriteUnsignedInt8(human_seat_id);
            w.WriteUnsignedInt8(size);
            w.WriteUnsignedInt64(pot);
            w.WriteUnsignedInt64(call);
            w.WriteUnsignedInt8(dealer_id);
            w.WriteUnsignedInt8(current_seat_id);
            // seats, community_cards and cards must all be non-null with at most 65535 entries
            // each; an empty array writes only its count.
            w.WriteUnsignedInt16((UInt16)(this.seats.Length));
            for (int i = 0; i < this.seats.Length; i++)
            {
                this.seats[i].Pack(w);
            }

            w.WriteUnsignedInt16((UInt16)(this.community_cards.Length));
            for (int i = 0; i < this.community_cards.Length; i++)
            {
                w.WriteUnsignedInt8(this.community_cards[i]);
            }

            w.WriteUnsignedInt16((UInt16)(this.cards.Length));
            for (int i = 0; i < this.cards.Length; i++)
            {
                w.WriteUnsignedInt8(this.cards[i]);
            }

        }

        public static holdem_init_table_info UnPack(ByteArray reader)
        {
            var o = new holdem_init_table_info();
            o.tid = reader.ReadUnsignedInt32();
            o.blind = reader.ReadUnsignedInt32();
            o.tax = reader.ReadUnsignedInt8();
            o.human_seat_id = reader.ReadUnsignedInt8();
            o.size = reader.ReadUnsignedInt8();
            o.pot = reader.ReadUnsignedInt64();
            o.call = reader.ReadUnsignedInt64();
            o.dealer_id = reader.ReadUnsignedInt8();
            o.current_seat_id = reader.ReadUnsignedInt8();
            UInt16 seats_length = reader.ReadUnsignedInt16();
            o.seats = new holdem_seat_info[seats_length];
            for (int i = 0; i < seats_length; i++)
            {
                // holdem_seat_info.UnPack advances the shared reader past one seat, leaving it at
                // the next seat or at the community card count.
                o.seats[i] = holdem_seat_info.UnPack(reader);
            }

            UInt16 community_cards_length = reader.ReadUnsignedInt16();
            o.community_cards = new Byte[community_cards_length];
            for (int i = 0; i < community_cards_length; i++)
            {
                o.community_cards[i] = reader.ReadUnsignedInt8();
            }

            UInt16 cards_length = reader.ReadUnsignedInt16();
            o.cards = new Byte[cards_length];
            for (int i = 0; i < cards_length; i++)
            {
                o.cards[i] = reader.ReadUnsignedInt8();
            }

            return o;
        }
    }
}
