/*
 * Holds the login request fields and packs them in declaration order. There are nine
 * length-prefixed UTF-8 strings and two 4-byte integers: login_method comes right after password,
 * and device_id_type right after device_id. Null strings go out as empty. UnPack reads the same
 * order, so adding or moving a field means changing Pack and UnPack together. With every string
 * empty, the body is 9×2 + 2×4 = 26 bytes.
 */
using System;

namespace NetProto.Proto
{
    //包体名：user_login_info

    public class user_login_info : NetBase
    {
        public String username;
        public String password;
        public Int32 login_method;
        public String user_lang;
        public String app_package_name;
        public String app_version;
        public String os_version;
        public String device_name;
        public String device_id;
        public Int32 device_id_type;
        public String local_ip;


        public user_login_info()
        {
        }

        public override void Pack(ByteArray w)
        {
            w.WriteUTF(username);
            w.WriteUTF(password);
            w.WriteInt32(login_method);
            w.WriteUTF(user_lang);
            w.WriteUTF(app_package_name);
            w.WriteUTF(app_version);
            w.WriteUTF(os_version);
            w.WriteUTF(device_name);
            w.WriteUTF(device_id);
            w.WriteInt32(device_id_type);
            w.WriteUTF(local_ip);
        }

        public static user_login_info UnPack(ByteArray reader)
        {
            var o = new user_login_info
            {
                username = reader.ReadUTFBytes(),
                password = reader.ReadUTFBytes(),
                login_method = reader.ReadInt32(),
                user_lang = reader.ReadUTFBytes(),
                app_package_name = reader.ReadUTFBytes(),
                app_version = reader.ReadUTFBytes(),
                os_version = reader.ReadUTFBytes(),
                device_name = reader.ReadUTFBytes(),
                device_id = reader.ReadUTFBytes(),
                device_id_type = reader.ReadInt32(),
                local_ip = reader.ReadUTFBytes(),
            };
            return o;
        }
    }
}
