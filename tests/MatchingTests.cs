using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;
using ZalviTix;

// Matching into a battle through a room: the team room from the mode guide (matching window, AI seats
// filled in), and a 2v2 entertainment room whose invitation a second, bare-protocol account accepts
public abstract class MatchingTestBase : GameTest
{
    protected MatchingTestBase(GameServerFixture fixture) : base(fixture) { }

    protected static new string Text(string name) => Player.Find(name)?.GetComponent<UILabel>().text;

    protected static void ToMainMenu(string nick)
    {
        NewPlayer(nick, () => Shown("lblplayername"));
        Engine.Run(1);
    }
}

[Collection("MyNetWork")]
public class TeamRoomMatchingTests : MatchingTestBase
{
    public TeamRoomMatchingTests(GameServerFixture fixture) : base(fixture) { }

    [Fact]
    public void TeamRoomStartsThroughTheMatchingWindowWithAiSeats()
    {
        ToMainMenu("Teamer");
        Click("endlessmodebtn");
        Frames(() => Shown("UILevelGuideView(Clone)"));
        Click("turningRightbtn");
        Click("UILevelGuideView(Clone)/confirmbtn");
        Frames(() => Text("HeadPortraitItemList0/lblPlayerName") == "Teamer");
        Assert.Equal("… …", Text("HeadPortraitItemList1/lblPlayerName"));
        Engine.Run(0.5f);   // the window's buttons listen from its first frames
        Click("UIRoomMatchingView(Clone)/beganBtn");
        Frames(() => Shown("MatchNum"));
        Assert.Equal("1/6", Text("MatchNum"));
        Assert.Equal("Teamer", Text("TeamList0/lb_name"));
        // the server seats the room after its matching wait: three of a side, the rest AI this client drives
        Frames(() => Logic != null && Logic.bGameBegin);
        Assert.IsType<GameoLogicTeamMode>(Logic);
        Assert.Equal(6, Logic.GetCars().Count());
        Assert.Equal(new[] { 3, 3 }, Logic.GetCars().GroupBy(c => c.CarData.team).Select(g => g.Count()).ToArray());
        Assert.Equal(new[] { Me.playerID }, Logic.GetCars().Select(c => c.CarData.ownerid).Distinct());
    }
}

[Collection("MyNetWork")]
public class FriendRoomMatchingTests : MatchingTestBase
{
    public FriendRoomMatchingTests(GameServerFixture fixture) : base(fixture) { }

    // the friend: an account spoken for on the game's own protocol (frames, RC4 on the game port)
    class Pal
    {
        Socket sock;
        RC4 rc4;
        int id;

        public int Login(int loginPort, string name)
        {
            sock = Connect(loginPort);
            Send(1007, (uint)PACKID.C2S_LOGIN, GenericBuilder.GenericsEncode(new c2s_login { accLen = (uint)name.Length, account = name }));
            l2c_user_login r = GenericParser.GenericsDecode<l2c_user_login>(Receive(PACKID.S2C_LOGIN));
            sock.Close();
            sock = Connect(r.port);
            id = r.userid;
            rc4 = new RC4();
            rc4.initkey(Encoding.UTF8.GetBytes(r.sessionKey.ToString()));
            Send(new c2s_real_login { userid = r.userid, sessionKey = r.sessionKey });
            return id;
        }

        static Socket Connect(int port) { Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { ReceiveTimeout = 10000 }; s.Connect("127.0.0.1", port); return s; }

        public void Send(IMessage m) { Send(m.ProtoKind, m.MSGID, GenericBuilder.GenericsEncode(m)); }

        void Send(ushort kind, uint msgid, byte[] body)
        {
            rc4?.encryption(body, body.Length);
            BuffBuilder bb = new BuffBuilder(22 + body.Length);
            bb.PushUint16((ushort)(((16 + body.Length) ^ 0xBBCC) & 0x88AA)); bb.PushUint16(0xAA55); bb.PushUint16((ushort)(16 + body.Length));
            bb.PushUint16((ushort)body.Length); bb.PushUint16(kind); bb.PushUint32(msgid); bb.PushUint32(0); bb.PushUint32((uint)id);
            bb.PushBytes(body);
            sock.Send(bb.GetBuff());
        }

        /// <summary>Reads messages until one of the id comes; its body.</summary>
        public byte[] Receive(PACKID want)
        {
            while (true)
            {
                BuffParser h = new BuffParser(Read(22));
                h.PopBytes(6);
                int len = h.PopUint16(); h.PopUint16();
                uint msgid = h.PopUint32();
                byte[] body = Read(len);
                rc4?.decryption(body, body.Length);
                if (msgid == (uint)want) return body;
            }
        }

        byte[] Read(int n)
        {
            byte[] b = new byte[n];
            for (int got = 0; got < n;) { int r = sock.Receive(b, got, n - got, SocketFlags.None); Assert.True(r > 0); got += r; }
            return b;
        }
    }

    [Fact]
    public void EntertainmentRoomInvitationAcceptedByAFriendStartsTheirBattle()
    {
        ToMainMenu("Inviter");
        Pal pal = new Pal();
        int palId = pal.Login(server.LoginPort, "invited-pal");
        lock (server.Sync)
        {
            Account me = server.ById[Me.playerID], other = server.ById[palId];
            me.Friends.Add(palId); other.Friends.Add(me.UserId);
            other.Cars[me.CarId] = me.Cars[me.CarId]; other.CarId = me.CarId;   // as its own car choice would
        }
        Click("entertainmentbtn");
        Frames(() => Shown("mode2v2Btn"));
        Click("mode2v2Btn");
        Frames(() => Text("UpHead0/nonone/lblPlayerName") == "Inviter" && Shown("invitationBtn"));
        Assert.Equal("invited-pal", Text("itemPrefab(Clone)/lblPlayerName"));
        Engine.Run(0.5f);   // the row's button listens from its first frames
        Click("invitationBtn");

        // the friend is invited to this 2v2 room and accepts (what RoomPromptboxCtrl's accept sends): seated beside the host
        s2c_beinvited inv = GenericParser.GenericsDecode<s2c_beinvited>(pal.Receive(PACKID.S2C_BEINVITED));
        Assert.Equal(2, inv.mode);
        Assert.Equal("Inviter", inv.info.name);
        pal.Send(new c2s_inviteresponse { roomid = inv.roomid, invitorid = inv.info.userid, result = 1 });
        Frames(() => Text("UpHead1/nonone/lblPlayerName") == "invited-pal");
        Assert.Equal("invited-pal", Text("UpHead1/nonone/lblPlayerName"));

        // the host begins: both are sent into the battle, it starts once both are loaded
        Click("beganBtn");
        s2c_enterbattle enter = GenericParser.GenericsDecode<s2c_enterbattle>(pal.Receive(PACKID.S2C_ENTERBATTLE));
        pal.Send(new c2s_readybattle());
        Frames(() => Logic != null && Logic.bGameBegin);
        Assert.IsType<GameLogicRecreationMode>(Logic);
        Assert.Equal(4, enter.lst.Length);
        CarEventLogic mine = Logic.GetCars().Single(c => c.CarData.playerid == Me.playerID), his = Logic.GetCars().Single(c => c.CarData.playerid == palId);
        Assert.Equal(mine.CarData.team, his.CarData.team);
        Assert.Equal(palId, his.CarData.ownerid);
        Assert.All(Logic.GetCars().Where(c => c.CarData.ai == 1), c => Assert.NotEqual(mine.CarData.team, c.CarData.team));
    }
}
