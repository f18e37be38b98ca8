using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZalviTix;

// Material shop, lucky draw and gold shop (UIMaterialShopView, UIGoldShopView) against the in-process server stand-in
[Collection("MyNetWork")]
public class MaterialShopTests : GameTest
{
    public MaterialShopTests(GameServerFixture fixture) : base(fixture) { }

    // sets the record's money and tells the client, as a purchase elsewhere would
    void Money(int gold, int diamond)
    {
        // Acc takes server.Sync itself; the lock here is re-entered, so both balance writes and
        // the send to the client happen in one hold of the lock.
        lock (server.Sync) { Acc.Gold = gold; Acc.Diamond = diamond; server.SendToken(Acc); }
        // Waits until the client shows the new balances, so the test's clicks act on them and not
        // on the old ones.
        Frames(() => Me.gold == gold && Me.diamond == diamond);
    }

    // a new player's way to the main menu, once per fixture
    static void MainMenu()
    {
        // A later test finds the player still logged in from an earlier one and skips the login
        // window.
        if (Me != null && Me.bLogin) return;
        NewPlayer("Buyer", () => Shown("MaterialsMallbtn"));
        Engine.Run(1);
    }

    // the mall (it opens on the lucky tab) and a tab of it
    static void Mall(string tab)
    {
        MainMenu();
        // Clicks the mall button only when the view is not already open from an earlier test, then
        // picks the tab.
        if (!Shown("UIMaterialShopView(Clone)")) Click("MaterialsMallbtn");
        Frames(() => Shown("Btn_" + tab));
        Click("Btn_" + tab);
    }

    void BuyMaterial(int slot, int count)
    {
        // The slot picks the row MaterialShopItemList<slot>, counted from 0.
        Click("MaterialShopItemList" + slot + "/Btn_Buy_lv");
        Player.Command("type InputBuyNum " + count, Console.Out);
        Click("ConfirmBtn");
    }

    [Fact]
    public void ABatchOfMaterialIsPaidAndReachesTheRecord()
    {
        Mall("Material");
        Money(1000, 0);
        // This is read before buying because an earlier test may have bought this material
        // already.
        int had = Acc.Material(2001);
        Assert.Equal("Basic card", Text("MaterialShopItemList0/lb_itemname"));
        BuyMaterial(0, 3);
        // At 200 gold each, three cost 600, so 1000 gold drops to 400.
        Frames(() => Me.GetSingleMaterialCount(2001) == had + 3 && Me.gold == 400);
        Assert.Equal(had + 3, Acc.Material(2001));
        Assert.Equal(1000 - 3 * 200, Acc.Gold);
        Assert.Equal((had + 3).ToString(), Text("MaterialShopItemList0/lb_have"));
    }

    [Fact]
    public void ShortOfMoneyAPurchaseIsRefused()
    {
        Mall("Material");
        Money(300, 30);
        BuyMaterial(1, 1);                              // 500 gold: the client refuses
        Frames(() => Shown("goldNoEnough"));
        Assert.True(Shown("goldNoEnough"));
        Click("Btn_PromPtBoxExit");
        BuyMaterial(2, 2);                              // 2 x 20 diamonds: the typed count reaches the client's check, which refuses
        Frames(() => Shown("diamondNoEnough"));
        Assert.True(Shown("diamondNoEnough"));
        Click("Btn_PromPtBoxExit");
        // Neither refused purchase reached the server, so the record is unchanged.
        Assert.Equal(0, Acc.Material(2002) + Acc.Material(2003));
        Assert.Equal(300, Acc.Gold);
        Assert.Equal(30, Acc.Diamond);
    }

    [Fact]
    public void AnAmountBelowOneIsRefused()
    {
        Mall("Material");
        Money(1000, 0);
        int had = Acc.Material(2001);
        Frames(() => !Shown("lblMessageEmptybtn"));     // an earlier test's message has gone
        BuyMaterial(0, 0);                              // typed 0: the client sends no request
        Frames(() => Shown("lblMessageEmptybtn"));
        Assert.Equal(had, Acc.Material(2001));
        Assert.Equal(1000, Acc.Gold);
        Assert.Equal("Please enter a valid number", Text("lblMessageEmptybtn"));
    }

