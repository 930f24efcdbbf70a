/*
 * Carries tid, channel_id and text, in that order on both sides. text comes last and goes through
 * WriteUTF and ReadUTFBytes, and the request has no seat_id, which the ack adds.
 */
using System;

namespace NetProto.Proto
{
    //包体名：text_chat_req_info

    public class text_chat_req_info : NetBase
    {
        public UInt32 tid;
        public Byte channel_id;
        public String text;


        public text_chat_req_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt8(channel_id);
            w.WriteUTF(text);
        }

        public static text_chat_req_info UnPack(ByteArray reader)
        {
            var o = new text_chat_req_info
            {
                tid = reader.ReadUnsignedInt32(),
                channel_id = reader.ReadUnsignedInt8(),
                text = reader.ReadUTFBytes(),
            };
            return o;
        }
    }
}
