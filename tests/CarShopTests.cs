using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZalviTix;

// Car shop, car exchange and garage (UICarsShopView, UICarExchangeView, UIMyPersonalCarView) against the in-process server stand-in
[Collection("MyNetWork")]
public class CarShopTests : GameTest
{
    public CarShopTests(GameServerFixture fixture) : base(fixture) { }

    static bool started;

    // a new player's way to the car shop (from the main menu's carparkbton)
    static void Shop()
    {
        if (!started)
        {
            started = true;
            NewPlayer("Shopper", () => Shown("myCarbtn"));
            Engine.Run(1);
        }
        foreach (string w in new[] { "UINoticeView(Clone)/Btn_Close", "UICarExchangeView(Clone)/btnBack", "UIMyPersonalCarView(Clone)/btnBack", "UICarsShopView(Clone)/btnBack" })
            if (Shown(w)) { Click(w); Engine.Run(1); }
        Click("carparkbton");
        Frames(() => Shown("UICarsShopView(Clone)/lblCarName") && Text("lblCarName") != "");
    }

    [Fact]
    public void APurchaseReachesTheGarageAndCanGoOut()
    {
        Shop();
        Click("rightArrowbtn");                          // balance tab: Car 1 (owned), Car 4 for 20 diamonds
        Frames(() => Text("lblCarName") == "Car 4");
        Click("purchasebtn");
        Frames(() => Shown("Btn_Surebuy"));
        Click("Btn_Surebuy");
        Frames(() => Me.GetAllCars().ContainsKey(1004) && Me.diamond == 0 && Shown("effect_carshop(Clone)"));
        Assert.Equal(0, Me.diamond);
        Assert.True(Acc.Cars.ContainsKey(1004));
        Assert.True(Shown("carmanagebtn") && !Shown("purchasebtn"));

        Click("carmanagebtn");
        Frames(() => Shown("punchingbtn") || Player.Find("ItemGrid/MyCarItem(Clone)/NormalItem") != null);
        Assert.Equal("Dash Lv1", Text("lblSkillName1"));   // skill rows come from the car's stMyCar
        Engine.Run(1);
        string card = "MyCarItem(Clone)#" + (Me.GetAllCars().Count - 1);   // Car 4's: the battle car's card is MyCarItem, then the others as bought, then the plus card
        Click(card);
        Click(card + "/NormalItem/punchingbtn");
        Frames(() => Me.carID == 1004);
        Assert.Equal(1004, Acc.CarId);
        Assert.Equal(3001, Acc.Role);                    // Car 4 has no driver of its own (Car 1 has 3001): its table's, as a battle takes it
        Assert.Equal("car_4(Clone)", Player.Find("CarModelRoot").transform.GetChild(0).name);
    }

    [Fact]
    public void ACarBeyondTheGoldIsRefusedWithoutARequest()
    {
        Shop();
        Click("powerbtn");
        Frames(() => Text("lblCarName") == "Car 2");
        Assert.True(int.Parse(Text("lblcurrency")) > Me.gold);
        Click("purchasebtn");
        Frames(() => Shown("goldNoEnough"));
        Assert.True(Shown("goldNoEnough") && !Shown("Btn_Surebuy"));
        Click("Btn_PromPtBoxExit");
        Engine.Run(1);
        Assert.False(Acc.Cars.ContainsKey(1002));
    }

    [Fact]
    public void ExchangeTakesOneOfEachPartAndTheGoldAndIsRefusedShortOfAPart()
    {
        Shop();
        Click("bloodbtn");
        Frames(() => Text("lblCarName") == "Car 3");
        Click("assemblebtn");
        Frames(() => Shown("exchangebtn"));
        CarConvert row = SingletonTable<CarConvertManager>.Instance.GetItem(1003);
        int[] parts = { row.convertHead, row.convertBody, row.convertTail, row.convertChair, row.convertTire, row.convertLamp };
        Click("exchangebtn");                            // no parts: refused on the client
        Engine.Run(1);
        Assert.False(Shown("m_CarExchangePopupbox"));

        lock (server.Sync) { foreach (int p in parts) Acc.Materials[p] = p == parts[0] ? 2 : 1; Acc.Gold += row.convertGold; }
        server.Send(Acc, PACKID.S2C_SYN_MY_MATERIAL, server.MyMaterials(Acc));
        server.SendToken(Acc);
        Frames(() => Me.GetSingleMaterialCount(parts[5]) == 1);
        int gold = Acc.Gold;
        Click("UICarExchangeView(Clone)/btnBack");      // reopened, it draws the slots with the new counts
        Engine.Run(1);
        Click("assemblebtn");
        Frames(() => Shown("exchangebtn"));
        Click("exchangebtn");
        Frames(() => Shown("m_CarExchangePopupbox"));
        Click("m_CarExchangePopupbox/confirmbtn");
        Frames(() => Me.GetAllCars().ContainsKey(1003));
        Assert.True(Acc.Cars.ContainsKey(1003));
        Assert.Equal(gold - row.convertGold, Acc.Gold);
        Assert.Equal(1, Acc.Material(parts[0]));
        Assert.All(parts.Skip(1), p => Assert.Equal(0, Acc.Material(p)));
    }

    [Fact]
    public void TheMenusExchangeStepsThroughTheConversionCarsAndRefusesShortOfParts()
    {
        Shop();
        Click("UICarsShopView(Clone)/btnBack");
        Engine.Run(1);
        Click("carexchangebtn");                         // Car 1, the conversion table's first
        Frames(() => Shown("UICarExchangeView(Clone)") && Text("lblCarName") == "Car 1");
        Click("rightArrowbtn");
        Frames(() => Text("lblCarName") == "Car 2");
        Assert.True(Shown("exchangebtn") && !Shown("selloutbtn"));
        Assert.Equal("2000", Text("lblexccurrency"));
        Click("exchangebtn");                            // short of parts: message 49
        Frames(() => Shown("lblMessageEmptybtn"));
        Assert.Equal("Collect all the parts to exchange for this car", Text("lblMessageEmptybtn"));
        Assert.False(Shown("m_CarExchangePopupbox"));
    }
}
