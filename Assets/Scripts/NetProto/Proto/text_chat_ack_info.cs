/*
 * Carries tid, seat_id, channel_id and a text string. The fixed fields come first, so the string,
 * written with WriteUTF and read with ReadUTFBytes, always sits last. Compared with the request,
 * it adds seat_id before channel_id.
 */
using System;

namespace NetProto.Proto
{
    //包体名：text_chat_ack_info

    public class text_chat_ack_info : NetBase
    {
        public UInt32 tid;
        public Byte seat_id;
        public Byte channel_id;
        public String text;


        public text_chat_ack_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt8(seat_id);
            w.WriteUnsignedInt8(channel_id);
            w.WriteUTF(text);
        }

        public static text_chat_ack_info UnPack(ByteArray reader)
        {
            var o = new text_chat_ack_info
            {
                tid = reader.ReadUnsignedInt32(),
                seat_id = reader.ReadUnsignedInt8(),
                channel_id = reader.ReadUnsignedInt8(),
                text = reader.ReadUTFBytes(),
            };
            return o;
        }
    }
}
