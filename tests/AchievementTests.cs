using System;
using UnityEngine;
using Xunit;
using ZalviTix;

// Achievements, tasks and levelling up (AchievementCtrl, achive/task/userlevel tables) against the in-process server stand-in
[Collection("MyNetWork")]
public class AchievementTests : GameTest
{
    public AchievementTests(GameServerFixture fixture) : base(fixture) { }

    // a new player's way to the main menu, once per fixture
    static void MainMenu()
    {
        // Scene state carries over between tests in the fixture, so the new-player flow runs only
        // when the menu button isn't already on screen.
        if (Shown("achievementbtn")) return;
        NewPlayer("Achiever", () => Shown("achievementbtn"));
    }

    // the reward popup's cards fly in; then its exit button closes it
    static void TakeReward()
    {
        Frames(() => Shown("Btn_luckexit"));
        Click("Btn_luckexit");
        Frames(() => !Shown("Btn_luckexit"));
    }

    [Fact]
    public void SecondCarFinishesAnAchievementWhoseRewardIsReceivedOnce()
    {
        MainMenu();
        NetRequest.Send_BuyCar_Msg(1004);
        // This waits until the client knows of the second car before opening the view, so the "Own
        // 2 cars" row is already at 2/2.
        Frames(() => Me.GetAllCars().Count == 2);
        Click("achievementbtn");
        Frames(() => Player.Find("_gridAchie/0/_btnReceiveBtn")?.GetComponent<UIEventListener>() != null);
        // claimable first, with the tab's red dot
        Assert.Equal("Own 2 cars", Text("_gridAchie/0/_lblTitleText"));
        Assert.Equal("2/2", Text("_gridAchie/0/_lblSliderNum"));
        Assert.True(Shown("_gridAchie/0/_objLingQu"));
        Assert.True(Shown("_objAchieRedDot"));
        int gold = Me.gold, diamond = Me.diamond;

        Click("_gridAchie/0/_btnReceiveBtn");
        TakeReward();
        Frames(() => Me.gold == gold + 1000);
        Account acc = Acc;
        Assert.Equal(gold + 1000, Me.gold);
        Assert.Equal(diamond + 10, Me.diamond);
        Assert.Equal(Me.gold, acc.Gold);
        // Row 0 of the grid was achievement 6 on the server, and the claim is kept there.
        Assert.Contains(6, acc.AchisClaimed);
        // claimed goes last, and the red dot goes
        Assert.Equal("Own 2 cars", Text("_gridAchie/6/_lblTitleText"));
        Assert.True(Shown("_gridAchie/6/_objYiLingQu"));
        Assert.False(Shown("_objAchieRedDot"));

        // a second claim gives nothing, and says so; its message goes before the menu comes back
        NetRequest.Send_ReciveAchi_Msg(6);
        NetRequest.Send_UpdateAchievement();
        Frames(() => Shown("lblMessageEmptybtn"));
        Assert.Equal("This has already been claimed", Text("lblMessageEmptybtn"));
        Assert.Equal(gold + 1000, Acc.Gold);
        Frames(() => !Shown("lblMessageEmptybtn"));
        Click("UIAchievementView(Clone)/btnBack");
        Frames(() => Shown("achievementbtn"));
    }

    [Fact]
    public void TaskExpReachingTheThresholdRaisesTheLevelAndTheMenuOpensTheLevelUp()
    {
        MainMenu();
        UserLevelData one = SingletonTable<UserLevelConfigManager>.Instance.GetItem(1), two = SingletonTable<UserLevelConfigManager>.Instance.GetItem(2);
        // This sets exp to 30 below the level-1 threshold. For example, with one.exp 100 and
        // Me.exp 10 it sends "exp 60", leaving 70, so the task's 30 exp lands exactly on the
        // threshold.
        NetRequest.Send_Command("exp " + (one.exp - 30 - Me.exp));
        // Buying part 3101 counts toward task 5 ("Buy a part"), which the wait below checks for on
        // the server.
        NetRequest.Send_Buy_Car_Fitting(Me.carID, 3101);
        Frames(() => Me.level == 1 && Me.exp == one.exp - 30 && Acc.TaskCounts.ContainsKey(5) && Shown("achievementbtn"));
        Click("achievementbtn");
        Frames(() => Player.Find("_btnTask")?.GetComponent<UIEventListener>() != null);
        Click("_btnTask");
        Frames(() => Player.Find("_gridTask/0/_btnReceiveBtn")?.GetComponent<UIEventListener>() != null);
        Assert.Equal("Buy a part", Text("_gridTask/0/_lblTitleText"));
        Assert.Equal("30", Text("_gridTask/0/lblexpcount"));
        int gold = Acc.Gold;

        Click("_gridTask/0/_btnReceiveBtn");
        TakeReward();
        Frames(() => Me.level == 2);
        // The reward met the threshold exactly, so no exp is left over after the level up.
        Assert.Equal(0, Me.exp);
        Assert.Equal(2, Acc.Level);
        // the task's gold, then the reached level's own row
        Assert.Equal(gold + 200 + two.gold, Acc.Gold);
        Assert.Equal(1, Acc.Material(two.material));

        Click("UIAchievementView(Clone)/btnBack");
        Frames(() => Shown("UIUserLevelUp(Clone)"));
        Assert.Equal("2", Text("UIUserLevelUp(Clone)/_lblLevel"));
        Assert.Equal(two.gold.ToString(), Text("UIUserLevelUp(Clone)/_lblGoldCount"));
        Assert.Equal("0 / " + two.exp, Text("_lblexp"));
    }

    [Fact]
    public void ExpPastSeveralThresholdsClimbsEachAndKeepsTheRest()
    {
        UserLevelConfigManager t = SingletonTable<UserLevelConfigManager>.Instance;
        Account a = new Account();
        // The server runs concurrently, so its methods are called under its Sync lock. For
        // example, with thresholds 100 and 150, adding 257 uses 100 to reach level 2 and 150 to
        // reach level 3, keeping 7.
        lock (server.Sync) server.AddExp(a, t.GetItem(1).exp + t.GetItem(2).exp + 7);
        Assert.Equal(3, a.Level);
        Assert.Equal(7, a.Exp);
        // One more point stays below the next threshold, so it only adds to the kept exp.
        lock (server.Sync) server.AddExp(a, 1);
        Assert.Equal(3, a.Level);
        Assert.Equal(8, a.Exp);
    }
}
