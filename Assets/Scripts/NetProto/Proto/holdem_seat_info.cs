/*
 * Describes one table seat. The fields are a seat byte, a 4-byte uid, a length-prefixed UTF-8
 * name, 8-byte chips and bet, and a final action byte. The fixed fields take 22 bytes plus 2 for
 * the name length, so a seat named "Ann" packs to 27 bytes. UnPack reads fields in Pack's order.
 */
using System;

namespace NetProto.Proto
{
    //包体名：holdem_seat_info

    public class holdem_seat_info : NetBase
    {
        public Byte sid;
        public UInt32 uid;
        public String name;
        public UInt64 chips;
        public UInt64 bet;
        public Byte action;


        public holdem_seat_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt8(sid);
            w.WriteUnsignedInt(uid);
            w.WriteUTF(name);
            w.WriteUnsignedInt64(chips);
            w.WriteUnsignedInt64(bet);
            w.WriteUnsignedInt8(action);
        }

        public static holdem_seat_info UnPack(ByteArray reader)
        {
            var o = new holdem_seat_info
            {
                sid = reader.ReadUnsignedInt8(),
                uid = reader.ReadUnsignedInt32(),
                name = reader.ReadUTFBytes(),
                chips = reader.ReadUnsignedInt64(),
                bet = reader.ReadUnsignedInt64(),
                action = reader.ReadUnsignedInt8(),
            };
            return o;
        }
    }
}
