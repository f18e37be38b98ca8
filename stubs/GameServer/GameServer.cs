// Stand-in for the game's server: login and game TCP ports plus a UDP port on 127.0.0.1, speaking the client's own protocol.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using ZalviTix;

/// <summary>
/// The server core: listeners, framing (22-byte head, RC4 on game connections), the handler registry
/// (msgid -> decode + handler) and the accounts (kept in AccountsFile when one is set). Handlers run one at a time under Sync.
/// Each area registers its handlers in its own file (Register* partial methods); the battle part adds
/// RegisterBattle/StartBattle/OnLeave.
/// </summary>
public partial class GameServer
{
    /// <summary>Billing: payments answer unpaid unless a test sets this.</summary>
    public static bool BillingPaid;

    /// <summary>The accounts' file (JSON of the records): read at Start, written as records change; null keeps them in memory only.</summary>
    public string AccountsFile;
    static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate };
    string saved;

    public readonly object Sync = new object();
    public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
    public readonly Dictionary<int, Account> ById = new Dictionary<int, Account>();
    public int LoginPort { get; private set; }
    public int GamePort { get; private set; }
    public int UdpPort { get; private set; }
    public UdpClient Udp { get; private set; }
    readonly Dictionary<uint, Action<Connection, byte[]>> handlers = new Dictionary<uint, Action<Connection, byte[]>>();
    readonly List<Socket> sockets = new List<Socket>();
    TcpListener login, game;
    readonly Random random = new Random();
    int nextUserId = 10001;
    volatile bool stopped;

    public class Connection
    {
        public Socket Sock;
        public RC4 Rc4;
        public Account Account;
    }

    public GameServer(int loginPort, int gamePort, int udpPort)
    {
        LoginPort = loginPort; GamePort = gamePort; UdpPort = udpPort;
        RegisterLogin(); RegisterShops(); RegisterSocial(); RegisterProgress(); RegisterBattle();
    }

    partial void RegisterBattle();
    partial void StartBattle();
    /// <summary>Called (under Sync) when an account's game connection closes.</summary>
    partial void OnLeave(Account a);

    /// <summary>Registers the handler of one c2s message: the body is decoded into T with the client's codec.</summary>
    public void On<T>(PACKID id, Action<Account, T> handler)
    {
        handlers[(uint)id] = (c, body) => handler(c.Account, GenericParser.GenericsDecode<T>(body));
    }

    public void Start()
    {
        Tables.Load();
        if (AccountsFile != null && File.Exists(AccountsFile))
            foreach (Account a in JsonSerializer.Deserialize<List<Account>>(saved = File.ReadAllText(AccountsFile), Json))
            {
                Accounts[a.Name] = a; ById[a.UserId] = a;
                nextUserId = Math.Max(nextUserId, a.UserId + 1);
            }
        login = new TcpListener(IPAddress.Loopback, LoginPort); login.Start();
        game = new TcpListener(IPAddress.Loopback, GamePort); game.Start();
        Udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, UdpPort));
        LoginPort = ((IPEndPoint)login.LocalEndpoint).Port;
        GamePort = ((IPEndPoint)game.LocalEndpoint).Port;
        UdpPort = ((IPEndPoint)Udp.Client.LocalEndPoint).Port;
        new Thread(() => Accept(login, false)) { IsBackground = true }.Start();
        new Thread(() => Accept(game, true)) { IsBackground = true }.Start();
        StartBattle();
    }

    public void Stop()
    {
        stopped = true;
        login?.Stop(); game?.Stop(); Udp?.Close();
        lock (sockets) foreach (Socket s in sockets) s.Close();
    }

    void Accept(TcpListener listener, bool isGame)
    {
        while (!stopped)
        {
            Socket s;
            try { s = listener.AcceptSocket(); } catch (Exception) { return; }
            lock (sockets) sockets.Add(s);
            new Thread(() => Serve(new Connection { Sock = s }, isGame)) { IsBackground = true }.Start();
        }
    }

    void Serve(Connection c, bool isGame)
    {
        try
        {
            byte[] head;
            while ((head = ReadFull(c.Sock, 22)) != null)
            {
                BuffParser p = new BuffParser(head);
                p.PopUint16(); p.PopUint16();
                int len = p.PopUint16() - 16;
                p.PopUint16();
                ushort kind = p.PopUint16();
                uint msgid = p.PopUint32();
                p.PopUint32();
                uint playerId = p.PopUint32();
                byte[] body = len > 0 ? ReadFull(c.Sock, len) : new byte[0];
                if (body == null) break;
                lock (Sync)
                {
                    Expire();
                    if (!isGame)
                    {
                        if (kind == 1007 && msgid == (uint)PACKID.C2S_LOGIN) { Login(c, GenericParser.GenericsDecode<c2s_login>(body)); Save(); }
                        continue;
                    }
                    if (c.Rc4 == null)
                    {
                        if (!ById.TryGetValue((int)playerId, out Account a)) break;
                        c.Rc4 = new RC4();
                        c.Rc4.initkey(System.Text.Encoding.UTF8.GetBytes(a.SessionKey.ToString()));
                    }
                    c.Rc4.decryption(body, body.Length);
                    if (c.Account == null)
                    {
                        if (msgid == (uint)PACKID.C2S_REAL_LOGIN && !RealLogin(c, GenericParser.GenericsDecode<c2s_real_login>(body))) break;
                        continue;
                    }
                    if (handlers.TryGetValue(msgid, out var h)) h(c, body);
                    else Console.WriteLine("GameServer: no handler for message " + msgid);
                    Save();
                }
            }
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
        catch (Exception e) { Console.WriteLine("GameServer: " + e); }
        lock (Sync)
        {
            if (c.Account != null && c.Account.Conn == c)
            {
                c.Account.Conn = null;
                c.Account.LastOnline = Now();
                OnLeave(c.Account);
                Save();
            }
        }
        lock (sockets) sockets.Remove(c.Sock);
        c.Sock.Close();
    }

    /// <summary>Writes the records to AccountsFile when they differ from what it holds (under Sync): to a file beside it, then
    /// moved over it, so a stop during the write leaves the last whole record.</summary>
    public void Save()
    {
        if (AccountsFile == null) return;
        string json = JsonSerializer.Serialize(Accounts.Values.ToList(), Json);
        if (json == saved) return;
        File.WriteAllText(AccountsFile + ".tmp", json);
        File.Move(AccountsFile + ".tmp", AccountsFile, true);
        saved = json;
    }

    static byte[] ReadFull(Socket s, int n)
    {
        byte[] buf = new byte[n];
        for (int got = 0; got < n;)
        {
            int r = s.Receive(buf, got, n - got, SocketFlags.None);
            if (r <= 0) return null;
            got += r;
        }
        return buf;
    }

    /// <summary>Sends one message (kind 1002) to the account if it is online; err non-zero makes the client show that message code.</summary>
    public void Send(Account a, PACKID id, object msg, uint err = 0)
    {
        if (a?.Conn != null) Write(a.Conn, 1002, id, msg, err);
    }

    static void Write(Connection c, ushort kind, PACKID id, object msg, uint err)
    {
        byte[] body = msg == null ? new byte[0] : GenericBuilder.GenericsEncode(msg);
        if (c.Rc4 != null) c.Rc4.encryption(body, body.Length);
        ushort dataLen = (ushort)(16 + body.Length);
        BuffBuilder bb = new BuffBuilder(22 + body.Length);
        bb.PushUint16((ushort)((dataLen ^ 0xBBCC) & 0x88AA));
        bb.PushUint16(0xAA55);
        bb.PushUint16(dataLen);
        bb.PushUint16((ushort)body.Length);
        bb.PushUint16(kind);
        bb.PushUint32((uint)id);
        bb.PushUint32(0);
        bb.PushUint32(err);
        bb.PushBytes(body);
        try { c.Sock.Send(bb.GetBuff()); } catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
    }

    /// <summary>A refusal: the client shows message code err (SessionMgr.recv) and drops the body.</summary>
    public void Refuse(Account a, PACKID id, uint err) { Send(a, id, null, err); }

    public static int Now() { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

    public static uint Len(string s) { return (uint)System.Text.Encoding.UTF8.GetByteCount(s ?? ""); }
}
