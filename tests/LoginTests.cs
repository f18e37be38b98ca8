using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;
using ZalviTix;

// Start, log in and a first-time player's way in (AccountCtrl, CoreGame.EnterGame) against the in-process server stand-in
[Collection("MyNetWork")]
public class LoginTests : IClassFixture<GameServerFixture>
{
    readonly GameServer server;

    public LoginTests(GameServerFixture fixture) { server = fixture.Server; }

    static void Frames(Func<bool> until)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!until() && sw.ElapsedMilliseconds < 10000) { Engine.Frame(); Thread.Sleep(2); }
    }

    static bool Shown(string name) => Player.Find(name) != null;
    static void Click(string name) { Assert.True(Shown(name), name + "\n" + Player.Show()); Player.Command("click " + name, Console.Out); }

    // the game started anew (as a new process, the start with no commands) up to its login window, with the
    // account panel (the start's --channel YYB) so each test logs in with its own account
    void Start(bool guidance)
    {
        Setup.FreshGame();
        CommonDefines.bGuidance = guidance;
        Console.SetIn(new StringReader(""));
        Player.Main(new[] { "--server", "127.0.0.1:" + server.LoginPort, "--channel", "YYB" });
        Frames(() => Shown("LoginBtn"));
        Player.Command("type Password pw", Console.Out);
    }

    // a new account logged in from the login window and named at the role selection
    static void NewAccount(string account, string nick)
    {
        Player.Command("type Accountnumber " + account, Console.Out);
        Click("LoginBtn");
        Frames(() => Shown("m_uiInput"));
        Engine.Run(2);
        Player.Command("type m_uiInput " + nick, Console.Out);
        Click("confirmbtn");
    }

    [Fact]
    public void ReturningAccountGoesStraightToTheMainMenu()
    {
        Start(false);
        NewAccount("returner", "Ret");
        Frames(() => Shown("lblplayername"));

        Start(false);
        Player.Command("type Accountnumber returner", Console.Out);
        Click("LoginBtn");
        Frames(() => Shown("lblplayername") || Shown("m_uiInput"));
        Assert.False(Shown("m_uiInput"));
        Assert.Equal("Ret", Player.Find("lblplayername").GetComponent<UILabel>().text);
    }

    // the settings' exit prompt ends the start: its command loop stops
    [Fact]
    public void TheExitPromptEndsTheStart()
    {
        Start(false);
        NewAccount("leaver", "Leaver");
        Frames(() => Shown("setupbtn"));
        Engine.Run(1);
        Click("setupbtn");
        Frames(() => Shown("ExitGameBtn"));
        Click("ExitGameBtn");
        Frames(() => Shown("Btn_ExitGame"));
        Assert.False(Player.Command("click Btn_ExitGame", Console.Out));
    }

    [Fact]
    public void ALoginClickWithinASecondOfTheLastIsIgnored()
    {
        Start(false);
        // a login server that never answers keeps the login window up for every click
        System.Net.Sockets.TcpListener closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        closed.Start();
        CommonDefines._loginPort = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        Player.Command("type Accountnumber twice", Console.Out);
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Click("LoginBtn");
            Engine.Run(0.5f);
            Click("LoginBtn");
            Engine.Run(0.6f);
            Click("LoginBtn");
        }
        finally { Console.SetOut(console); }
        Assert.Equal(2, log.ToString().Split("ProfileSignIn twice").Length - 1);
    }

    [Fact]
    public void FirstTimePlayerGoesToTheGuideOrWithoutGuidanceToRoleSelection()
    {
        Start(true);
        Player.Command("type Accountnumber newcomer", Console.Out);
        Click("LoginBtn");
        Frames(() => UIGuidanceMgr.Instance.step == 1 && Shown("ConfirmBtn"));
        Assert.Equal(battletype.BATTLETYPE_GUIDEMODE, CoreGame.Instance.GameMode);
        Assert.Equal(1, UIGuidanceMgr.Instance.step);

        Start(false);
        Player.Command("type Accountnumber newcomer2", Console.Out);
        Click("LoginBtn");
        Frames(() => Shown("m_uiInput") || Shown("lblplayername"));
        Assert.True(Shown("m_uiInput"), Player.Show());
        Assert.NotEqual(battletype.BATTLETYPE_GUIDEMODE, CoreGame.Instance.GameMode);
    }

    // a server stand-in of the test's own on this run's accounts file, or one started again on the ports of the old
    static GameServer OwnServer(GameServer old = null)
    {
        GameServer s = old == null ? new GameServer(0, 0, 0) : new GameServer(old.LoginPort, old.GamePort, old.UdpPort);
        s.AccountsFile = Path.Combine(Path.GetTempPath(), "accounts.json");
        s.Start();
        CommonDefines._loginPort = s.LoginPort;
        return s;
    }

    // the server goes: the game shows message 9, its OK tapped while the server is down
    static void ServerGone(GameServer server)
    {
        server.Stop();
        Frames(() => Shown("OKbtn"));
        Engine.Run(1);
        Click("OKbtn");
    }

    // the relogin the game offers (message 9 again, OK) once the server is back on its accounts file: the player
    // is back at the main menu with his name and money
    [Fact]
    public void AfterTheServerRestartsTheReloginBringsThePlayerBackToTheMainMenu()
    {
        Start(false);
        GameServer first = OwnServer(), again = null;
        try
        {
            NewAccount("comeback", "Back");
            Frames(() => Player.Find("Lb_Gold")?.GetComponent<UILabel>().text == "1000");
            ServerGone(first);
            Engine.Run(11);
            again = OwnServer(first);
            Click("OKbtn");
            Frames(() => again.Accounts["comeback_pw"].Online && Shown("lblplayername"));
            Assert.True(again.Accounts["comeback_pw"].Online);
            Assert.Equal("Back", Player.Find("lblplayername").GetComponent<UILabel>().text);
            Assert.Equal("1000", Player.Find("Lb_Gold").GetComponent<UILabel>().text);

            // a later OK message (the car level-up's "not enough materials") is not the reconnect prompt: its OK logs in no more
            GameServer.Connection conn = again.Accounts["comeback_pw"].Conn;
            UISingleton<MessageCtrl>.Instance.Show(42, UIMessageType.OKBtn);
            Click("OKbtn");
            Engine.Run(3);
            Assert.Same(conn, again.Accounts["comeback_pw"].Conn);
        }
        finally { first.Stop(); again?.Stop(); }
    }

    // one who was in the guide battle gets the empty scene; its relogin, once the server is back, starts the guide again
    [Fact]
    public void ThePlayerWhoLostTheServerInTheGuideEntersItAgainOnRelogin()
    {
        Start(true);
        GameServer first = OwnServer(), again = null;
        try
        {
            Player.Command("type Accountnumber learner", Console.Out);
            Click("LoginBtn");
            Frames(() => UIGuidanceMgr.Instance.step == 1 && Shown("ConfirmBtn"));
            ServerGone(first);
            Frames(() => Shown("ReLoginContainer"));
            again = OwnServer(first);
            Engine.Run(4.5f);
            Click("ReLoginContainer");
            Frames(() => Shown("ConfirmBtn"));
            Assert.True(Shown("ConfirmBtn"), Player.Show());
            Assert.Equal(1, UIGuidanceMgr.Instance.step);
            Assert.Equal(battletype.BATTLETYPE_GUIDEMODE, CoreGame.Instance.GameMode);
        }
        finally { first.Stop(); again?.Stop(); }
    }
}
