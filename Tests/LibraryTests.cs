/*
 * Checks the wire layer without the UI: ByteArray's byte order and counted values, and a
 * pack-then-unpack round trip of every NetBase packet filled by reflection. It also checks number
 * formatting at its unit edges and the hand-type names. NetCoreTests binds a TcpListener to the
 * game port so NetCore connects to the test. The test then writes raw frames to check reassembly,
 * handler results, the timeout hook, sending while disconnected and the disconnect hook.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using NetProto;
using NetProto.Api;
using NetProto.Proto;
using UnityEngine;
using Xunit;

public class LibraryTests : GameTest
{
    [Fact]
    public void J30_ByteArray_is_big_endian_with_counted_strings_and_bytes()
    {
        var w = new ByteArray();
        w.WriteUnsignedInt16(0x0102);
        w.WriteUnsignedInt(0x03040506);
        w.WriteInt32(-2);
        w.WriteUnsignedInt64(7);
        w.WriteBoolean(true);
        w.WriteUTF("é");
        w.WriteBytes(new byte[] { 9 });
        byte[] data = w.ToArray();
        // Traced: 0x0102 gives 1, 2 and the uint gives 3, 4, 5, 6. -2 in two's complement gives FF
        // FF FF FE, and the 64-bit 7 is seven zero bytes then 7. true is 1. The string is a
        // two-byte count 0, 2 before its two UTF-8 bytes, and the byte array is a count 0, 1
        // before its 9.
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 0xFF, 0xFF, 0xFF, 0xFE, 0, 0, 0, 0, 0, 0, 0, 7, 1, 0, 2, 0xC3, 0xA9, 0, 1, 9 }, data);
        var r = new ByteArray(data);
        Assert.Equal(0x0102, r.ReadUnsignedInt16());
        Assert.Equal(0x03040506u, r.ReadUnsignedInt32());
        Assert.Equal(-2, r.ReadInt32());
        Assert.Equal(7ul, r.ReadUnsignedInt64());
        Assert.True(r.ReadBoolean());
        Assert.Equal("é", r.ReadUTFBytes());
        Assert.Equal(new byte[] { 9 }, r.ReadBytes());
        // Every byte has been read, so one more read must throw rather than return zero.
        Assert.Throws<System.IO.EndOfStreamException>(() => r.ReadUnsignedInt8());
    }

    // Every packet of NetProto.Proto, its fields filled, packs and unpacks to the same fields.
    [Fact]
    public void J30_Every_packet_Pack_then_UnPack_gives_back_its_fields()
    {
        var types = typeof(NetBase).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(NetBase)) && !t.IsAbstract).ToList();
        // Guards against a reflection query that finds no packets and lets the loop pass without
        // checking anything.
        Assert.True(types.Count > 50);
        foreach (Type t in types)
        {
            object p = Fill(t, 1);
            var w = new ByteArray();
            ((NetBase)p).Pack(w);
            // UnPack is looked up by name and invoked as a static method. A packet type without
            // one gets null here, and Invoke throws.
            object back = t.GetMethod("UnPack").Invoke(null, new object[] { new ByteArray(w.ToArray()) });
            // Fields are compared through their JSON form, which needs IncludeFields because
            // packets keep their data in fields. The type name labels a failing assert.
            Assert.True(System.Text.Json.JsonSerializer.Serialize(p, t, Options) == System.Text.Json.JsonSerializer.Serialize(back, t, Options), t.Name);
        }
    }

    private static readonly System.Text.Json.JsonSerializerOptions Options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };

    /// <summary>
    /// Builds a value of any packet field type with seeded contents, so neighbouring fields differ.
    /// </summary>
    private static object Fill(Type t, int seed)
    {
        if (t == typeof(string)) return "s" + seed;
        if (t == typeof(bool)) return true;
        // seed % 100 + 1 keeps numbers in 1..100, which fits every primitive including byte and
        // sbyte. Seed 101 gives 2.
        if (t.IsPrimitive) return Convert.ChangeType(seed % 100 + 1, t);
        // Arrays get two elements, seeded seed and seed + 1.
        if (t.IsArray)
        {
            Array a = Array.CreateInstance(t.GetElementType(), 2);
            for (int i = 0; i < 2; i++) a.SetValue(Fill(t.GetElementType(), seed + i), i);
            return a;
        }
        object o = Activator.CreateInstance(t);
        int n = seed;
        // Only fields declared on t itself are filled, and inherited ones keep their defaults.
        // Each field takes the next seed: Fill(t, 1) gives the first field seed 2 and the second
        // seed 3, which become 3 and 4 for ints.
        foreach (FieldInfo f in t.GetFields().Where(f => f.DeclaringType == t)) f.SetValue(o, Fill(f.FieldType, ++n));
        return o;
    }

    [Fact]
    public void J30_GetFormattedNumber_at_its_K_M_B_edges()
    {
        Assert.Equal("999", Utils.GetFormattedNumber(999));
        Assert.Equal("1K", Utils.GetFormattedNumber(1000));
        Assert.Equal("1.5K", Utils.GetFormattedNumber(1500));
        // 999999 shows 999.9K, not 1000K, so the fraction is cut rather than rounded.
        Assert.Equal("999.9K", Utils.GetFormattedNumber(999999));
        Assert.Equal("1M", Utils.GetFormattedNumber(1000000));
        Assert.Equal("1B", Utils.GetFormattedNumber(1000000000));
        Assert.Equal("999.9B", Utils.GetFormattedNumber(999999999999));
        // From 10^12 up the number comes back as plain digits.
        Assert.Equal("1000000000000", Utils.GetFormattedNumber(1000000000000));
    }

    [Fact]
    public void J30_GetHandTypeName_as_the_room_shows_it()
    {
        Assert.Equal("High Card", Solvirex.Dalrarix.Networking.Proto.GetHandTypeName(1));
        Assert.Equal("Full House", Solvirex.Dalrarix.Networking.Proto.GetHandTypeName(7));
        Assert.Equal("Royal Flush", Solvirex.Dalrarix.Networking.Proto.GetHandTypeName(10));
        // 0 falls outside the named types and reads Invalid.
        Assert.Equal("Invalid", Solvirex.Dalrarix.Networking.Proto.GetHandTypeName(0));
    }
}

// NetCore's rules against a plain socket that plays the server.
public class NetCoreTests : GameTest
{
    /// <summary>
    /// xUnit creates a fresh listener for each test instance, on the port NetCore is pointed at, so
    /// the test takes the server's place.
    /// </summary>
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, GameServer.TcpPort);
    private Socket peer;

    private void Connect()
    {
        listener.Start();
        bool connected = false;
        // The hook records the connect outcome. AcceptSocket blocks until NetCore's connection
        // arrives, then the loop runs until the hook has reported.
        NetCore.Instance._afterConnHook = ok => connected = ok;
        NetCore.Instance.Connect("127.0.0.1", GameServer.TcpPort);
        peer = listener.AcceptSocket();
        Until(() => connected);
    }

    private static byte[] Frame(ENetMsgId id, NetBase packet)
    {
        var w = new ByteArray();
        packet.Pack(w);
        byte[] body = w.ToArray();
        // Same framing as Peer.Send.
        return new byte[] { (byte)((body.Length + 2) >> 8), (byte)(body.Length + 2), (byte)((int)id >> 8), (byte)id }.Concat(body).ToArray();
    }

    public override void Dispose()
    {
        // NetCore is closed first, before its far end goes away.
        base.Dispose();
        peer?.Close();
        listener.Stop();
    }

    [Fact]
    public void Frames_split_over_reads_or_joined_in_one_reach_their_actions()
    {
        Connect();
        var got = new System.Collections.Generic.List<string>();
        NetCore.Instance.RegisterAction(ENetMsgId.user_login_succeed_ack, o => got.Add(((user_snapshot)o).uuid));
        byte[] one = Frame(ENetMsgId.user_login_succeed_ack, new user_snapshot { uid = 1, uuid = "a" });
        byte[] two = Frame(ENetMsgId.user_login_succeed_ack, new user_snapshot { uid = 2, uuid = "b" });
        // These three bytes are both length bytes and half the id. The frame and the sleep let
        // NetCore read this piece on its own before the rest arrives.
        peer.Send(one.Take(3).ToArray());
        EngineLoop.Frame();
        System.Threading.Thread.Sleep(50);
        // The rest of the first frame and all of the second arrive in one write. Both must reach
        // the action, in order.
        peer.Send(one.Skip(3).Concat(two).ToArray());
        Until(() => got.Count == 2);
        Assert.Equal(new[] { "a", "b" }, got);

        NetCore.Instance.Send(ENetMsgId.heart_beat_req, new empty_data());
        byte[] sent = new byte[4];
        peer.Receive(sent);
        // empty_data packs to no body, so the length reads 0, 2, counting just the two id bytes.
        Assert.Equal(new byte[] { 0, 2, 0, (byte)ENetMsgId.heart_beat_req }, sent);
    }

    [Fact]
    public void A_handlers_result_reaches_the_action()
    {
        Connect();
        object seen = null;
        // The handler turns the raw body into the seat id, and the action receives that byte
        // instead of a packet object.
        NetCore.Instance.RegisterHandler(ENetMsgId.holdem_active_seat_ack, data => table_seat_id_info.UnPack(new ByteArray(data)).id);
        NetCore.Instance.RegisterAction(ENetMsgId.holdem_active_seat_ack, o => seen = o);
        peer.Send(Frame(ENetMsgId.holdem_active_seat_ack, new table_seat_id_info { tid = 1, id = 4 }));
        Until(() => seen != null);
        Assert.Equal((byte)4, seen);
        // Removes the handler so it does not linger on the shared instance.
        NetCore.Instance.UnregisterHandler(ENetMsgId.holdem_active_seat_ack);
    }

    [Fact]
    public void Nothing_listening_raises_the_timeout_hook_and_send_drops()
    {
        bool timedOut = false;
        Action hook = () => timedOut = true;
        NetCore.Instance._timeoutHook += hook;
        // The listener was never started, so this connect fails and the hook fires. The hook is
        // removed again because NetCore.Instance outlives the test.
        NetCore.Instance.Connect("127.0.0.1", GameServer.TcpPort);
        Until(() => timedOut);
        NetCore.Instance._timeoutHook -= hook;
        // Sending while disconnected logs the drop instead of writing.
        NetCore.Instance.Send(ENetMsgId.heart_beat_req, new empty_data());
        Assert.Contains("not connected, heart_beat_req dropped", output.ToString());
    }

    [Fact]
    public void The_server_closing_raises_DisconnectedHook_and_Close_is_quiet()
    {
        Connect();
        int disconnects = 0;
        NetCore.Instance._disconnectedHook = () => disconnects++;
        // NetCore sees the test closing its end as the server going away.
        peer.Close();
        Until(() => disconnects == 1);
        Connect();
        // A Close from the client side must not raise the hook. The 0.3 s run gives a late call
        // time to show up.
        NetCore.Instance.Close();
        EngineLoop.RunUntil(() => false, 0.3);
        Assert.Equal(1, disconnects);
    }
}
