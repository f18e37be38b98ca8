/*
 * Drives the garage's car and skill level-up windows by clicks against the in-process server, then
 * checks that the server's record (Acc) and the client's state (Me) agree. Open walks from the
 * main menu into a window, closing any windows still open first. Give writes materials and gold
 * into the server record under its lock, pushes them to the client and waits until the client has
 * them. The car test goes from refusal with no materials, to one gold short, to an upgrade that
 * matches the shown gains.
 */
using System;
using UnityEngine;
using Xunit;
using ZalviTix;

// Car and skill level-up from the garage (UICarLevelUpView, UICarSkillLevelUpView) against the in-process server stand-in
[Collection("MyNetWork")]
public class CarLevelUpTests : GameTest
{
    public CarLevelUpTests(GameServerFixture fixture) : base(fixture) { }

    /// <summary>
    /// Reads a label as an int with any leading '+' dropped, so "+12" gives 12.
    /// </summary>
    static int Num(string name) => int.Parse(Text(name).TrimStart('+'));
    /// <summary>
    /// Reads under server.Sync because the server side runs alongside the test.
    /// </summary>
    stMyCar Car { get { lock (server.Sync) return Acc.Cars[1001]; } }

    /// <summary>
    /// Static, so the new player is made only once and later tests carry on with that account.
    /// </summary>
    static bool started;

    // a new player's way to the garage (main menu myCarbtn), then to the window behind `button`
    static void Open(string button, string window)
    {
        if (!started)
        {
            started = true;
            NewPlayer("Tuner", () => Shown("myCarbtn"));
            Engine.Run(1);
        }
        // Closes whatever an earlier test or the login left open, so the myCarbtn click reaches
        // the menu.
        foreach (string w in new[] { "UIMessageView(Clone)/OKbtn", "UINoticeView(Clone)/Btn_Close", "closeSecond", "UIMyPersonalCarView(Clone)/btnBack" })
            if (Shown(w)) { Click(w); Engine.Run(1); }
        Click("myCarbtn");
        // A filled skill name shows the garage has loaded its car.
        Frames(() => Shown("lblSkillName1") && Text("lblSkillName1") != "");
        Click(button);
        Frames(() => Shown(window));
    }

    /// <summary>
    /// idNum holds id and count pairs: Give(10, 5, 2) sets material 5 to 2 and gold to 10. The wait
    /// checks only the first pair.
    /// </summary>
    void Give(int gold, params int[] idNum)
    {
        lock (server.Sync) { for (int i = 0; i < idNum.Length; i += 2) Acc.Materials[idNum[i]] = idNum[i + 1]; Acc.Gold = gold; }
        // The client sees none of these changes until this sync and the token are sent.
        server.Send(Acc, PACKID.S2C_SYN_MY_MATERIAL, server.MyMaterials(Acc));
        server.SendToken(Acc);
        Frames(() => Me.gold == gold && Me.GetSingleMaterialCount(idNum[0]) == idNum[1]);
    }

    [Fact]
    public void ACarLevelUpPaysTheShownCostAndRaisesTheRecordByTheShownGains()
    {
        Open("carupgradebtn", "UICarLevelUp(Clone)/_lblCostGold");
        Assert.Equal("2", Text("_lblAddLevel"));
        Click("_btnOK");                                  // no materials: refused on the client
        Frames(() => Shown("lblMessageHavebtn"));
        Assert.Equal("Not enough upgrade materials", Text("lblMessageHavebtn"));
        Assert.Equal(1, Car.level);

        CarlevelConfig next = SingletonTable<CarlevelDataManager>.Instance.GetItem(2);
        int[] a = Tables.Ints(next.materialA), b = Tables.Ints(next.materialB);
        Give(next.gold - 1, a[0], a[1], b[0], b[1]);
        // Reopened, the window reads the new counts, so material A shows "have/need".
        Open("carupgradebtn", "UICarLevelUp(Clone)/_lblCostGold");
        Assert.Equal(a[1] + "/" + a[1], Text("_lblCardCount_1"));
        Click("_btnOK");                                  // one gold short: the prompt, no request
        Frames(() => Shown("goldNoEnough"));
        Assert.True(Shown("goldNoEnough") && Car.level == 1);
        Click("Btn_PromPtBoxExit");

        // Five gold above the cost, so exactly 5 should remain after paying.
        Give(next.gold + 5, a[0], a[1], b[0], b[1]);
        // The expected stats are read as current plus shown gain before the click.
        int hp = Num("_lblCurBlood") + Num("_lblAddBlood"), power = Num("_lblCurPower") + Num("_lblAddPower");
        int mp = Num("_lblCurEnergy") + Num("_lblAddEnergy"), speed = Num("_lblCurSpeed") + Num("_lblAddSpeed");
        Assert.True(Num("_lblAddSpeed") > 0);             // car_attribute's levelVel is a whole step: the speed rises
        Click("_btnOK");
        Frames(() => Text("_lblCurLevel") == "2" && Text("lblLevel") == "2");
        Assert.Equal(new[] { 2, hp, power, mp, speed }, new[] { Car.level, (int)Car.baseHP, (int)Car.baseHurt, (int)Car.baseMP, (int)Car.baseSpeed });
        Assert.Equal(hp.ToString(), Text("_lblCurBlood"));
        Assert.Equal(5, Acc.Gold);
        Assert.Equal(0, Acc.Material(a[0]));
        Assert.Equal(0, Me.GetSingleMaterialCount(a[0]));  // used up: the client's count drops to 0 too
        Assert.Equal("3", Text("_lblAddLevel"));
    }

    [Fact]
    public void ASkillLevelUpMovesTheSkillToItsNextRow()
    {
        Open("skillstrengthenbtn", "UICarSkillLevelUp(Clone)/_lblSkillName");
        SkillConfig row = SingletonTable<SkillConfigManager>.Instance.GetItem(Car.skill1Level);
        Assert.Equal(row.name, Text("_lblSkillName"));
        int[] a = Tables.Ints(row.materialA), b = Tables.Ints(row.materialB), c = Tables.Ints(row.materialC);
        // Exactly the row's gold, so the record should be left with 0.
        Give(row.gold, a[0], a[1], b[0], b[1], c[0], c[1]);
        Open("skillstrengthenbtn", "UICarSkillLevelUp(Clone)/_lblSkillName");
        Click("_btnOK");
        string next = SingletonTable<SkillConfigManager>.Instance.GetItem(row.nextlevel).name;
        Frames(() => Text("_lblSkillName") == next && Text("lblSkillName1") == next);
        Assert.Equal(row.nextlevel, Car.skill1Level);
        Assert.Equal(0, Acc.Gold);
        Assert.Equal(next, Text("_lblSkillName"));
        Assert.Equal(next, Text("lblSkillName1"));
    }
}
