using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZalviTix;

// What lies on an entertainment battle's ground (in-process server): the map's gems and their gains, the battle level-up's
// skill choice (also after one left open), question boxes and their buffs, the gems a dead car drops, a near skill's target
[Collection("MyNetWork")]
public class BattleItemsTests : GameTest
{
    public BattleItemsTests(GameServerFixture fixture) : base(fixture) { }

    static GameObject[] Gems(string kind) { return GemstoneManager.Instance().m_GemstoneLst.Values.Where(g => g.activeSelf && g.name == kind).ToArray(); }

    // my car (and the virtual car it follows) put onto the object: its trigger (Gemstone/TreasureBox) reports it eaten
    static void DriveOnto(CarEventLogic me, GameObject item)
    {
        Vector3 at = item.transform.position;
        Frames(() =>
        {
            foreach (Transform t in new[] { me.CarData.entity.transform, me.m_CarBehaviour.m_VirtualCarMove.transform }) t.position = new Vector3(at.x, t.position.y, at.z);
            return !item.activeSelf || item.transform.position != at;
        });
    }

    static bool started;

    static void EnterBattle()
    {
        if (!started) { started = true; NewPlayer("Gatherer", () => Shown("lblplayername")); }
        Frames(() => Shown("entertainmentbtn"));
        Player.Command("wait 1", Console.Out);
        OneOnOne(OperationType.Joystick);   // my car stands until moved (touch mode cruises over gems)
        Frames(() => GemstoneManager.Instance().m_GemstoneLst.Count == 8);
        Logic.GetCars().Single(c => c != Logic.CarOwner).SetCarDeath(true);   // the AI seat, driven by this client, stands too: it would race my car to the items and shoot it
    }

    [Fact]
    public void GemsBoxesLevelUpAndDropsInAnEntertainmentBattle()
    {
        EnterBattle();
        CarEventLogic me = Logic.CarOwner;
        // the map's gems (map_info gemstones) lie on the road inside the walls, named by their map_stone Type
        Assert.Equal(new[] { "1", "1", "1", "2", "2", "3", "3", "3" }, GemstoneManager.Instance().m_GemstoneLst.Values.Select(g => g.name).OrderBy(n => n));
        Assert.All(GemstoneManager.Instance().m_GemstoneLst.Values, g => Assert.InRange(g.transform.position.x, 5, 45));

        // a question box: its buff shows on the car and ends after the buff row's time
        Frames(() => TreasureBoxManager.Instance().getTreasureBoxs().Count == 3 && TreasureBoxManager.Instance()._TreasureBoxDatas.Count == 0);
        GameObject box = TreasureBoxManager.Instance().getTreasureBoxs().Values.First();
        DriveOnto(me, box);
        Frames(() => me.CarData.entity.GetComponentsInChildren<Transform>().Any(t => t.name.StartsWith("buff_")));
        Assert.Equal(10000, box.transform.position.x);
        Frames(() => !me.CarData.entity.GetComponentsInChildren<Transform>().Any(t => t.name.StartsWith("buff_")) && me.m_DealBuffLogic.Getbuffvelvalue() == 0);
        Assert.DoesNotContain(me.CarData.entity.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("buff_"));
        Assert.Equal(0f, me.m_DealBuffLogic.Getbuffvelvalue());

        // a blue gem (102: MP 20, exp 50) after a missile: the MP comes back and the gem goes
        SkillConfig missile = SingletonTable<SkillConfigManager>.Instance.GetItem(me.CarData.skills[1]);
        NetRequest.Send_Release_Skill_Msg(me.CarData.playerid, missile.ID);
        Frames(() => me.GetCurrMP() < me.CarData.maxmp);
        int mp = me.GetCurrMP();
        GameObject blue = Gems("3")[0];
        DriveOnto(me, blue);
        Frames(() => !blue.activeSelf && me.GetCurrMP() > mp && me.CarData.exp > 0);
        Assert.False(blue.activeSelf);
        Assert.Equal(Math.Min(me.CarData.maxmp, mp + 20), me.GetCurrMP());
        Assert.Equal(50, me.CarData.exp);

        // a big gem (103: exp 100) reaches level 2: the level row's skills are offered; the chosen one joins the car
        GameObject big = Gems("2")[0];
        DriveOnto(me, big);
        Frames(() => !big.activeSelf && me.CarData.level == 2 && Shown("skillBattleList0"));
        Assert.Equal(2, me.CarData.level);
        Frames(() => Shown("skillBattleList1/SkillName"));
        Click("skillBattleList1/clickObj");
        Frames(() => !Shown("skillBattleList0"));
        Assert.False(Shown("skillBattleList0"));
        Assert.Contains(902, me.CarData.skills);

        // my death drops the gems I ate (the blue and the big one among them) around my car
        int gems = GemstoneManager.Instance().m_GemstoneLst.Count;
        me.OnSendCarDie(0);
        Frames(() => GemstoneManager.Instance().m_GemstoneLst.Count > gems);
        Assert.Contains("2", GemstoneManager.Instance().m_GemstoneLst.Values.Skip(gems).Select(g => g.name));
        Assert.Contains("3", GemstoneManager.Instance().m_GemstoneLst.Values.Skip(gems).Select(g => g.name));
        NetRequest.Send_ExitBattle_Msg();
    }

    // a skill choice still open when a battle ends (the first ends with none queued) holds back no later battle's choice
    [Fact]
    public void ASkillChoiceLeftOpenAtABattlesEndDoesNotHoldBackTheNextOne()
    {
        EnterBattle();
        for (int battle = 0; battle < 3; battle++)
        {
            if (battle > 0)
            {
                CarEventLogic me = Logic.CarOwner;
                foreach (GameObject gem in new[] { Gems("3")[0], Gems("2")[0] }) DriveOnto(me, gem);
                Frames(() => me.CarData.level == 2 && Shown("skillBattleList0"));
                Assert.True(Shown("skillBattleList0"));
            }
            NetRequest.Send_ExitBattle_Msg();
            if (battle < 2) EnterBattle();
        }
    }

    // Ram (41: near, one target) cast beside the standing AI car hits that car, though the caster comes first in the car list
    [Fact]
    public void RamHitsTheCarBesideItNotItsCaster()
    {
        EnterBattle();
        CarEventLogic me = Logic.CarOwner, ai = Logic.GetCars().Single(c => c != me);
        Assert.Same(me, Logic.GetCars()[0]);
        foreach (Transform t in new[] { me.CarData.entity.transform, me.m_CarBehaviour.m_VirtualCarMove.transform }) t.position = ai.CarData.entity.transform.position + new Vector3(2, 0, 0);
        int hp = ai.GetCurrHP();
        NetRequest.Send_Release_Skill_Msg(me.CarData.playerid, 41);
        Frames(() => ai.GetCurrHP() < hp);
        Assert.True(ai.GetCurrHP() < hp);
        NetRequest.Send_ExitBattle_Msg();
    }
}
