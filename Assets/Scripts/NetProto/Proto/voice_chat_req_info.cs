/*
 * Carries tid, channel_id and voice_url in that order for both Pack and UnPack. The layout matches
 * the text chat request, with the final WriteUTF and ReadUTFBytes string holding voice_url instead
 * of text.
 */
using System;

namespace NetProto.Proto
{
    //包体名：voice_chat_req_info

    public class voice_chat_req_info : NetBase
    {
        public UInt32 tid;
        public Byte channel_id;
        public String voice_url;


        public voice_chat_req_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt8(channel_id);
            w.WriteUTF(voice_url);
        }

        public static voice_chat_req_info UnPack(ByteArray reader)
        {
            var o = new voice_chat_req_info
            {
                tid = reader.ReadUnsignedInt32(),
                channel_id = reader.ReadUnsignedInt8(),
                voice_url = reader.ReadUTFBytes(),
            };
            return o;
        }
    }
}
