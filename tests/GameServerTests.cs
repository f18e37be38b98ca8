using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using ZalviTix;

// The game server stand-in in-process on free loopback ports; the game is started as the start
// program does (login scene, frames) with its login server pointed at the stand-in
public class GameServerFixture : IDisposable
{
    public readonly GameServer Server = new GameServer(0, 0, 0);

    public GameServerFixture()
    {
        Setup.FreshGame();
        Server.Start();
        CommonDefines._loginIp = "127.0.0.1";
        CommonDefines._loginPort = Server.LoginPort;
        Player.Start();
    }

    public void Dispose()
    {
        MyNetWork.Close();
        Server.Stop();
    }
}

// What the job test classes share: new players without the guide battle (and the main menu without guidance
// locks), frames until a condition, the views' buttons and labels, and the server's record of the player
public abstract class GameTest : IClassFixture<GameServerFixture>, IDisposable
{
    protected readonly GameServer server;
    protected static ClientPlayer Me => CoreGame.Instance.ClientPlayerInstance;
    protected static GameLogic Logic => CoreGame.Instance.GameLogicInstance;

    protected GameTest(GameServerFixture fixture) { server = fixture.Server; CommonDefines.bGuidance = false; }

    public void Dispose() { CommonDefines.bGuidance = true; }

    protected static void Frames(Func<bool> until)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!until() && sw.ElapsedMilliseconds < 10000) { Engine.Frame(); Thread.Sleep(2); }
    }

    // an entertainment 1v1 from the main menu (my car in the control pattern given, else the saved one) until it has begun
    protected static void OneOnOne(OperationType? pattern = null)
    {
        Click("entertainmentbtn");
        Frames(() => Shown("mode1v1Btn"));
        Click("mode1v1Btn");
        Frames(() => Shown("beganBtn") && Player.Find("lblPlayerName")?.GetComponent<UILabel>().text == Me.name);
        if (pattern != null) Me.SetOperationType(pattern.Value);
        Click("beganBtn");
        Frames(() => Logic != null && Logic.bGameBegin);
    }

    // a car's attacks (what the car sends on a hit) until the other is knocked out
    protected static void KnockOut(CarEventLogic from, CarEventLogic to)
    {
        while (!to.m_CarDeath)
        {
            int hp = to.GetCurrHP();
            NetRequest.Send_Attack_Msg(from.CarData.playerid, 0, new[] { to.CarData.playerid }, false);
            Frames(() => to.GetCurrHP() < hp || to.m_CarDeath);
            Assert.True(to.GetCurrHP() < hp || to.m_CarDeath);
        }
    }

    protected static void Click(string name) { Assert.NotNull(Player.Find(name)); Player.Command("click " + name, Console.Out); }
    protected static bool Shown(string name) => Player.Find(name) != null;
    protected static string Text(string name) => Player.Find(name).GetComponent<UILabel>().text;
    protected Account Acc { get { lock (server.Sync) return server.ById[Me.playerID]; } }

    // a new player's way in from the login window (no account: the device id), named at the role
    // selection, until the main menu shows what inMenu waits for
    protected static void NewPlayer(string nick, Func<bool> inMenu)
    {
        Engine.Run(7);
        Click("Btn_Loginnoacc");
        Frames(() => Shown("m_uiInput"));
        Player.Command("type m_uiInput " + nick, Console.Out);
        Click("confirmbtn");
        Frames(inMenu);
    }
}

[Collection("MyNetWork")]
public class GameServerTests : IClassFixture<GameServerFixture>
{
    readonly GameServer server;
    static ClientPlayer Me => CoreGame.Instance.ClientPlayerInstance;

    public GameServerTests(GameServerFixture fixture) { server = fixture.Server; }

    Account Record(string name)
    {
        lock (server.Sync) return server.Accounts.TryGetValue(name, out Account a) ? a : null;
    }