    [Fact]
    public void RefreshingTheComponentShopCostsWhatRefreshCostSays()
    {
        Mall("Component");
        Money(0, 100);
        for (int n = 1; n <= 3; n++)
        {
            // Row n of the cost table prices the n-th refresh.
            int cost = SingletonTable<RefreshCostDataManager>.Instance.GetItem(n).cost, diamond = Acc.Diamond;
            // A free refresh shows no price label, so the expected text is null then.
            string price = cost == 0 ? null : cost.ToString();
            Func<string> shownPrice = () => Shown("ls_refreshprice") ? Text("ls_refreshprice") : null;
            Frames(() => Shown("MaterialShopItemList5/lb_itemname") && shownPrice() == price);
            Assert.Equal(price, shownPrice());
            Assert.Equal(cost == 0, Shown("lb_Free"));
            Click("Btn_Refresh");
            // The server has counted the n-th refresh and the client's diamonds dropped by its
            // cost; a free one leaves them unchanged.
            Frames(() => Acc.ShopRefreshNum == n && Me.diamond == diamond - cost);
            Assert.Equal(diamond - cost, Acc.Diamond);
        }
    }

    [Fact]
    public void ALuckyDrawCostsItsPriceAndShowsTheServersPrize()
    {
        Mall("Lucky");
        Frames(() => Shown("Btn_startluck"));
        Money(1000, 0);
        // Engine.Paced is saved here and put back after the loop, so later tests keep the setting
        // they had.
        bool paced = Engine.Paced;
        Engine.Paced = false;
        for (int draw = 0; draw < 2; draw++)             // the day's free draw, then the first paid one
        {
            int num = Acc.RouletteNum, gold = Acc.Gold, diamond = Acc.Diamond;
            // The day's free draw costs nothing; after it, row RouletteNum + 1 of the cost table
            // prices the next draw.
            int cost = Acc.RouletteFreeUsed ? SingletonTable<RouletteCostDataManager>.Instance.GetItem(num + 1).cost : 0;
            var mats = SingletonTable<MaterialDataManager>.Instance.GetAllItem().ToDictionary(m => m.id, m => Acc.Material(m.id));
            Click("Btn_startluck");
            Frames(() => Shown("StartLuckEffect"));
            Engine.Run(6);
            Frames(() => Shown("Btn_luckexit"));
            string name = Text("SP_AwardItem/item/lblname"), count = Text("SP_AwardItem/item/lblnum");
            // Finds the prize from the labels: types 1 and 2 show fixed names and other types show
            // their table name; the count shows as "X" and the item count. Single fails unless
            // exactly one row matches.
            RouletteData prize = SingletonTable<RouletteDataManager>.Instance.GetAllItem().Single(r =>
                (r.type == 1 ? "金币" : r.type == 2 ? "钻石" : r.name) == name && "X" + r.itemcount == count);
            // Expected gold: the balance before, minus the cost, plus the count when the prize is
            // gold.
            Assert.Equal(gold - cost + (prize.type == 1 ? prize.itemcount : 0), Acc.Gold);
            Assert.Equal(diamond + (prize.type == 2 ? prize.itemcount : 0), Acc.Diamond);
            Assert.All(mats, m => Assert.Equal(m.Value + (prize.type == 3 && prize.itemid == m.Key ? prize.itemcount : 0), Acc.Material(m.Key)));
            Click("Btn_luckexit");
        }
        Engine.Paced = paced;
        Assert.Equal(1, Acc.RouletteNum);
    }

    [Fact]
    public void DiamondsBuyGoldAtTheTablesRateAcrossThePages()
    {
        MainMenu();
        Money(0, 25);
        Click("Btn_AddGold");
        Frames(() => Shown("GoldShopItemList1/Lb_convertNum"));
        Click("Btn_right");
        // After one page right, only the left arrow is shown.
        Assert.True(Shown("Btn_left") && !Shown("Btn_right"));
        Click("DiamondShopItemList0/Btn_Buy");          // real money: billing answers unpaid
        Click("Btn_Surebuy");
        Frames(() => Shown("lblMessageEmptybtn"));
        Click("Btn_left");
        Assert.True(Shown("Btn_right") && !Shown("Btn_left"));
        GoldShopData row = SingletonTable<GoldShopDataManager>.Instance.GetItem(2);
        for (int i = 0; i < 2; i++)                     // 25 diamonds pay for one offer of 20, not two
        {
            Click("GoldShopItemList1/Btn_Buy");
            Click("Btn_Surebuy");
            Engine.Run(0.5f);
            // Both rounds wait for one offer's price to be gone. The second purchase is refused,
            // so the balance stays at that value.
            Frames(() => Me.diamond == 25 - row.needNum);
        }
        // the second is refused and says so; its message goes before the next test
        Frames(() => Shown("lblMessageEmptybtn") && Text("lblMessageEmptybtn") == "Not enough gold or diamonds");
        Assert.Equal("Not enough gold or diamonds", Text("lblMessageEmptybtn"));
        Frames(() => !Shown("lblMessageEmptybtn"));
        Assert.Equal(25 - row.needNum, Acc.Diamond);
        // Gold started at 0, so it now holds the offer's converted gold plus its bonus.
        Assert.Equal(row.convertNum + row.giveNum, Acc.Gold);
        Assert.Equal(Acc.Gold, Me.gold);
    }
}
