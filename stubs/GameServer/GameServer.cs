// Stand-in for the game server (not the real one): HTTP on 127.0.0.1:50020 under /v1 and the game's TCP
// protocol on 127.0.0.1:50040, with accounts in memory. It answers each request from what it was sent and
// what it holds, using the game's own ByteArray, packets and ENetMsgId. Table.cs is the dealer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using NetProto.Api;
using NetProto.Proto;

public class Account
{
    public uint uid;
    public string uuid, nickname, status = "", email = "", password = "";
    public ulong chips;
    public uint golds, exp, likes, dislikes, inbox, abuseReports;
    public DateTime lastLottery = DateTime.MinValue;
    public readonly HashSet<uint> friends = new HashSet<uint>();
    public readonly Dictionary<uint, int> ranksSeen = new Dictionary<uint, int>();
}

public class Session
{
    public Account account;
    public int seat, pendingSeat;
    internal Stream stream;

    public void Send(ENetMsgId id, NetBase packet)
    {
        var w = new ByteArray();
        packet.Pack(w);
        byte[] body = w.ToArray();
        int length = 2 + body.Length;
        byte[] frame = new byte[] { (byte)(length >> 8), (byte)length, (byte)((int)id >> 8), (byte)id }.Concat(body).ToArray();
        try { stream.Write(frame, 0, frame.Length); } catch (Exception) { }
    }
}

public class GameServer
{
    public const int HttpPort = 50020, TcpPort = 50040;
    public static readonly string[] StoreSkus = { "chips_10k", "chips_50k", "chips_200k" };
    private static readonly ulong[] storeChips = { 10000, 50000, 200000 };

    public readonly object gate = new object();
    public readonly List<Account> accounts = new List<Account>();
    public readonly List<Session> sessions = new List<Session>();
    private readonly Dictionary<uint, byte[]> avatars = new Dictionary<uint, byte[]>();
    private readonly Dictionary<string, KeyValuePair<uint, string>> openOrders = new Dictionary<string, KeyValuePair<uint, string>>();
    private readonly Dictionary<ENetMsgId, Action<Session, ByteArray>> requests = new Dictionary<ENetMsgId, Action<Session, ByteArray>>();
    private readonly System.Random random = new System.Random();
    private readonly HttpListener http = new HttpListener();
    private TcpListener tcp;
    private uint nextUid = 10001;
    public readonly Table table;

    public static void Main(string[] args)
    {
        new GameServer().Start();
        Console.WriteLine("game server stand-in: http://127.0.0.1:{0}/v1, tcp 127.0.0.1:{1}", HttpPort, TcpPort);
        Thread.Sleep(Timeout.Infinite);
    }

