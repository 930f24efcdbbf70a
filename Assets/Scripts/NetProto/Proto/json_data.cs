/*
 * Carries a single string as a length-prefixed UTF-8 field. A null data is packed as empty and
 * reads back as "".
 */
using System;

namespace NetProto.Proto
{
    //包体名：json_data

    public class json_data : NetBase
    {
        public String data;


        public json_data()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUTF(data);
        }

        public static json_data UnPack(ByteArray reader)
        {
            var o = new json_data
            {
                data = reader.ReadUTFBytes(),
            };
            return o;
        }
    }
}
