using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZalviTix;

// A battle against the in-process server: an entertainment 1v1 from the main menu with the other seat an
// AI car this client drives; the bump, HP and deaths, the resurrection window, the result and rewards; a limit battle's reward page
[Collection("MyNetWork")]
public class BattleTests : GameTest
{
    public BattleTests(GameServerFixture fixture) : base(fixture) { }

    static void Do(string command) { Player.Command(command, Console.Out); }

    static bool started;

    static void Menu()
    {
        if (!started) { started = true; NewPlayer("Battler", () => Shown("lblplayername")); }
        Frames(() => Shown("entertainmentbtn"));
        Do("wait 1");
    }

    [Fact]
    public void EntertainmentBattleFromTheMenuToTheRewards()
    {
        Menu();
        lock (server.Sync) { Acc.Fittings[3101] = new stMyFitting { id = 3101, type = 6, carid = Acc.CarId }; Acc.Cars[Acc.CarId].fittings[5] = 3101; }   // Hat 1: hp,10
        // loaded, ready sent, the server's start time and countdown: the cars drive
        OneOnOne();
        Assert.True(Logic.bGameBegin);
        CarEventLogic me = Logic.CarOwner, ai = Logic.GetCars().Single(c => c != me);
        Assert.Equal(Me.playerID, ai.CarData.ownerid);
        // the own car brings its garage skills (the record's skill rows, Dash and Missile) into the battle
        Assert.Equal(new[] { Acc.Cars[Acc.CarId].skill1Level, Acc.Cars[Acc.CarId].skill2Level }, me.CarData.skills.Take(2));
        Assert.Equal((int)Acc.Cars[Acc.CarId].baseHP + 10, me.CarData.maxhp);   // and its fitted parts' HP
        Assert.Equal(25f, (me.CarData.entity.transform.position + ai.CarData.entity.transform.position).x / 2, 1);

        // they start facing each other: the bump throws both back, away from each other, and the server takes HP
        Frames(() => me.m_CarBehaviour.m_CarOperationMgr.IsImpactEnd && ai.m_CarBehaviour.m_CarOperationMgr.IsImpactEnd);
        float apart = Vector3.Distance(me.CarData.entity.transform.position, ai.CarData.entity.transform.position);
        Vector3 mine = me.CarData.entity.transform.position;
        Do("wait 0.3");
        Assert.True(Vector3.Distance(me.CarData.entity.transform.position, ai.CarData.entity.transform.position) > apart);
        Assert.True(Vector3.Dot(me.CarData.entity.transform.position - mine, mine - ai.CarData.entity.transform.position) > 0);
        Frames(() => me.GetCurrHP() < me.CarData.maxhp || ai.GetCurrHP() < ai.CarData.maxhp);
        Assert.True(me.GetCurrHP() < me.CarData.maxhp || ai.GetCurrHP() < ai.CarData.maxhp);

        // the AI car's attacks take my HP to 0: a death, and the revive button only once the window is over
        while (me.GetCurrHP() > 0 && !me.m_CarDeath)
        {
            int hp = me.GetCurrHP();
            NetRequest.Send_Attack_Msg(ai.CarData.playerid, 0, new[] { me.CarData.playerid }, false);
            Frames(() => me.GetCurrHP() < hp);
            Assert.True(me.GetCurrHP() < hp);
        }
        int gold = Acc.Gold;
        for (int death = 1; death <= 3; death++)
        {
            if (death > 1) me.CarData.entity.transform.position = me.m_CarBehaviour.m_VirtualCarMove.transform.position = new Vector3(-100, 0, 25);   // out of the arena's bounds: a death in each life
            Frames(() => me.m_CarDeath && Shown("Btn_resurgenceno"));
            Assert.False(Shown("Btn_resurgence"));
            Do("wait 3");
            Assert.False(Shown("Btn_resurgence"));
            Do("wait 2.1");
            Click("Btn_resurgence");
            Frames(() => !me.m_CarDeath && me.GetCurrHP() == me.CarData.maxhp);
            Assert.False(me.m_CarDeath);
            Assert.Equal(me.CarData.maxhp, me.GetCurrHP());
            Assert.InRange(Vector3.Distance(me.CarData.entity.transform.position, new Vector3(25, 0, 25)), 0f, 3f);   // at the map's start point, not where it died
            Assert.True((Shown("rightTouchControl") || Shown("easyTouchZone")) && Shown("btnMomentMove"));   // the controls are back with the car (touch pads or joystick, as the saved pattern says)
        }

        // the fourth death is for good: the AI side has won, the rewards reach the record, continue brings the menu back
        me.OnSendCarDie(ai.CarData.playerid);
        Frames(() => Shown("Btn_confirm"));
        Frames(() => Me.gold > gold);
        Assert.True(Acc.Gold > gold);
        Assert.Equal(Acc.Gold, Me.gold);
        Do("wait 1");                                    // the page has started (its buttons listen)
        Click("Btn_confirm");
        Frames(() => Shown("lblnum"));
        Assert.Equal("X" + (Acc.Gold - gold), Player.Find("lblnum").GetComponent<UILabel>().text);
        Click("Btn_exit");
        Frames(() => Shown("UIGameOverpanel(Clone)/Btn_exit"));
        Click("UIGameOverpanel(Clone)/Btn_exit");
        Frames(() => Shown("entertainmentbtn"));
        Assert.False(CoreGame.Instance.InBattle());
    }

    [Fact]
    public void ALimitBattlesRewardPageShowsItsExpAndGold()
    {
        LeveldistrictinfoData[] maps = SingletonTable<LeveldistrictinfoDataManager>.Instance.GetAllItem();
        int[] times = maps.Select(m => m.Gametime).ToArray();
        foreach (LeveldistrictinfoData m in maps) m.Gametime = 3;
        try
        {
            Menu();
            int gold = Acc.Gold, exp = Acc.Exp;
            Click("timedmodebtn");
            Frames(() => Shown("UILevelGuideView(Clone)"));
            Click("UILevelGuideView(Clone)/confirmbtn");
            Frames(() => Logic != null && Logic.bGameBegin);
            // time is up: the reward page (not the game-over view) with what the record got
            Frames(() => Shown("lblnum") || Shown("UIGameOverpanel(Clone)"));
            Assert.True(Shown("lblnum"));
            Assert.Equal("X" + (Acc.Gold - gold), Text("lblnum"));
            Assert.Equal("经验增加" + (Acc.Exp - exp), Text("lb_lvadd"));
            Assert.False(Shown("levelUp"));                 // the player's exp had the gain when the page opened: no level-up
            Click("Btn_exit");
            Frames(() => Shown("UIGameOverpanel(Clone)/Btn_exit"));
            Click("UIGameOverpanel(Clone)/Btn_exit");
            Frames(() => Shown("entertainmentbtn"));
        }
        finally
        {
            for (int i = 0; i < maps.Length; i++) maps[i].Gametime = times[i];
        }
    }
}