    public GameServer()
    {
        table = new Table(this, 1);
        requests[ENetMsgId.get_seed_req] = (s, r) => s.Send(ENetMsgId.get_seed_ack, new empty_data());
        requests[ENetMsgId.heart_beat_req] = (s, r) => s.Send(ENetMsgId.heart_beat_ack, new empty_data());
        requests[ENetMsgId.user_login_req] = (s, r) => Login(s, user_login_info.UnPack(r));
        requests[ENetMsgId.holdem_user_profile_req] = (s, r) => UserProfile(s, (uint)auto_id.UnPack(r).id);
        requests[ENetMsgId.daily_lottery_req] = (s, r) => DailyLottery(s);
        requests[ENetMsgId.holdem_online_friends_req] = (s, r) =>
            s.Send(ENetMsgId.holdem_online_friends_ack, new uids_list_info { list = Online().Where(a => s.account.friends.Contains(a.uid)).Select(a => a.uid).ToArray() });
        requests[ENetMsgId.holdem_online_featured_players_req] = (s, r) =>
            s.Send(ENetMsgId.holdem_online_featured_players_ack, new uids_list_info { list = Online().Where(a => a != s.account).Select(a => a.uid).ToArray() });
        requests[ENetMsgId.holdem_inbox_unread_count_req] = (s, r) => s.Send(ENetMsgId.holdem_inbox_unread_count_ack, new auto_id { id = (int)s.account.inbox });
        requests[ENetMsgId.holdem_leaderboards_list_req] = (s, r) => Leaderboards(s, leaderboards_list_req.UnPack(r));
        requests[ENetMsgId.holdem_playnow_req] = (s, r) =>
        {
            table.Join(s);
            s.Send(ENetMsgId.holdem_join_table_success_ack, new table_id_info { tid = table.tid });
        };
        requests[ENetMsgId.profile_free_avatar_list_req] = (s, r) => s.Send(ENetMsgId.profile_free_avatar_list_ack, new avatar_list_info { list = new uint[] { 1, 2, 3, 4, 5, 6, 7, 8 } });
        requests[ENetMsgId.profile_premium_avatar_list_req] = (s, r) => s.Send(ENetMsgId.profile_premium_avatar_list_ack, new avatar_list_info { list = new uint[] { 101, 102, 103, 104 } });
        requests[ENetMsgId.profile_update_req] = (s, r) =>
        {
            profile_update_info p = profile_update_info.UnPack(r);
            s.account.nickname = p.nickname;
            s.account.status = p.status;
            s.Send(ENetMsgId.profile_update_succeed_ack, new empty_data());
        };
        requests[ENetMsgId.holdem_signup_with_email_req] = (s, r) => SignUp(s, holdem_signup_with_email_info.UnPack(r));
        requests[ENetMsgId.store_list_req] = (s, r) => s.Send(ENetMsgId.store_list_succeed_ack, new iap_store_list_info
        {
            notice = "Chips for every table",
            skus = StoreSkus.Select((sku, i) => new iap_store_item { sku = sku, short_name = storeChips[i] / 1000 + "K", full_name = storeChips[i] + " chips", desc = storeChips[i] + " chips", price = "", img = "" }).ToArray(),
        });
        requests[ENetMsgId.store_checkout_req] = (s, r) => Checkout(s, iap_store_checkout_req_info.UnPack(r));
        requests[ENetMsgId.store_confirm_req] = (s, r) => Confirm(s, json_data.UnPack(r));
        table.RegisterRequests(requests);
    }

    public void Start()
    {
        lock (gate) table.SeatRobots();
        http.Prefixes.Add("http://127.0.0.1:" + HttpPort + "/");
        http.Start();
        Task.Run(ServeHttp);
        tcp = new TcpListener(IPAddress.Loopback, TcpPort);
        tcp.Start();
        Task.Run(ServeTcp);
    }

    public void Stop()
    {
        http.Close();
        tcp.Stop();
        lock (gate) foreach (Session s in sessions.ToList()) s.stream.Close();
    }

    // Runs the action under the server's lock after a delay.
    internal void After(int milliseconds, Action action)
    {
        Task.Delay(milliseconds).ContinueWith(t => { lock (gate) action(); });
    }

    private IEnumerable<Account> Online()
    {
        return sessions.Where(s => s.account != null).Select(s => s.account).Concat(table.RobotAccounts()).Distinct();
    }

    public Account NewAccount(string nickname, ulong chips)
    {
        var a = new Account { uid = nextUid++, uuid = Guid.NewGuid().ToString(), chips = chips };
        a.nickname = nickname ?? "Guest " + (a.uid - 10000);
        accounts.Add(a);
        return a;
    }

    private void Login(Session s, user_login_info info)
    {
        Account a = info.login_method == 1
            ? accounts.FirstOrDefault(x => x.email != "" && x.email == info.username && x.password == info.password)
            : accounts.FirstOrDefault(x => info.username != "" && x.uuid == info.username) ?? NewAccount(null, 20000);
        if (a == null)
        {
            s.Send(ENetMsgId.user_login_failed_ack, new error_info { code = 1, msg = "email not exist or password mismatch" });
            return;
        }
        s.account = a;
        s.Send(ENetMsgId.user_login_succeed_ack, new user_snapshot { uid = a.uid, uuid = a.uuid });
        if (info.login_method == 1) s.Send(ENetMsgId.mgr_replace_profile_ack, new replace_profile_info { uuid = a.uuid });
    }

