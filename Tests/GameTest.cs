/*
 * Base for the test classes. A static constructor points PlayerPrefs at a temp file for this
 * process and registers the scenes once. Each test's constructor captures Console output and
 * resets the shared static settings. Helpers drive the player through PlayerConsole paths and wait
 * by spinning EngineLoop until a condition holds, while log checks read the captured text.
 * LoginAsGuest, then PlayNow, then Sit build on each other, each waiting for the screen the next
 * one clicks. Tests run one at a time because the console, the settings, NetCore.Instance and the
 * fixed ports are shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using NetProto;
using NetProto.Api;
using NetProto.Proto;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scenes as the Player registers them, driven by its console; the server stand-in where a test starts it.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    protected GameServer server;

    static GameTest()
    {
        // The process id in the name keeps two test runs from sharing one prefs file.
        PlayerPrefs.File = Path.Combine(Path.GetTempPath(), "dalrarix-tests-" + Environment.ProcessId + ".json");
        Program.RegisterScenes();
    }

    protected GameTest()
    {
        // Synchronized serialises writes from threads other than the test thread, and everything
        // logged lands in output for Until, Logged and the asserts.
        Console.SetOut(TextWriter.Synchronized(output));
        Settings.API_URL = "http://127.0.0.1:50020/v1";
        // These flags are static and outlive each test, so the tests that set release, offline,
        // quit or paid state depend on this reset.
        Settings.OFFLINE_MODE = Settings.RELEASE = Settings.DEBUG_MODE = false;
        Settings.LoginMethod = 0;
        Settings.Uuid = Settings.Email = Settings.Password = "";
        Settings.SoundEnabled = Settings.MusicEnabled = true;
        EngineLoop.QuitRequested = false;
        PIETools.Paid = false;
    }

    public virtual void Dispose()
    {
        // NetCore is one instance shared by every test, so its connection is closed here. server
        // is null when a test never started one or stopped it itself.
        NetCore.Instance.Close();
        server?.Stop();
    }

    protected void StartServer()
    {
        server = new GameServer();
        server.Start();
    }

    // The scene built and started.
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineLoop.Frame();
        EngineLoop.Frame();
    }

    protected void Until(Func<bool> condition, double seconds = 20)
    {
        // On timeout the failure carries the last 2000 characters of the log. Math.Max keeps the
        // start at 0 for shorter logs, so a 500-character log is shown whole.
        if (EngineLoop.RunUntil(condition, seconds)) return;
        string log = output.ToString();
        Assert.Fail("timed out; the log ends:\n" + log.Substring(Math.Max(0, log.Length - 2000)));
    }

    /// <summary>
    /// Counts non-overlapping occurrences by splitting: "x;y;x" split on "x" yields three pieces,
    /// so the result is 2.
    /// </summary>
    protected int Logged(string line) { return output.ToString().Split(line).Length - 1; }
    protected static string Do(string command) { return PlayerConsole.Execute(command); }
    protected static GameObject Find(string path) { return PlayerConsole.Find(path); }
    protected static bool Active(string path) { GameObject g = Find(path); return g != null && g.activeInHierarchy; }
    /// <summary>
    /// Null when the object is missing or carries no Text, so a check against "" alone also passes
    /// for a missing object.
    /// </summary>
    protected static string Text(string path) { return Find(path)?.transform.GetComponents<Text>().FirstOrDefault()?.text; }
    /// <summary>
    /// Single throws unless exactly one T sits on the object.
    /// </summary>
    protected static T Get<T>(string path) { return Find(path).transform.GetComponents<T>().Single(); }
    /// <summary>
    /// Reads the server's account list under its gate. Single throws when no account has the uid
    /// the client saved, so this needs a started server and a finished login.
    /// </summary>
    protected Account Me { get { lock (server.gate) return server.accounts.Single(a => a.uid == Settings.Uid); } }

    protected void LoginAsGuest()
    {
        StartServer();
        Load("Loading");
        // The Find check comes first because Text returns null for a missing menu, and null also
        // differs from "".
        Until(() => Find("MainMenu") != null && Text("MainMenu/Profile Panel/Profile Button/Chips Text") != "");
    }

    // Past 30 s one heartbeat goes out, the next only 30 s later, even while the server is slow to ack.
    protected void HeartbeatOnce(MonoBehaviour networking)
    {
        // Sets the private timer past 30 s by reflection, so the next frame sends a heartbeat
        // without waiting.
        networking.GetType().GetField("heartbeatCount", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(networking, 30.5f);
        // Both frames run while the test holds the server's gate, so any server work behind that
        // lock waits. The second frame must not send again while the first ack is still
        // outstanding.
        lock (server.gate)
        {
            EngineLoop.Frame();
            EngineLoop.Frame();
        }
        Until(() => Logged("RECV heart_beat_ack") > 0);
        // Runs the loop one more second with no exit condition, giving a second ack time to show
        // up before the count is checked.
        EngineLoop.RunUntil(() => false, 1);
        Assert.Equal(1, Logged("RECV heart_beat_ack"));
    }

    protected void PlayNow()
    {
        LoginAsGuest();
        Do("click MainMenu/BigButtons Group/PlayNow Button");
        Until(() => Active("Room/Table/Seats_5/Seat1/Idle Layer/Sit Button"));
    }

    // Seated at the first seat with the buy-in asked for; the view turns so that it is Seat1.
    protected void Sit(int chips = 5000)
    {
        PlayNow();
        Do("click Room/Table/Seats_5/Seat1/Idle Layer/Sit Button");
        Until(() => Active("Room/Table/BuyIn Dialog/Ok Button"));
        // The slider takes the buy-in amount as its value.
        Do("slide Room/Table/BuyIn Dialog/Value Slider " + chips);
        Do("click Room/Table/BuyIn Dialog/Ok Button");
        // Waits until Seat1 shows this account's nickname and the chat button is active.
        Until(() => Text("Room/Table/Seats_5/Seat1/Playing Layer/Name Text") == Me.nickname && Active("Room/Table/Chat Button"));
    }
}

// A second player on a plain socket: sends the game's requests and reads what comes back.
public sealed class Peer : IDisposable
{
    /// <summary>
    /// The connection is made while the field initialises, so constructing a Peer throws if nothing
    /// listens on the port.
    /// </summary>
    private readonly TcpClient client = new TcpClient("127.0.0.1", GameServer.TcpPort);

    public Peer()
    {
        // Incoming bytes are read and thrown away on a background task so the server's writes to
        // this socket keep flowing. The task stops once the socket is closed.
        Task.Run(() => client.GetStream().CopyTo(Stream.Null));
        // Logs in with an empty username and asks to play now straight away. J9 waits on the
        // account this creates.
        Send(ENetMsgId.user_login_req, new user_login_info { username = "" });
        Send(ENetMsgId.holdem_playnow_req, new holdem_join_table_req_info());
    }

    public void Send(ENetMsgId id, NetBase packet)
    {
        var w = new ByteArray();
        packet.Pack(w);
        byte[] body = w.ToArray();
        // The frame is two length bytes, high first, counting the two id bytes plus the body. Then
        // come the id, high byte first, and the body. A 10-byte body starts 0, 12, and the length
        // fits bodies up to 65533 bytes.
        client.GetStream().Write(new byte[] { (byte)((body.Length + 2) >> 8), (byte)(body.Length + 2), (byte)((int)id >> 8), (byte)id }.Concat(body).ToArray());
    }

    public void SitAt(byte seat)
    {
        // Table 1 with a 2000-chip buy-in.
        Send(ENetMsgId.holdem_sitdown_req, new table_seat_id_info { tid = 1, id = seat });
        Send(ENetMsgId.holdem_buyin_req, new table_chips_info { tid = 1, chips = 2000 });
    }

    public void Dispose() { client.Close(); }
}
