/*
 * Drives the parts shop through its screens as a new player would, then checks both the client's
 * state (Me) and the server's record of the account (Acc). Shop creates the player only on its
 * first call, because the started flag is static. Every later call closes whatever covers the main
 * menu and reopens the shop, then waits for the list to fill. Tests therefore call it again after
 * editing the server record, so the client reads the new state. Listed reads the visible rows,
 * whose names are part ids, and the tests compare them with the fitting table.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZalviTix;

// Parts shop (UIPartsShopView, PartsShopCtrl, PartsShopCarModeCtrl) against the in-process server stand-in
[Collection("MyNetWork")]
public class PartsShopTests : GameTest
{
    public PartsShopTests(GameServerFixture fixture) : base(fixture) { }

    static string[] Listed()
    {
        Transform list = Player.Find("m_UIWrapContent").transform;
        // Only active children count, so hidden rows under the list are ignored; the names come
        // back in child order, and callers parse them as part ids.
        return Enumerable.Range(0, list.childCount).Select(list.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
    }

    /// <summary>
    /// Static, so it outlives the per-test class instances, and only the first Shop call makes a
    /// player.
    /// </summary>
    static bool started;

    // a new player's way to the parts shop (main menu's partsshopbtn), on the shop's list
    static void Shop()
    {
        if (!started)
        {
            started = true;
            NewPlayer("Fitter", () => Shown("partsshopbtn"));
            Engine.Run(1);
        }
        // Each overlay that may sit on the menu is closed only if it is showing: a notice, a
        // prompt box, or a shop left open by an earlier test.
        foreach (string w in new[] { "UINoticeView(Clone)/Btn_Close", "Btn_PromPtBoxExit", "UIPartsShopView(Clone)/btnBack" })
            if (Shown(w)) { Click(w); Engine.Run(1); }
        Click("partsshopbtn");
        // Returns once the list has at least one visible row.
        Frames(() => Shown("m_UIWrapContent") && Listed().Length > 0);
    }

    [Fact]
    public void EachTabListsThePartsOfItsName()
    {
        Shop();
        foreach (var (tab, type, name) in new[] { ("Btn_Character", PartsType.Character, "Driver"), ("Btn_Engine", PartsType.Engine, "Engine"),
            ("Btn_Balloon", PartsType.Balloon, "Balloon"), ("Btn_Accelerate", PartsType.Accelerate, "Booster"),
            ("Btn_Decorate", PartsType.Decorate, "Decoration"), ("Btn_Headdress", PartsType.Headdress, "Hat") })
        {
            Click(tab);
            Engine.Run(0.5f);
            // The expected ids are the fitting table rows of this tab's type that have insale set
            // to 1.
            int[] rows = SingletonTable<FittingDataManager>.Instance.GetAllItem().Where(f => f.type == (int)type && f.insale == 1).Select(f => f.id).ToArray();
            // Both sides are sorted, so the list's order does not matter, only which ids it shows
            // and how many.
            Assert.Equal(rows.OrderBy(i => i), Listed().Select(int.Parse).OrderBy(i => i));
            // Every listed part's table name must begin with the tab's word; for example, the
            // Btn_Headdress rows must be named "Hat...".
            Assert.All(Listed(), id => Assert.StartsWith(name, SingletonTable<FittingDataManager>.Instance.GetItem(int.Parse(id)).name));
        }
    }

    [Fact]
    public void APartBeyondTheDiamondsIsRefused()
    {
        Shop();
        Click("Btn_Headdress");
        Engine.Run(0.5f);
        FittingData dear = SingletonTable<FittingDataManager>.Instance.GetItem(3102);
        // Precondition: 3102 costs diamonds (token non-zero) and its price exceeds the player's
        // diamonds, or the refusal below would not be exercised.
        Assert.True(dear.token != 0 && dear.price > Me.diamond);
        // In the shop a row's controls sit under "<id>/nome"; in the owned-parts view opened by
        // Btn_meCatpark they sit under "<id>/me".
        Click("3102/nome/Btn_buy");
        Frames(() => Shown("diamondNoEnough"));
        Assert.False(Shown("Btn_Surebuy"));
        int diamond = Me.diamond;
        // The buy request is sent directly, skipping the client's own check, so the server's
        // answer is tested as well.
        NetRequest.Send_Buy_Car_Fitting(Me.carID, 3102);   // the server refuses it too, and the refusal shows its sentence
        Frames(() => Shown("lblMessageEmptybtn"));
        Assert.Equal("Not enough gold or diamonds", Text("lblMessageEmptybtn"));
        Assert.False(Acc.Fittings.ContainsKey(3102));
        Assert.Equal(diamond, Acc.Diamond);
    }

    [Fact]
    public void ABoughtHatIsLoadedOntoTheCarAndUnloaded()
    {
        Shop();
        Click("Btn_Headdress");
        Engine.Run(0.5f);
        int gold = Me.gold;
        Click("3101/nome/Btn_buy");
        Frames(() => Shown("Btn_Surebuy"));
        Click("Btn_Surebuy");
        Frames(() => Shown("3101/nome/Btn_unbuy"));
        // 3101 is expected to cost 800 gold, and both the client and the server record must drop
        // by that amount.
        Assert.Equal(gold - 800, Me.gold);
        Assert.Equal(gold - 800, Acc.Gold);

        Click("Btn_meCatpark");
        Engine.Run(0.5f);
        Click("Btn_Headdress");
        Engine.Run(0.5f);
        // Btn_unequipment on an owned row fits the part, and the hat model hat_1(Clone) then
        // appears on the car.
        Click("3101/me/Btn_unequipment");
        Frames(() => Shown("hat_1(Clone)"));
        int[] slots = Acc.Cars[Me.carID].fittings;
        Assert.Equal(3101, slots[slots.Length - 1]);   // the hat slot is the last, read by the car views after the driver
        // The client's copy of the car must agree with the server's slot.
        Assert.Equal(3101, Me.GetSingleCar(Me.carID).fittings[slots.Length - 1]);
        Assert.True(Shown("3101/me/Btn_Unload"));

        Click("3101/me/Btn_Unload");
        // Unloading removes the model; the server clears the slot and sets the part's carid to 0.
        Frames(() => !Shown("hat_1(Clone)"));
        Assert.DoesNotContain(3101, Acc.Cars[Me.carID].fittings);
        Assert.Equal(0, Acc.Fittings[3101].carid);
        Assert.True(Shown("3101/me/Btn_unequipment"));
    }

    [Fact]
    public void ADriverFittedOverAnotherFreesTheOldOnesRow()
    {
        Shop();
        // old is the driver in slot 0; drv is the first of 3001–3003 the account does not own, and
        // First throws if it owns all three.
        int old = Acc.Cars[Acc.CarId].fittings[0], drv = new[] { 3001, 3002, 3003 }.First(id => !Acc.Fittings.ContainsKey(id));
        lock (server.Sync) Acc.Fittings[drv] = new stMyFitting { id = drv, type = 1 };
        // Reopening makes the client read the part list again, now including drv.
        Shop();
        Click("Btn_meCatpark");
        Engine.Run(0.5f);
        Click("Btn_Character");
        Engine.Run(0.5f);
        Click(drv + "/me/Btn_unequipment");
        Frames(() => Me.GetSingleCar(Me.carID).fittings[0] == drv);
        Assert.Equal(drv, Acc.Cars[Acc.CarId].fittings[0]);
        Assert.True(Shown(old + "/me/Btn_unequipment"));   // the part taken off is told too: its row offers fitting again
    }

    [Fact]
    public void APartWhoseTimeIsOutLeavesTheCarAtOnce()
    {
        Shop();
        lock (server.Sync)
        {
            // Puts 3102 on the car in slot 5, with an expiry of the server's current time, so it
            // is already out when next read.
            Acc.Fittings[3102] = new stMyFitting { id = 3102, type = 6, carid = Acc.CarId };
            Acc.Cars[Acc.CarId].fittings[5] = 3102;
            Acc.FittingExpire[3102] = GameServer.Now();
        }
        Shop();
        Engine.Run(1);
        Assert.DoesNotContain(3102, Me.GetSingleCar(Me.carID).fittings);   // the car list the shop asks for first has it off
        // The server has also dropped the part from the account's owned fittings, and its model is
        // gone.
        Assert.False(Shown("hat_2(Clone)"));
        Assert.False(Acc.Fittings.ContainsKey(3102));
    }
}
