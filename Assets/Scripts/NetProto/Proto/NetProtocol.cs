/*
 * Defines message bodies that are turned into bytes and back through ByteArray. Each message class
 * keeps its data in public fields. Its Pack method appends those fields to a writer in a fixed
 * order. Its static UnPack method builds a new instance by reading the same fields in the same
 * order. Because no field names or tags are written, Pack and UnPack must list the fields in the
 * same sequence and with the same widths for a round trip to work.
 */
using System.Net.Sockets;

namespace NetProto.Proto
{
    #region Protocols

    /// <summary>
    /// The shown Pack and UnPack methods neither write nor read NetMsgId, so an unpacked message
    /// keeps its default of 0 until something else sets it.
    /// </summary>
    public abstract class NetBase
    {
        public short NetMsgId;
        public abstract void Pack(ByteArray w);
    }

    public class holdem_user_profile : NetBase
    {
        public string nickname;
        public string status;
        public uint uid;
        public uint exp;
        public byte level;
        public ulong chips;
        public uint golds;

        /// <summary>
        /// The two strings come first, then the numbers. Moving or retyping any write shifts every
        /// later read in UnPack, which would then misread every field after it.
        /// </summary>
        public override void Pack(ByteArray w)
        {
            w.WriteUTF(nickname);
            w.WriteUTF(status);
            w.WriteUnsignedInt(uid);
            w.WriteUnsignedInt(exp);
            w.WriteUnsignedInt8(level);
            w.WriteUnsignedInt64(chips);
            w.WriteUnsignedInt(golds);
        }
        /// <summary>
        /// Every call returns a new instance. The reader must sit at the start of this message's
        /// body, because the fields are read back-to-back with no markers.
        /// </summary>
        public static holdem_user_profile UnPack(ByteArray reader)
        {
            holdem_user_profile net = new holdem_user_profile();
                net.nickname = reader.ReadUTFBytes();
            net.status = reader.ReadUTFBytes();
            net.uid = reader.ReadUnsignedInt32();
            net.exp = reader.ReadUnsignedInt32();
            // level is a byte, so it only holds 0 to 255.
            net.level = reader.ReadUnsignedInt8();
            net.chips = reader.ReadUnsignedInt64();
            net.golds = reader.ReadUnsignedInt32();
            return net;
        }
    }

    public class holdem_seat_chips_bet_info : NetBase
    {
        public uint tid;
        public byte id;
        public ulong chips;
        public ulong bet;

        public override void Pack(ByteArray w)
        {
            // The tid and id pair is written first, just as table_seat_id_info writes it, followed
            // by the two 64-bit amounts.
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt8(id);
            w.WriteUnsignedInt64(chips);
            w.WriteUnsignedInt64(bet);
        }
        public static holdem_seat_chips_bet_info UnPack(ByteArray reader)
        {
            holdem_seat_chips_bet_info net = new holdem_seat_chips_bet_info();
                net.tid = reader.ReadUnsignedInt32();
            net.id = reader.ReadUnsignedInt8();
            net.chips = reader.ReadUnsignedInt64();
            net.bet = reader.ReadUnsignedInt64();
            return net;
        }
    }

    public class leaderboards_list_req : NetBase
    {
        public byte type;
        public byte offset;
        public byte limit;

        /// <summary>
        /// All three fields are bytes. A request can therefore start at offset 255 at most and ask
        /// for at most 255 entries.
        /// </summary>
        public override void Pack(ByteArray w)
        {
            w.WriteUnsignedInt8(type);
            w.WriteUnsignedInt8(offset);
            w.WriteUnsignedInt8(limit);
        }
        public static leaderboards_list_req UnPack(ByteArray reader)
        {
            leaderboards_list_req net = new leaderboards_list_req();
                net.type = reader.ReadUnsignedInt8();
            net.offset = reader.ReadUnsignedInt8();
            net.limit = reader.ReadUnsignedInt8();
            return net;
        }
    }

    public class robot_action_info : NetBase
    {
        public byte cmd;

        public override void Pack(ByteArray w)
        {
            // The whole body is the single cmd byte.
            w.WriteUnsignedInt8(cmd);
        }
        public static robot_action_info UnPack(ByteArray reader)
        {
            robot_action_info net = new robot_action_info();
                net.cmd = reader.ReadUnsignedInt8();
            return net;
        }
    }

    public class profile_update_info : NetBase
    {
        public string nickname;
        public string status;

        public override void Pack(ByteArray w)
        {
            // The strings are written in the same order as the two strings that lead
            // holdem_user_profile.
            w.WriteUTF(nickname);
            w.WriteUTF(status);
        }
        public static profile_update_info UnPack(ByteArray reader)
        {
            profile_update_info net = new profile_update_info();
                net.nickname = reader.ReadUTFBytes();
            net.status = reader.ReadUTFBytes();
            return net;
        }
    }

    public class table_seat_id_info : NetBase
    {
        public uint tid;
        public byte id;

        public override void Pack(ByteArray w)
        {
            // The table id is 32 bits wide, while the seat id is a single byte holding 0 to 255.
            w.WriteUnsignedInt(tid);
            w.WriteUnsignedInt8(id);
        }
        public static table_seat_id_info UnPack(ByteArray reader)
        {
            table_seat_id_info net = new table_seat_id_info();
                net.tid = reader.ReadUnsignedInt32();
            net.id = reader.ReadUnsignedInt8();
            return net;
        }
    }

    #endregion
}