    private void UserProfile(Session s, uint uid)
    {
        Account a = accounts.FirstOrDefault(x => x.uid == uid) ?? s.account;
        s.Send(ENetMsgId.holdem_user_profile_ack, new holdem_user_profile { nickname = a.nickname, status = a.status, uid = a.uid, exp = a.exp, level = (byte)(1 + a.exp / 1000), chips = a.chips, golds = a.golds });
    }

    private void DailyLottery(Session s)
    {
        TimeSpan since = DateTime.UtcNow - s.account.lastLottery;
        uint won = 0;
        if (since >= TimeSpan.FromHours(24))
        {
            won = (uint)random.Next(10, 101) * 100;
            s.account.chips += won;
            s.account.lastLottery = DateTime.UtcNow;
            since = TimeSpan.Zero;
        }
        s.Send(ENetMsgId.daily_lottery_ack, new daily_lottery_info { chips = won, next_hours = (byte)Math.Ceiling(24 - since.TotalHours) });
    }

    private void Leaderboards(Session s, leaderboards_list_req req)
    {
        List<Account> ranked = accounts.OrderByDescending(a => a.chips).ToList();
        Func<Account, int> offset = a =>
        {
            int rank = ranked.IndexOf(a) + 1, seen;
            int change = s.account.ranksSeen.TryGetValue(a.uid, out seen) ? seen - rank : 0;
            s.account.ranksSeen[a.uid] = rank;
            return change;
        };
        int limit = req.limit == 0 ? 10 : req.limit;
        var info = new holdem_leaderboards_list_by_chips_info
        {
            list = ranked.Take(limit).Select((a, i) => new holdem_leaderboards_by_chips_item { rank = (byte)(i + 1), uid = a.uid, name = a.nickname, status = a.status, chips = a.chips, offset = offset(a) }).ToArray(),
        };
        info.myinfo = new holdem_leaderboards_by_chips_myinfo { rank = (uint)ranked.IndexOf(s.account) + 1, chips = s.account.chips };
        info.myinfo.offset = info.list.FirstOrDefault(x => x.uid == s.account.uid)?.offset ?? offset(s.account);
        s.Send(ENetMsgId.holdem_leaderboards_list_ack, info);
    }

    private void SignUp(Session s, holdem_signup_with_email_info info)
    {
        Account a = accounts.FirstOrDefault(x => x.uuid == info.uuid);
        if (a == null || accounts.Any(x => x.email == info.email))
        {
            s.Send(ENetMsgId.holdem_signup_with_email_failed_ack, new error_info { code = 2, msg = "email already taken" });
            return;
        }
        a.email = info.email;
        a.password = info.password;
        s.Send(ENetMsgId.holdem_signup_with_email_succeed_ack, new holdem_signup_with_email_succeed_info { uid = a.uid, uuid = a.uuid });
    }

    private void Checkout(Session s, iap_store_checkout_req_info info)
    {
        if (!StoreSkus.Contains(info.sku))
        {
            s.Send(ENetMsgId.store_checkout_failed_ack, new error_info { code = 3, msg = "unknown sku " + info.sku });
            return;
        }
        string uuid = Guid.NewGuid().ToString();
        openOrders[uuid] = new KeyValuePair<uint, string>(s.account.uid, info.sku);
        s.Send(ENetMsgId.store_checkout_succeed_ack, new iap_store_checkout_ack_info { uuid = uuid });
    }

    private void Confirm(Session s, json_data info)
    {
        string uuid = "", sku = "", token = "";
        try
        {
            JsonElement purchase = JsonDocument.Parse(info.data).RootElement;
            uuid = purchase.GetProperty("developerPayload").GetString();
            sku = purchase.GetProperty("productId").GetString();
            token = purchase.GetProperty("purchaseToken").GetString();
        }
        catch (Exception) { }
        KeyValuePair<uint, string> order;
        if (!openOrders.TryGetValue(uuid, out order) || order.Key != s.account.uid || order.Value != sku)
        {
            s.Send(ENetMsgId.store_confirm_failed_ack, new error_info { code = 4, msg = "no open order " + uuid });
            return;
        }
        openOrders.Remove(uuid);
        s.account.chips += storeChips[Array.IndexOf(StoreSkus, sku)];
        s.Send(ENetMsgId.store_confirm_succeed_ack, new iap_store_confirm_ack_info { receipt = token });
    }

