using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZalviTix;

// A battle's events against the in-process server: the map's meteorite showers and incidents (its rows' times made
// short here), the guide tips that name them, a knock-out's battle tip; a career level's second wave and its lineup's next car
[Collection("MyNetWork")]
public class BattleEventsTests : GameTest
{
    public BattleEventsTests(GameServerFixture fixture) : base(fixture) { }

    static bool started;

    static void Menu()
    {
        if (!started) { started = true; NewPlayer("Stormy", () => Shown("lblplayername")); }
        Frames(() => Shown("entertainmentbtn"));
        Engine.Run(1);
    }

    static GameObject World(string name) => Engine.Roots.LastOrDefault(g => g.name == name && g.activeInHierarchy);

    [Fact]
    public void AMapsMeteoritesAndIncidentsComeAsItsRowsSay()
    {
        LeveldistrictinfoData map = SingletonTable<LeveldistrictinfoDataManager>.Instance.GetItem(100001);
        LevelincidentData[] incidents = SingletonTable<LevelincidentDataManager>.Instance.GetAllItem();
        int cycle = map.cycle;
        float[] times = incidents.Select(i => i.time).ToArray();
        map.cycle = 2;
        foreach (LevelincidentData i in incidents) i.time = 8 + i.time / 10;
        try
        {
            Menu();
            OneOnOne();
            CarEventLogic me = Logic.CarOwner, ai = Logic.GetCars().Single(c => c != me);
            // the bubble's place is taken on the frame it comes, in whichever wait that is: a car driving through lifts it
            Vector3? comes = null;
            Func<bool, bool> watch = done => { if (comes == null && World("effect_bubble(Clone)") is GameObject bubble) comes = bubble.transform.position; return done; };

            // the first shower: the warning sign, then fireballs, one on each car where it was; the AI car (only traps
            // hurt it here: my car doesn't attack) is hit, trap damage from the server
            Frames(() => watch(Shown("_obj_SceneTrap_Meteorite")));
            Assert.True(Shown("_obj_SceneTrap_Meteorite"));
            int hp = ai.GetCurrHP();
            Frames(() => watch(ai.GetCurrHP() < hp));
            Assert.Equal(0, (hp - ai.GetCurrHP()) % 20);

            // a knock-out: the killer's and the victim's names in the battle tip
            ai.OnSendCarDie(me.CarData.playerid);
            Frames(() => watch(Shown("_lblKillContent3") && Text("_lblKillContent3") == ai.CarData.username));
            Assert.Equal(me.CarData.username, Text("_lblKillContent1"));

            // then the bubble, the cane ball, the time bomb, the rolling ball and the cyclone at their rows' places
            Frames(() => watch(comes != null));
            Assert.Equal(new Vector3(25, 0, 25), comes);
            Frames(() => World("effect_longjuanfeng(Clone)") != null);
            Assert.NotNull(World("SepaTakraw_1"));
            Assert.NotNull(World("dingshizhadan(Clone)"));
            Assert.Equal(25f, World("GrounderBall_parent").transform.position.z, 0);   // rolling along x from 5

            NetRequest.Send_ExitBattle_Msg();
            Frames(() => Shown("entertainmentbtn"));
        }
        finally
        {
            map.cycle = cycle;
            for (int i = 0; i < incidents.Length; i++) incidents[i].time = times[i];
        }
    }

