using System;
using System.Diagnostics;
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
        Engine.Reset();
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
}
