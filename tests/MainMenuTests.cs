/*
 * Drives the running game's main menu, player info and settings windows through clicks and typed
 * input, checking each view against the client player and the server's account record. Every test
 * starts with MainMenu, so all tests in the class share one player, and state such as nick and
 * diamonds carries from one test to the next. The first arrival also stores the ticker text that
 * the announcement test checks. The rename and settings tests end by clicking their windows' back
 * buttons.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZalviTix;

// The main menu, player info and settings, driven through the views against the in-process server
[Collection("MyNetWork")]
public class MainMenuTests : GameTest
{
    public MainMenuTests(GameServerFixture fixture) : base(fixture) { }

    static void Do(string command) { Player.Command(command, Console.Out); }
    /// <summary>
    /// Hides the base Text so that a missing object gives null instead of throwing, which lets
    /// Frames conditions poll it.
    /// </summary>
    static new string Text(string name) => Player.Find(name)?.GetComponent<UILabel>().text;

    // a new player's way to the main menu, once per fixture
    static void MainMenu()
    {
        // An earlier test already reached the menu, so the login path isn't repeated.
        if (Shown("lblplayername")) return;
        NewPlayer("Menuman", () => Text("lblplayername") == "Menuman");
        Frames(() => Shown("_lblGroundMsg"));
        // Only the first arrival sets this; later calls return before reaching it.
        ticker = Text("_lblGroundMsg");
    }

    static string ticker;

    [Fact]
    public void RenameTypedInPlayerInfoReachesTheMenuThenTheNextOneWantsDiamonds()
    {
        MainMenu();
        Click("headportrait");
        // Waits for the listener, not just the object, because Click only checks that the object
        // exists.
        Frames(() => Player.Find("_btnOpenRename")?.GetComponent<UIEventListener>() != null);
        Click("_btnOpenRename");
        Do("type _lblrename Racer");
        Click("_btnReNameOK");
        Frames(() => Text("lblplayername") == "Racer");
        Assert.Equal("Racer", Text("lblplayername"));
        Assert.Equal("Racer", Text("_lblPlayerName"));
        Assert.Equal("Racer", Acc.Nick);

        // the second rename costs 200 diamonds; a new player's 20 are refused by the view
        Click("_btnOpenRename");
        Click("_btnRandonName");
        Click("_btnReNameOK");
        Frames(() => Shown("diamondNoEnough"));
        Assert.True(Shown("diamondNoEnough"));
        Assert.Equal("Racer", Acc.Nick);

        // with enough diamonds the server takes them
        NetRequest.Send_Command("diamond 300");
        // A server-side command; the client's total is read only after it arrives.
        Frames(() => Me.diamond >= 300);
        int diamonds = Me.diamond;
        NetRequest.Send_ReName_Msg("Racer2");
        // For example, 300 diamonds before the rename should leave 100.
        Frames(() => Text("lblplayername") == "Racer2" && Me.diamond == diamonds - 200);
        Assert.Equal(diamonds - 200, Me.diamond);
        Assert.Equal(diamonds - 200, Acc.Diamond);
        // Do rather than Click, so closing doesn't assert that each window is still up.
        Do("click UIPromptboxpanel(Clone)/btnBack");
        Do("click UIPlayerInfoView(Clone)/btnBack");
    }

    [Fact]
    public void TheServersAnnouncementsScrollInTheMenu()
    {
        MainMenu();
        // Ties in priority keep table order, since OrderByDescending is stable.
        string first = SingletonTable<GroundMsgDataManager>.Instance.GetAllItem().OrderByDescending(n => n.priority).First().info;
        Assert.Equal(first, ticker);
    }

    [Fact]
    public void SettingsSwitchTheControlPatternAndSilenceTheMusic()
    {
        MainMenu();
        Click("setupbtn");
        Frames(() => Player.Find("PatternSwitchoverBtn")?.GetComponent<UIEventListener>() != null);
        OperationType before = Me.gOperationType;
        Click("PatternSwitchoverBtn");
        Assert.NotEqual(before, Me.gOperationType);
        // A second switch restores the shared player's pattern for later tests.
        Click("PatternSwitchoverBtn");
        Assert.Equal(before, Me.gOperationType);

        SoundTools.PlayMusic("bgm", 0.8f);
        AudioSource music = GameObject.Find("SoundTools").GetComponent<AudioSource>();
        Click("musicOffBtn");
        Assert.Equal(0f, music.volume);
        Assert.Equal(0f, PlayerPrefs.GetFloat("Prefs_musicesetup"));
        Click("musicOffgrayBtn");
        // Compared to three decimals, against the 0.8 set above.
        Assert.Equal(0.8f, music.volume, 3);

        // feedback under 20 characters is refused with message 1011
        Do("type ProblemfeedInput too short");
        Click("SubmitBtn");
        Frames(() => Shown("lblMessageEmptybtn"));
        Assert.Equal(SingletonTable<MessageInfoManager>.Instance.GetItem(1011).Message, Text("lblMessageEmptybtn"));
        Do("click UISetupView(Clone)/btnBack");
    }
}
