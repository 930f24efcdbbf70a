/*
 * Carries an error code and a message. Pack writes four bytes of code, then the message as a
 * length-prefixed UTF-8 string, and UnPack reads them in that order.
 */
using System;

namespace NetProto.Proto
{
    //包体名：error_info

    public class error_info : NetBase
    {
        public Int32 code;
        public String msg;


        public error_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteInt32(code);
            w.WriteUTF(msg);
        }

        public static error_info UnPack(ByteArray reader)
        {
            var o = new error_info
            {
                code = reader.ReadInt32(),
                msg = reader.ReadUTFBytes(),
            };
            return o;
        }
    }
}
