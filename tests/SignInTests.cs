/*
 * Tests the daily sign-in window, both through the main menu and from calendar states made up on
 * the client. MainMenu makes a player only when the sign-in button is not already showing, and
 * waits for MainMenuCtrl._info to arrive. OpenSign swaps _info for a made-up state (claimed days
 * and a today flag) before opening the window, then returns the server's value. Each test that
 * uses it puts that value back at the end, so later tests see the real state. Claims are checked
 * on the client, in the window's labels and on the server's account record.
 */
using System;
using UnityEngine;
using Xunit;
using ZalviTix;

// Daily sign-in (UISignVIew, 7day table) against the in-process server stand-in
[Collection("MyNetWork")]
public class SignInTests : GameTest
{
    public SignInTests(GameServerFixture fixture) : base(fixture) { }

    // a new player's way to the main menu, once per fixture
    static void MainMenu()
    {
        // Within a class the engine keeps its state, so a player already at the main menu is
        // reused.
        if (Shown("daysigninbtn")) return;
        NewPlayer("Signer", () => Shown("daysigninbtn") && UISingleton<MainMenuCtrl>.Instance._info != null);
    }

    // the sign window opened from a given calendar state; gives back the server's
    static s2c_activity_info OpenSign(int days, int today)
    {
        MainMenu();
        s2c_activity_info real = UISingleton<MainMenuCtrl>.Instance._info;
        // The window builds from this info, so the made-up state must be in place before
        // OpenWindow.
        UISingleton<MainMenuCtrl>.Instance._info = new s2c_activity_info { validAct = 2, signinDays = days, signinToday = today };
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UISign);
        // The window counts as ready once its sign button carries a UIEventListener.
        Frames(() => Player.Find("_btnSign")?.GetComponent<UIEventListener>() != null);
        return real;
    }

    [Fact]
    public void NewPlayerClaimsTodayFromTheMainMenuAndTheGoldReachesBarAndRecord()
    {
        MainMenu();
        NetRequest.Send_Command("exp 1000");
        Frames(() => Me.level >= 3);
        Click("daysigninbtn");
        Frames(() => Player.Find("_btnSign")?.GetComponent<UIEventListener>() != null);
        Assert.Equal("签到", Text("_btnName"));
        // Before a claim, day 0 is highlighted and offers 500.
        Assert.True(Shown("_SignEntityLst0/_objEffect"));
        Assert.Equal("X500", Text("_SignEntityLst0/_count"));

        Click("_btnSign");
        Frames(() => Shown("Btn_luckexit"));
        Assert.Equal("金币", Text("SP_AwardItem/item/lblname"));
        Assert.Equal("X500", Text("SP_AwardItem/item/lblnum"));
        Account acc;
        lock (server.Sync) acc = server.ById[Me.playerID];
        int gold = Me.gold;
        Click("Btn_luckexit");
        // Gold and signinToday change only after the reward popup is dismissed, so the wait covers
        // both.
        Frames(() => UISingleton<MainMenuCtrl>.Instance._info.signinToday == 1 && Me.gold == gold + 500);
        Assert.Equal(gold + 500, Me.gold);
        Assert.Equal(Me.gold, acc.Gold);
        Assert.Equal(1, UISingleton<MainMenuCtrl>.Instance._info.signinToday);
        Assert.True(Shown("_SignEntityLst0/_objGou"));
        Assert.Equal("关闭", Text("_btnName"));

        // claimed today: the button only closes
        Click("_btnSign");
        // With today claimed, the click closes the window, and the server neither counts a second
        // day nor pays again.
        Frames(() => !Shown("_btnSign"));
        Assert.False(Shown("_btnSign"));
        Assert.Equal(1, acc.SignDays);
        Assert.Equal(gold + 500, acc.Gold);
    }

    [Fact]
    public void ClaimedDaysAreTickedAndAClaimedTodayOffersNoReward()
    {
        // Three days claimed and today claimed: days 0–2 are ticked and no day is highlighted.
        s2c_activity_info real = OpenSign(3, 1);
        for (int i = 0; i < 7; i++)
        {
            Assert.Equal(i < 3, Shown("_SignEntityLst" + i + "/_objGou"));
            Assert.False(Shown("_SignEntityLst" + i + "/_objEffect"));
        }
        Assert.Equal("关闭", Text("_btnName"));
        Click("_btnSign");
        Frames(() => !Shown("_btnSign"));
        // Closing opened no reward popup.
        Assert.False(Shown("Btn_luckexit"));
        UISingleton<MainMenuCtrl>.Instance._info = real;
    }

    [Fact]
    public void SeventhDayRewardStringGivesEveryEntryInThePopup()
    {
        // Six days claimed and today not: the seventh entry, index 6, is the one on offer.
        s2c_activity_info real = OpenSign(6, 0);
        Assert.True(Shown("_SignEntityLst6/_objEffect"));
        Assert.Equal("签到", Text("_btnName"));
        Click("_btnSign");
        Frames(() => Shown("Btn_luckexit"));
        // "5,3102,1;1,0,2000": the fitting named by the fitting table, then 2000 gold
        UILabel[] names = Player.Find("grid").GetComponentsInChildren<UILabel>();
        Assert.Contains(names, l => l.name == "lblname" && l.text == SingletonTable<FittingDataManager>.Instance.GetItem(3102).name);
        Assert.Contains(names, l => l.name == "lblnum" && l.text == "X2000");
        // Both windows are closed through their view components rather than by buttons, then the
        // real info is restored.
        Player.Find("UIBattleRewardView(Clone)").GetComponent<UIWindowViewBase>().Close();
        Player.Find("UISign(Clone)").GetComponent<UIWindowViewBase>().Close();
        Frames(() => !Shown("_btnSign"));
        UISingleton<MainMenuCtrl>.Instance._info = real;
    }
}
