/*
 * Tests the client's wire layer: the codec's round trip and byte layout, then NetWork's 22-byte
 * head with an RC4-encrypted body, then MyNetWork's login flow from the login server to the game
 * server. A TcpListener on port 0 acts as the server. Receive reads the exact bytes the client
 * wrote, and Frame builds server packets in the same head layout. The two MyNetWork tests share
 * its static session, so each closes it at the end.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using ZalviTix;

// MyNetWork is one static session: tests that drive it share this collection so they never run at once
[Collection("MyNetWork")]
public class NetworkTests
{
    [Fact]
    public void CodecRoundTripsStringsArraysAndNestedClasses()
    {
        s2c_roominfo room = new s2c_roominfo() { roomid = 7, mode = 2, hostuserid = 1001, mapid = 3, count = 2 };
        // Each string field is sent after a length field that the test sets alongside the string.
        room.infos = new[]
        {
            new RoomInfo() { userid = 1001, len = 6, name = "车神", headid = 4, duan = 12, teamslot = 0 },
            new RoomInfo() { userid = 1002, len = 3, name = "bob", headid = 5, duan = 3, teamslot = 1 },
        };
        s2c_roominfo back = GenericParser.GenericsDecode<s2c_roominfo>(GenericBuilder.GenericsEncode(room));
        // Comparing arrays checks the four scalar header fields in one assert; count is covered by
        // the infos length below.
        Assert.Equal(new[] { 7, 2, 1001, 3 }, new[] { back.roomid, back.mode, back.hostuserid, back.mapid });
        Assert.Equal(2, back.infos.Length);
        Assert.Equal("车神", back.infos[0].name);
        Assert.Equal("bob", back.infos[1].name);
        Assert.Equal(1, back.infos[1].teamslot);

        s2c_enterbattle enter = new s2c_enterbattle() { iplen = 9, ip = "127.0.0.1", port = 18001, roomid = 5, icount = 1 };
        enter.lst = new[] { new battledata() { playerid = 9, usernamelength = 2, username = "ab", pos_x = 1.5f, SkillCDTime = 0.25f, cnt = 3, skills = new[] { 101, 102, 103 } } };
        s2c_enterbattle e = GenericParser.GenericsDecode<s2c_enterbattle>(GenericBuilder.GenericsEncode(enter));
        Assert.Equal("127.0.0.1", e.ip);
        Assert.Equal(18001, e.port);
        Assert.Equal(1.5f, e.lst[0].pos_x);
        Assert.Equal(0.25f, e.lst[0].SkillCDTime);
        Assert.Equal(new[] { 101, 102, 103 }, e.lst[0].skills);

        // The -1 checks that signed ints in an array survive the round trip, and the byte-typed
        // field decodes back as a byte.
        s2c_delcollisiondestruction del = new s2c_delcollisiondestruction() { type = 2, length = 2, id = new[] { -1, 8 } };
        s2c_delcollisiondestruction d = GenericParser.GenericsDecode<s2c_delcollisiondestruction>(GenericBuilder.GenericsEncode(del));
        Assert.Equal((byte)2, d.type);
        Assert.Equal(new[] { -1, 8 }, d.id);
    }

    [Fact]
    public void CodecWritesLittleEndianAndSizesByTheUintBefore()
    {
        byte[] bytes = GenericBuilder.GenericsEncode(new c2s_rename() { namelen = 3, name = "abc" });
        // The uint namelen is written as four little-endian bytes, 3,0,0,0. The characters follow
        // with no terminator, so seven bytes in all.
        Assert.Equal(new byte[] { 3, 0, 0, 0, (byte)'a', (byte)'b', (byte)'c' }, bytes);

        // a fixed length (c2s_choose_car's 32) pads the name with zeros; decoding drops them
        byte[] choose = GenericBuilder.GenericsEncode(new c2s_choose_car() { roleid = 1, carid = 2, name = "zed" });
        // The total is 44: 12 bytes of four-byte fields plus the 32 the name is fixed to, whatever
        // the name's length.
        Assert.Equal(4 + 4 + 4 + 32, choose.Length);
        Assert.Equal("zed", GenericParser.GenericsDecode<c2s_choose_car>(choose).name);

        // ushorts take two bytes; a short array is filled up to its count with defaults
        s2c_ranklistdata rank = new s2c_ranklistdata() { ranktype = 1, myreward = 0x0102, length = 2, datas = new[] { new rankdata() { uid = 5 } } };
        byte[] rb = GenericBuilder.GenericsEncode(rank);
        // myreward starts at offset 8. Little-endian order puts its low byte, 0x02, before its
        // high byte, 0x01.
        Assert.Equal(new byte[] { 2, 1 }, new[] { rb[8], rb[9] });
        s2c_ranklistdata r = GenericParser.GenericsDecode<s2c_ranklistdata>(rb);
        Assert.Equal(5, r.datas[0].uid);
        // length 2 with one element given decodes to two elements; the second keeps default
        // values.
        Assert.Equal(0, r.datas[1].uid);
        Assert.Equal(string.Empty, r.datas[1].username);
    }

    [Fact]
    public void PacketGoesThroughFramingAndRc4BothWays()
    {
        // Port 0 lets the OS pick a free port, which is read back from LocalEndpoint.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        NetWork net = new NetWork("127.0.0.1", port);
        List<object[]> got = new List<object[]>();
        // The callback's arguments are proto, message id, error, body length and body. The asserts
        // at the end compare them in that order.
        net.RegRecvCallback((kind, id, err, len, body) => got.Add(new object[] { kind, id, err, len, body }));
        net.Connect();
        // AcceptSocket blocks until the client's Connect reaches the listener.
        using (Socket server = listener.AcceptSocket())
        {
            Assert.True(net.IsConnect());
            // Key is the RC4 key for bodies, as the manual decryption below shows by using the
            // same string. PlayerId goes into the last head field.
            net.Key = "20170619";
            net.PlayerId = 42;

            // client -> server: 22-byte head in the clear, body under RC4
            byte[] plain = GenericBuilder.GenericsEncode(new c2s_rename() { namelen = 5, name = "hello" });
            // Send gets its own encoding, so plain stays untouched as the reference. 1001 and 7
            // come back as the head's proto and message id.
            net.Send(GenericBuilder.GenericsEncode(new c2s_rename() { namelen = 5, name = "hello" }), 1001, 7, false);
            // UpdateSend is called before reading so the packet is on the wire.
            net.UpdateSend();
            byte[] packet = Receive(server, 22 + plain.Length);
            BuffParser head = new BuffParser(packet);
            ushort check = head.PopUint16();
            Assert.Equal(0xAA55, head.PopUint16());
            ushort dataLen = head.PopUint16();
            // dataLen counts the 16 head bytes after it plus the body: 16 + 9 = 25 for the 9-byte
            // "hello" rename.
            Assert.Equal(16 + plain.Length, dataLen);
            // The check word is derived from dataLen alone. For 25: 0x0019 ^ 0xBBCC = 0xBBD5, and
            // 0xBBD5 & 0x88AA = 0x8880.
            Assert.Equal((ushort)((dataLen ^ 0xBBCC) & 0x88AA), check);
            Assert.Equal(plain.Length, head.PopUint16());
            Assert.Equal(1001, head.PopUint16());
            Assert.Equal(7u, head.PopUint32());
            // This u32 is zero here. The last u32 carries PlayerId.
            Assert.Equal(0u, head.PopUint32());
            Assert.Equal(42u, head.PopUint32());
            byte[] body = head.PopBytes(plain.Length);
            Assert.NotEqual(plain, body);
            // RC4 is symmetric, so a cipher keyed with the same string decrypts the body in place,
            // and the result decodes again.
            RC4 rc4 = new RC4();
            rc4.initkey(Encoding.UTF8.GetBytes("20170619"));
            rc4.decryption(body, body.Length);
            Assert.Equal("hello", GenericParser.GenericsDecode<c2s_rename>(body).name);

            // server -> client: two packets of other lengths, the first split across two writes, the second's head across the next two
            byte[] one = GenericBuilder.GenericsEncode(new s2c_syn_duan() { duan = 3, score = 250 });
            byte[] two = GenericBuilder.GenericsEncode(new s2c_announce() { type = 1, len = 11, info = "server news" });
            // Frame encrypts these bodies with the same RC4 object under the same key, which is
            // how the client must read server bodies.
            byte[] wire1 = Frame(rc4, 1002, (uint)PACKID.S2C_SYN_DUAN, one);
            byte[] wire2 = Frame(rc4, 1002, (uint)PACKID.S2C_ANNOUNCE, two);
            // Sleeping between writes makes the pieces likely to arrive as separate reads. The
            // client must then rebuild a head cut at byte 10 and another cut at byte 3.
            server.Send(wire1, 0, 10, SocketFlags.None);
            Thread.Sleep(50);
            byte[] rest = new byte[wire1.Length - 10 + 3];
            Array.Copy(wire1, 10, rest, 0, wire1.Length - 10);
            Array.Copy(wire2, 0, rest, wire1.Length - 10, 3);
            server.Send(rest);
            Thread.Sleep(50);
            server.Send(wire2, 3, wire2.Length - 3, SocketFlags.None);

            // UpdateRecv is pumped for up to five seconds; the callback fires from inside it.
            DateTime until = DateTime.Now.AddSeconds(5);
            while (got.Count < 2 && DateTime.Now < until)
            {
                net.UpdateRecv();
                Thread.Sleep(5);
            }
            Assert.Equal(2, got.Count);
            // The reported length is the body's length, and the body handed over is already
            // decrypted, since it decodes directly.
            Assert.Equal(new object[] { 1002u, (uint)PACKID.S2C_SYN_DUAN, 0u, (uint)one.Length }, got[0][..4]);
            s2c_syn_duan duan = GenericParser.GenericsDecode<s2c_syn_duan>((byte[])got[0][4]);
            Assert.Equal(250, duan.score);
            Assert.Equal((uint)PACKID.S2C_ANNOUNCE, got[1][1]);
            Assert.Equal("server news", GenericParser.GenericsDecode<s2c_announce>((byte[])got[1][4]).info);
        }
        net.Close();
        listener.Stop();
    }

    [Fact]
    public void LoginRequestReachesTheLoginServerInTheClear()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        MyNetWork.ConnectServer("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        using (Socket server = listener.AcceptSocket())
        {
            // Update sends the queued login. The expected 42 bytes are the 22-byte head and a
            // 20-byte body.
            NetRequest.Send_Login_Msg("player_1", string.Empty, 1);
            MyNetWork.Update();
            byte[] packet = Receive(server, 22 + 4 + 4 + 4 + 8);
            BuffParser head = new BuffParser(packet);
            // This skips check, magic, dataLen and body length to reach the proto.
            head.PopBytes(8);
            Assert.Equal(1007, head.PopUint16());
            Assert.Equal((uint)PACKID.C2S_LOGIN, head.PopUint32());
            // This skips the zero u32 and the player id. The body is decoded without RC4: the
            // login request is not encrypted.
            head.PopBytes(8);
            c2s_login login = GenericParser.GenericsDecode<c2s_login>(head.PopBytes(20));
            Assert.Equal(CommonDefines.version, login.version);
            Assert.Equal("player_1", login.account);
        }
        MyNetWork.Close();
        listener.Stop();
    }

    [Fact]
    public void LoginReplyTakesTheClientToTheGameServerWithItsKey()
    {
        TcpListener login = new TcpListener(IPAddress.Loopback, 0), game = new TcpListener(IPAddress.Loopback, 0);
        login.Start();
        game.Start();
        // Init registers the handlers once a process; a login scene's ApplicationEntry may have run it
        try { MyNetWork.Init(); } catch (ArgumentException) { }
        MyNetWork.ConnectServer("127.0.0.1", ((IPEndPoint)login.LocalEndpoint).Port);
        using (Socket server = login.AcceptSocket())
        {
            // The reply's port is the game listener's, so a connection arriving there shows the
            // client followed the reply.
            l2c_user_login reply = new l2c_user_login() { len = 9, ip = "127.0.0.1", port = ((IPEndPoint)game.LocalEndpoint).Port, userid = 77, sessionKey = 4321 };
            // A null RC4 leaves the body unencrypted, matching the unencrypted login exchange.
            server.Send(Frame(null, 1008, (uint)PACKID.S2C_LOGIN, GenericBuilder.GenericsEncode(reply)));
            // Update is pumped until the game listener has a connection waiting or five seconds
            // pass.
            for (DateTime until = DateTime.Now.AddSeconds(5); !game.Pending() && DateTime.Now < until; Thread.Sleep(5))
                MyNetWork.Update();
        }
        using (Socket server = game.AcceptSocket())
        {
            MyNetWork.Update();
            BuffParser head = new BuffParser(Receive(server, 22 + 8));
            // This skips check, magic, dataLen, body length and proto to reach the message id.
            head.PopBytes(10);
            Assert.Equal((uint)PACKID.C2S_REAL_LOGIN, head.PopUint32());
            head.PopBytes(4);
            // The player id field now holds the userid from the login reply.
            Assert.Equal(77u, head.PopUint32());
            byte[] body = head.PopBytes(8);
            RC4 rc4 = new RC4();
            // The session key's decimal text, "4321", is the RC4 key for the game server's bodies.
            rc4.initkey(Encoding.UTF8.GetBytes("4321"));
            rc4.decryption(body, body.Length);
            c2s_real_login real = GenericParser.GenericsDecode<c2s_real_login>(body);
            Assert.Equal(new[] { 77, 4321 }, new[] { real.userid, real.sessionKey });
        }
        MyNetWork.Close();
        login.Stop();
        game.Stop();
    }

    /// <summary>
    /// This builds a server packet in the client's head layout. A null rc4 leaves the body in plain
    /// bytes.
    /// </summary>
    private static byte[] Frame(RC4 rc4, ushort proto, uint msgid, byte[] plain)
    {
        // Encryption works in place, so the clone keeps the caller's plain bytes intact.
        byte[] body = (byte[])plain.Clone();
        rc4?.encryption(body, body.Length);
        // dataLen is 16 bits, so this helper suits bodies up to 65519 bytes.
        ushort dataLen = (ushort)(16 + body.Length);
        BuffBuilder bb = new BuffBuilder(22 + body.Length);
        bb.PushUint16((ushort)((dataLen ^ 0xBBCC) & 0x88AA));
        bb.PushUint16(0xAA55);
        bb.PushUint16(dataLen);
        bb.PushUint16((ushort)body.Length);
        bb.PushUint16(proto);
        bb.PushUint32(msgid);
        bb.PushUint32(0);
        bb.PushUint32(0);
        bb.PushBytes(body);
        return bb.GetBuff();
    }

    /// <summary>
    /// This reads exactly count bytes across as many Receive calls as needed.
    /// </summary>
    private static byte[] Receive(Socket s, int count)
    {
        byte[] buff = new byte[count];
        // With a timeout, a packet that never comes makes Receive throw instead of hanging the
        // test.
        s.ReceiveTimeout = 5000;
        for (int n = 0; n < count; )
        {
            int r = s.Receive(buff, n, count - n, SocketFlags.None);
            // A zero return means the client closed the connection before sending everything.
            Assert.True(r > 0);
            n += r;
        }
        return buff;
    }
}