    static void Frames(Func<bool> until)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!until() && sw.ElapsedMilliseconds < 10000) { Engine.Frame(); Thread.Sleep(2); }
    }

    // what AccountCtrl does on the login button
    void LogIn(string name)
    {
        MyNetWork.Close();
        MyNetWork.ConnectServer(CommonDefines._loginIp, CommonDefines._loginPort);
        NetRequest.Send_Login_Msg(name, string.Empty, CommonDefines._Server);
        Frames(() => Record(name) != null && Me.bLogin && Me.playerID == Record(name).UserId && Me.gold == Record(name).Gold);
    }

    [Fact]
    public void NewAccountLoginReachesThePlayerStateAsFirstTimePlayer()
    {
        LogIn("new-player");
        Account acc = Record("new-player");
        Assert.True(Me.bLogin);
        Assert.True(Me.bFirst);
        Assert.Equal(acc.UserId, Me.userID);
        Assert.Equal(acc.UserId, Me.playerID);
        Assert.Equal("new-player", Me.name);
        Assert.Equal(1, Me.level);
        Assert.True(Me.gold > 0);
        Assert.Equal(acc.Diamond, Me.diamond);
        Frames(() => MailLogic.Instance.GetMailLst().Count == 2);
        Assert.Equal(2, MailLogic.Instance.GetMailLst().Count);
    }

    [Fact]
    public void CarPurchaseIsRefusedForWantOfGold()
    {
        LogIn("poor-player");
        int gold = Me.gold;
        CarShop dear = Array.Find(SingletonTable<CarShopManager>.Instance.GetAllItem(), c => c.tokenType == 0 && c.price > gold);
        MaterialData cheap = Array.Find(SingletonTable<MaterialDataManager>.Instance.GetAllItem(), m => m.token == 0 && m.price <= gold);
        NetRequest.Send_BuyCar_Msg(dear.carid);
        // a cheap purchase after it shows the refusal was answered and the session goes on
        NetRequest.Send_Buy_Material(0, cheap.id, 1);
        Frames(() => Me.GetSingleMaterialCount(cheap.id) == 1);
        Assert.Equal(1, Me.GetSingleMaterialCount(cheap.id));
        Assert.Equal(gold - cheap.price, Me.gold);
        Assert.False(Me.GetAllCars().ContainsKey(dear.carid));
        Assert.False(Record("poor-player").Cars.ContainsKey(dear.carid));
        Assert.Equal(gold - cheap.price, Record("poor-player").Gold);
    }

    void LogInAgain(string name)
    {
        MyNetWork.Close();
        Me.SetbLogin(false);
        MyNetWork.ConnectServer(CommonDefines._loginIp, CommonDefines._loginPort);
        NetRequest.Send_Login_Msg(name, string.Empty, CommonDefines._Server);
        Frames(() => Me.bLogin && Me.name == name && !Me.bFirst);
    }

    // A battle through the client's own requests: an entertainment 1v1 room, the host starts it, the client
    // enters the battle with the other seat an AI car it plays itself
    [Fact]
    public void EntertainmentRoomStartsABattleWithAnAiSeat()
    {
        // a player who has chosen his car already (a first login goes into the guided battle)
        lock (server.Sync)
        {
            Account acc = new Account { Name = "battler", Nick = "battler", UserId = 90001, First = false, CarId = 1001 };
            server.AddCar(acc, 1001);
            server.Accounts[acc.Name] = acc;
            server.ById[acc.UserId] = acc;
        }
        if (CoreGame.Instance.InBattle()) CoreGame.Instance.ExitBattle(Me.playerID);   // a guided battle left by another test
        LogInAgain("battler");
        Assert.False(Me.bFirst);

        NetRequest.Send_CreateRoom(1);
        Frames(() => UISingleton<EntertainmentModeCtrl>.Instance.m_UIEntertainmentModeView != null);
        NetRequest.Send_EnterBattle_Msg(2);
        Frames(() => CoreGame.Instance.InBattle() && CoreGame.Instance.GameMode == battletype.BATTLETYPE_ENTERTAINMENT);

        Assert.Equal(battletype.BATTLETYPE_ENTERTAINMENT, CoreGame.Instance.GameMode);
        var cars = CoreGame.Instance.GameLogicInstance.GetCars();
        Assert.Equal(2, cars.Count);
        Assert.Equal(Me.playerID, CoreGame.Instance.GameLogicInstance.CarOwner.CarData.playerid);
        CarEventLogic ai = cars.Single(c => c.CarData.playerid != Me.playerID);
        Assert.Equal(1, ai.CarData.ai);
        Assert.Equal(Me.playerID, ai.CarData.ownerid);
        Assert.NotEqual(ai.CarData.team, CoreGame.Instance.GameLogicInstance.CarOwner.CarData.team);
    }
}