    private async Task ServeTcp()
    {
        while (true)
        {
            TcpClient client;
            try { client = await tcp.AcceptTcpClientAsync(); } catch (Exception) { return; }
            var s = new Session { stream = client.GetStream() };
            lock (gate) sessions.Add(s);
            _ = Task.Run(() => Receive(s));
        }
    }

    private void Receive(Session s)
    {
        byte[] head = new byte[2];
        try
        {
            while (true)
            {
                s.stream.ReadExactly(head, 0, 2);
                byte[] data = new byte[(head[0] << 8) | head[1]];
                s.stream.ReadExactly(data, 0, data.Length);
                var id = (ENetMsgId)((data[0] << 8) | data[1]);
                Action<Session, ByteArray> handle;
                lock (gate)
                    if (requests.TryGetValue(id, out handle) && (s.account != null || id <= ENetMsgId.get_seed_ack))
                        handle(s, new ByteArray(data.Skip(2).ToArray()));
            }
        }
        catch (Exception e) when (e is IOException || e is EndOfStreamException || e is ObjectDisposedException) { }
        catch (Exception e) { Console.WriteLine("[GameServer] " + e); }
        lock (gate)
        {
            table.Leave(s);
            sessions.Remove(s);
        }
        s.stream.Close();
    }

    private async Task ServeHttp()
    {
        while (true)
        {
            HttpListenerContext c;
            try { c = await http.GetContextAsync(); } catch (Exception) { return; }
            try { ServeHttp(c); } catch (Exception e) { Console.WriteLine("[GameServer] " + e); c.Response.StatusCode = 500; }
            c.Response.Close();
        }
    }

    private void ServeHttp(HttpListenerContext c)
    {
        string[] path = c.Request.Url.AbsolutePath.Trim('/').Split('/');
        byte[] body;
        c.Response.ContentType = "application/json";
        if (path.Length == 3 && path[0] == "v1" && path[1] == "agent" && path[2] == "ips")
            body = Encoding.UTF8.GetBytes("{\"result\":0,\"result_text\":\"ok\",\"server\":[\"127.0.0.1\"]}");
        else if (path.Length == 6 && path[0] == "v1" && path[1] == "profiles" && path[3] == "avatar" && uint.TryParse(path[2], out uint uid))
        {
            if (c.Request.HttpMethod == "POST")
            {
                byte[] image = MultipartField(c.Request, "image");
                lock (gate) avatars[uid] = image;
                body = Encoding.UTF8.GetBytes(image == null ? "{\"result\":1}" : "{\"result\":0}");
            }
            else
            {
                lock (gate) avatars.TryGetValue(uid, out body);
                body = body ?? new UnityEngine.Texture2D(64, 64).EncodeToPNG();
                c.Response.ContentType = "image/png";
            }
        }
        else
        {
            c.Response.StatusCode = 404;
            body = new byte[0];
        }
        c.Response.OutputStream.Write(body, 0, body.Length);
    }

    // The bytes of one field of a multipart/form-data body.
    private static byte[] MultipartField(HttpListenerRequest request, string name)
    {
        string boundary = "--" + request.ContentType.Split("boundary=")[1].Trim('"');
        var ms = new MemoryStream();
        request.InputStream.CopyTo(ms);
        byte[] all = ms.ToArray();
        string latin = Encoding.Latin1.GetString(all);
        foreach (string part in latin.Split(boundary))
        {
            int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (split < 0 || !(part.Substring(0, split).Contains("name=\"" + name + "\"") || part.Substring(0, split).Contains("name=" + name + ";"))) continue;
            string content = part.Substring(split + 4);
            if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
            return Encoding.Latin1.GetBytes(content);
        }
        return null;
    }
}