    [Fact]
    public void ACarTheBubbleLiftsStaysInsideTheWalls()
    {
        LevelincidentData bubble = SingletonTable<LevelincidentDataManager>.Instance.GetAllItem().Single(i => i.effect_id == 408);
        float time = bubble.time;
        bubble.time = 1;
        try
        {
            Menu();
            OneOnOne(OperationType.Joystick);   // my car stands until the joystick drives it
            CarEventLogic me = Logic.CarOwner;
            Logic.GetCars().Single(c => c != me).SetCarDeath(true);
            Frames(() => World("effect_bubble(Clone)") != null);
            Transform car = me.CarData.entity.transform;
            foreach (Transform t in new[] { car, me.m_CarBehaviour.m_VirtualCarMove.transform }) t.position = new Vector3(25, t.position.y, 25);
            Frames(() => car.position.y > 4);
            // lifted, driven on south (its nose) into the wall: the wall stops it up there
            Player.Command("drag easyTouchZone 0 100 3", Console.Out);
            Assert.True(car.position.y > 4);
            Assert.InRange(car.position.z, 0f, 5f);
            NetRequest.Send_ExitBattle_Msg();
            Frames(() => Shown("entertainmentbtn"));
        }
        finally
        {
            bubble.time = time;
        }
    }

    [Fact]
    public void ACareerLevelsSecondWaveComesWhenTheFirstIsKnockedOut()
    {
        Menu();
        lock (server.Sync) Acc.CurLevelId = 105;
        NetRequest.Send_Enter_CpyLevel(105);   // 1-5: three enemies in three waves
        Frames(() => Logic != null && Logic.bGameBegin);
        Frames(() => Shown("_lblWave"));
        Frames(() => Text("_lblWave") == "第1/3波敌人");
        Assert.Equal("第1/3波敌人", Text("_lblWave"));
        CarEventLogic me = Logic.CarOwner, first = Logic.GetCars().Single(c => c != me);
        first.OnSendCarDie(me.CarData.playerid);
        Frames(() => Text("_lblWave") == "第2/3波敌人");
        Assert.Equal("第2/3波敌人", Text("_lblWave"));
        Frames(() => Logic.GetCars().Count(c => c != me && !c.m_CarDeath) == 1);
        Assert.Single(Logic.GetCars(), c => c != me && !c.m_CarDeath);
        NetRequest.Send_ExitBattle_Msg();
        Frames(() => !CoreGame.Instance.InBattle());
    }

    // with two cars in the lineup, the second comes in once the first is knocked out, at the map's start point, and stays
    // the player's car when the first is removed (after its death hop): it plays on and hits the enemy
    [Fact]
    public void ACareerLineupsNextCarComesInAtTheStartPointAndPlaysOn()
    {
        Menu();
        lock (server.Sync) { Acc.CurLevelId = 105; server.AddCar(Acc, 1002); Acc.Car1 = Acc.CarId; Acc.Car2 = 1002; }
        Click("copybtn");
        Frames(() => Player.Find("_levelObjLst4")?.GetComponent<UILevelItem>()._bOpen == true);
        foreach (string b in new[] { "_levelObjLst4/_btnClick", "_objOkBtn", "Btn_StartCheckpoint" }) { Frames(() => Shown(b)); Click(b); }
        Frames(() => Logic != null && Logic.bGameBegin);
        CarEventLogic first = Logic.CarOwner, enemy = Logic.GetCars().Single(c => c != first);
        KnockOut(enemy, first);
        System.Threading.Thread.Sleep(3000);   // no frames meanwhile (as the start between typed commands): the death hop waits
        Frames(() => Logic.CarOwner != null && Logic.CarOwner != first);
        Engine.Run(1);
        CarEventLogic next = Logic.CarOwner;
        Assert.NotNull(next);
        Assert.DoesNotContain(first, Logic.GetCars());
        Assert.Equal((1002, 25f, 25f), (next.CarData.carid, next.CarData.pos_x, next.CarData.pos_z));   // map 100001's start point
        KnockOut(next, enemy);
        Assert.Same(next, Logic.CarOwner);
        foreach (string b in new[] { "quitbureaubtn", "ExitCouncilBtn", "Btn_ExitBureau" }) { Frames(() => Shown(b)); Click(b); }
        Frames(() => Shown("_objCloseBtn"));
        Engine.Run(1);
        Click("_objCloseBtn");
    }
}
