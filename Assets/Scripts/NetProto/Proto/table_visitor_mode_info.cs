/*
 * Serializes tid, an is_visitor flag and a counted array of idle_seats. Pack writes the fixed
 * fields, a UInt16 count, then one byte per seat; UnPack reads the count, allocates that many
 * slots and fills them.
 */
using System;

namespace NetProto.Proto
{
    public class table_visitor_mode_info : NetBase
    {
        public UInt32 tid;
        public Boolean is_visitor;
        public Byte[] idle_seats;
        public table_visitor_mode_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteBoolean(is_visitor);
            w.WriteUnsignedInt16((UInt16)(this.idle_seats.Length));
            for (int i = 0; i < this.idle_seats.Length; i++)
            {
                // These seats use WriteByte and ReadByte rather than the unsigned 8-bit calls the
                // other messages use; Pack and UnPack use the same pair. idle_seats must be
                // non-null with at most 65535 entries.
                w.WriteByte(this.idle_seats[i]);
            }
        }

        public static table_visitor_mode_info UnPack(ByteArray reader)
        {
            var o = new table_visitor_mode_info();
            o.tid = reader.ReadUnsignedInt32();
            o.is_visitor = reader.ReadBoolean();
            UInt16 idle_seats_length = reader.ReadUnsignedInt16();
            o.idle_seats = new Byte[idle_seats_length];
            for (int i = 0; i < idle_seats_length; i++)
            {
                o.idle_seats[i] = reader.ReadByte();
            }
            return o;
        }
    }
}
