using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZalviTix;

// Career mode against the in-process server: chapter list, level info, a level played to its result and stars,
// the chapter list again after the battle, the chapters' star prizes and the order levels open in
[Collection("MyNetWork")]
public class CareerTests : GameTest
{
    public CareerTests(GameServerFixture fixture) : base(fixture) { }

    static string Sprite(string name) => Player.Find(name).GetComponent<UISprite>().spriteName;

    static bool started;

    // a new player's way to the chapter list (main menu copybtn)
    static void Chapters()
    {
        if (!started)
        {
            started = true;
            NewPlayer("Racer", () => Shown("copybtn"));
            Engine.Run(1);
            Click("copybtn");
        }
        Frames(() => Shown("UICpyLevelList(Clone)/levels/_levelObjLst0/_btnClick"));
    }

    // the level's info window
    static void Info(int index)
    {
        Click("_levelObjLst" + index + "/_btnClick");
        Click("_objOkBtn");
        Frames(() => Shown("Btn_StartCheckpoint"));
    }

    // its start: the battle is on once the countdown has passed
    static void Play()
    {
        Click("Btn_StartCheckpoint");
        Frames(() => Logic != null && Logic.bGameBegin);
        Assert.True(Logic.bGameBegin);
    }

    [Fact]
    public void ALevelWonQuicklyByKnockingOutItsEnemyGetsAllThreeStars()
    {
        Chapters();
        Assert.Equal("Level 1-1", Text("_levelObjLst0/_lblName"));
        Assert.Equal("challenge_barrier_d8", Sprite("_levelObjLst1/_spBG"));    // 1-2 opens after 1-1
        Info(0);
        Assert.Equal("Knock out 1 enemy", Text("ClearanceconditionsList1/content"));
        Assert.False(Shown("enemyList0/level"));                                 // a monster's car isn't one of mine: no level
        Assert.True(Shown("enemyList0/itemicon"));
        int gold = Acc.Gold;
        Play();

        CarEventLogic me = Logic.CarOwner;
        KnockOut(me, Logic.GetCars().Single(c => c != me));
        Frames(() => Shown("UIGameoverEvaluateView(Clone)/victory"));
        Assert.Equal(7, Acc.LevelStars[101]);                                    // won, 1 knock-out, within 115 s
        Assert.Equal(102, Acc.CurLevelId);
        Assert.Equal(gold + 300, Acc.Gold);                                      // the first-time reward
        Engine.Run(1.2f);
        Assert.True(Shown("UIGameoverEvaluateView(Clone)/star3"));

        Click("UIGameoverEvaluateView(Clone)/Btn_exit");
        Frames(() => Shown("UIBattleRewardView(Clone)/Btn_exit"));
        Click("UIBattleRewardView(Clone)/Btn_exit");
        Frames(() => Shown("UICpyLevelList(Clone)/levels/_levelObjLst1/_objNew"));
        Assert.Equal(new[] { "challenge_barrier_u5", "challenge_barrier_u5", "challenge_barrier_u5" }, new[] { 1, 2, 3 }.Select(i => Sprite("_levelObjLst0/_spStar" + i)));
        Assert.Equal("challenge_barrier_d8", Sprite("_levelObjLst2/_spBG"));
        Assert.Equal(Acc.Gold, Me.gold);
    }

    [Fact]
    public void ALostLevelGivesNoStarsAndALaterLevelIsClosedUntilItsPreviousIsWon()
    {
        Chapters();
        NetRequest.Send_Enter_CpyLevel(202);   // 2-1 not won yet
        Engine.Run(1);
        Assert.False(CoreGame.Instance.InBattle());

        int gold = Acc.Gold, stars = Acc.LevelStars.TryGetValue(101, out int s) ? s : 0;
        Info(0);
        Play();
        CarEventLogic me = Logic.CarOwner;
        KnockOut(Logic.GetCars().Single(c => c != me), me);                     // my only car: career has no revival
        Frames(() => Shown("UIGameoverEvaluateView(Clone)/fail"));
        Assert.False(Shown("UIGameoverEvaluateView(Clone)/victory"));
        Assert.Equal(stars, Acc.LevelStars.TryGetValue(101, out s) ? s : 0);
        Assert.Equal(gold, Acc.Gold);
        Engine.Run(0.5f);
        Click("UIGameoverEvaluateView(Clone)/Btn_exit");
        Frames(() => Shown("UIBattleRewardView(Clone)/Btn_exit"));
        Click("UIBattleRewardView(Clone)/Btn_exit");
        Frames(() => Shown("UICpyLevelList(Clone)/levels/_levelObjLst0/_btnClick") && !CoreGame.Instance.InBattle());
    }

    [Fact]
    public void AChaptersStarPrizeIsGivenOnceItsStarsAreReached()
    {
        Chapters();
        lock (server.Sync) foreach (int l in new[] { 101, 102, 103, 104 }) Acc.LevelStars[l] = 7;   // 12 stars of chapter 1
        NetRequest.Send_ChapterInfo(1);        // what a click on the chapter sends
        Frames(() => UISingleton<UICpyLevelCtrl>.Instance.GetChapterItem(1)._starcount == 12);
        int gold = Acc.Gold, cards = Acc.Material(2001);

        Click("_objReward_1");
        Frames(() => Me.gold == gold + 1000);
        Assert.Equal(gold + 1000, Acc.Gold);
        Assert.Equal(cards + 3, Acc.Material(2001));
        Click("_objReward_1");                 // taken already: the client says so and the server gives nothing again
        NetRequest.Send_GetStar_Prize(1, 1);
        Click("_objReward_2");                 // 18 stars: only a look at the prize
        NetRequest.Send_GetStar_Prize(1, 2);
        Engine.Run(1);
        Assert.Equal(gold + 1000, Acc.Gold);
        Assert.Equal(1, UISingleton<UICpyLevelCtrl>.Instance.GetChapterItem(1)._starPrize);
    }
}
