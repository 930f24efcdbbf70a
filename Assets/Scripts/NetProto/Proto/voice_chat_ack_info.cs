/*
 * Carries tid, seat_id, channel_id and voice_url, matching the text chat ack field for field
 * except that the trailing string is voice_url. Pack and UnPack keep the order tid, seat_id,
 * channel_id, voice_url.
 */
using System;

namespace NetProto.Proto
{
    //包体名：voice_chat_ack_info

    public class voice_chat_ack_info : NetBase
    {
        public UInt32 tid;
        public Byte seat_id;
        public Byte channel_id;
        public String voice_url;


        public voice_chat_ack_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt8(seat_id);
            w.WriteUnsignedInt8(channel_id);
            w.WriteUTF(voice_url);
        }

        public static voice_chat_ack_info UnPack(ByteArray reader)
        {
            var o = new voice_chat_ack_info
            {
                tid = reader.ReadUnsignedInt32(),
                seat_id = reader.ReadUnsignedInt8(),
                channel_id = reader.ReadUnsignedInt8(),
                voice_url = reader.ReadUTFBytes(),
            };
            return o;
        }
    }
}
