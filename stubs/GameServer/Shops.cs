// Stand-in for the game's server: garage, car/part/material/gold shops, upgrades, conversions, roulette and (unpaid) recharges.
using System;
using System.Linq;
using ZalviTix;

public partial class GameServer
{
    // Slots of stMyCar.fittings by fitting type (FittingDataType): driver first, hat last as the car model views read them,
    // in battledata's order role, engine, ballon, accelerate, decorate, headdress (Battle.PlayerCar).
    static readonly int[] SlotTypes = { 1, 2, 3, 4, 5, 6 };

    void RegisterShops()
    {
        On<c2s_getshop>(PACKID.C2S_GETSHOP, (a, m) => { shopdata[] l = Tables.CarShop.GetAllItem().Select(c => Shop(a, c)).ToArray(); Send(a, PACKID.S2C_SHOPINFO, new s2c_shopinfo { cnt = (uint)l.Length, lst = l }); });
        On<c2s_getmecar>(PACKID.C2S_GETMECAR, (a, m) => Send(a, PACKID.S2C_SYN_MY_CARS, MyCars(a)));
        On<c2s_get_car_all_fitting>(PACKID.C2S_GET_CAR_ALL_FITTING, (a, m) => Send(a, PACKID.S2C_SYN_MY_FITTING, MyFittings(a)));
        On<c2s_buycar>(PACKID.C2S_BUYCAR, (a, m) =>
        {
            CarShop row = Tables.CarShop.GetItemByCarId(m.carid);
            if (row == null || a.Cars.ContainsKey(m.carid)) { Refuse(a, PACKID.S2C_BUYCAR, 30); return; }
            if (!Pay(a, row.tokenType, row.price, PACKID.S2C_BUYCAR)) return;
            AddCar(a, m.carid);
            Send(a, PACKID.S2C_BUYCAR, null, 1001);   // NetBuySucceed first: the shop then takes the next car list as the purchase
            Send(a, PACKID.S2C_SYN_MY_CARS, MyCars(a));
            Send(a, PACKID.S2C_SYN_MY_FITTING, MyFittings(a));
            Send(a, PACKID.S2C_BUYCAR, new s2c_buycar { shop = Shop(a, row) });
            SendReddot(a);
        });
        On<c2s_gobattler>(PACKID.C2S_GOBATTLER, (a, m) =>
        {
            if (!a.Cars.TryGetValue(m.carid, out stMyCar car)) { Refuse(a, PACKID.S2C_CAR_OUT, 30); return; }
            a.CarId = m.carid;
            a.Role = car.fittings[0] != 0 ? car.fittings[0] : Tables.CarAttr.GetItem(m.carid).role;   // a car without a driver plays with its table's (as in battle)
            Send(a, PACKID.S2C_CAR_OUT, new syn_car_out { carid = m.carid });
        });
        On<c2s_buy_fitting>(PACKID.C2S_BUY_FITTING, (a, m) =>
        {
            FittingData row = Tables.Fitting.GetItem(m.fittingid);
            if (row == null || row.insale == 0 || (a.Fittings.ContainsKey(m.fittingid) && row.day == 0)) { Refuse(a, PACKID.S2C_SYN_BUY_FITTING, 30); return; }
            if (!Pay(a, row.token, row.price, PACKID.S2C_SYN_BUY_FITTING)) return;
            int carid = a.Fittings.TryGetValue(m.fittingid, out stMyFitting old) ? old.carid : 0;
            AddFitting(a, m.fittingid, row.day);
            AddTask(a, 5, 1);
            Send(a, PACKID.S2C_SYN_BUY_FITTING, new s2c_syn_buy_fitting { fit = Fit(a, m.fittingid, carid) });
        });
        On<c2s_load_fitting>(PACKID.C2S_LOAD_FITTING, (a, m) => LoadFitting(a, m.carid, m.fittingid, true));
        On<c2s_unload_fitting>(PACKID.C2S_UNLOAD_FITTING, (a, m) => LoadFitting(a, m.carid, m.fittingid, false));
        On<c2s_car_levelup>(PACKID.C2S_CAR_LEVELUP, CarLevelUp);
        On<c2s_car_skill_levelup>(PACKID.C2S_CAR_SKILL_LEVELUP, SkillLevelUp);
        On<c2s_buy_material>(PACKID.C2S_BUY_MATERIAL, BuyMaterial);
        On<c2s_get_material_shop>(PACKID.C2S_GET_MATERIAL_SHOP, (a, m) => Send(a, PACKID.S2C_SYN_MATERIAL_SHOP, MaterialShop(a)));
        On<c2s_refresh_material_shop>(PACKID.C2S_REFRESH_MATERIAL_SHOP, (a, m) =>
        {
            MaterialShop(a);
            RefreshCostData cost = Tables.RefreshCost.GetItem(a.ShopRefreshNum + 1) ?? Tables.RefreshCost.GetAllItem().Last();
            if (!Pay(a, 1, cost.cost, PACKID.S2C_SYN_MATERIAL_SHOP)) return;
            a.ShopRefreshNum++;
            a.ShopItems = null;
            Send(a, PACKID.S2C_SYN_MATERIAL_SHOP, MaterialShop(a));
        });
        On<c2s_convert_car>(PACKID.C2S_CONVERT_CAR, (a, m) => Convert(a, m.carid, true));
        On<c2s_convert_gold>(PACKID.C2S_CONVERT_GOLD, (a, m) => Convert(a, m.carid, false));
        On<c2s_get_roulette_info>(PACKID.C2S_GET_ROULETTE_INFO, (a, m) => Send(a, PACKID.S2C_SYN_ROULETTE_INFO, RouletteInfo(a)));
        On<c2s_roulette_ballot>(PACKID.C2S_ROULETTE_BALLOT, Roulette);
        On<c2s_recharge>(PACKID.C2S_RECHARGE, Recharge);
    }

    /// <summary>Takes a price in gold (token 0) or diamonds; refuses with 1003 (NetMoneyNotEnough) when short.</summary>
    public bool Pay(Account a, int token, int price, PACKID reply)
    {
        if ((token == 0 ? a.Gold : a.Diamond) < price) { Refuse(a, reply, 1003); return false; }
        if (token == 0) a.Gold -= price; else a.Diamond -= price;
        if (price != 0) SendToken(a);
        return true;
    }

    public void SendToken(Account a) { Send(a, PACKID.S2C_PLAYERTOKEN, new s2c_player_token { gold = a.Gold, diamond = a.Diamond }); }

    shopdata Shop(Account a, CarShop c)
    {
        return new shopdata { carid = c.carid, have = a.Cars.ContainsKey(c.carid) ? 1 : 0, buytype = c.tokenType, num = c.price, second = int.MaxValue };
    }

    /// <summary>A new car at level 1 with its table skills and its driver (car_attribute.role) loaded.
    /// skill1Level/skill2Level hold the car's current skill rows (ids), as the garage and skill views look them up.</summary>
    public stMyCar AddCar(Account a, int carid)
    {
        BumperCarAttribute attr = Tables.CarAttr.GetItem(carid);
        int[] skills = Tables.Ints(attr.skills);
        stMyCar car = new stMyCar { carid = carid, level = 1, skill1Level = skills.ElementAtOrDefault(0), skill2Level = skills.ElementAtOrDefault(1), count = (uint)SlotTypes.Length, fittings = new int[SlotTypes.Length], buytime = Now() };
        a.Cars[carid] = car;
        CarStats(car);
        if (Tables.Fitting.GetItem(attr.role) != null)
        {
            if (!a.Fittings.ContainsKey(attr.role)) AddFitting(a, attr.role, 0);
            if (a.Fittings[attr.role].carid == 0) { car.fittings[0] = attr.role; a.Fittings[attr.role].carid = carid; }
        }
        return car;
    }

    static void CarStats(stMyCar car)
    {
        BumperCarAttribute t = Tables.CarAttr.GetItem(car.carid);
        int l = car.level - 1;
        car.baseHP = t.baseHP + t.levelHP * l;
        car.baseMP = t.baseMP + t.levelMP * l;
        car.baseHurt = t.playerbaseHurt + t.levelHurt * l;
        car.baseSpeed = t.baseVel + t.levelVel * l;
    }

    void AddFitting(Account a, int id, int days)
    {
        FittingData row = Tables.Fitting.GetItem(id);
        if (row == null) return;
        if (!a.Fittings.ContainsKey(id)) a.Fittings[id] = new stMyFitting { id = id, type = row.type };
        if (days > 0) a.FittingExpire[id] = Math.Max(Now(), a.FittingExpire.TryGetValue(id, out int e) ? e : 0) + days * 86400;
    }

    /// <summary>The fitting as the client gets it: deadline = seconds left (0 = permanent).</summary>
    stMyFitting Fit(Account a, int id, int carid)
    {
        stMyFitting f = a.Fittings[id];
        f.carid = carid;
        f.deadline = a.FittingExpire.TryGetValue(id, out int e) ? Math.Max(1, e - Now()) : 0;
        return f;
    }

    public s2c_syn_my_car MyCars(Account a) { return new s2c_syn_my_car { cnt = (uint)a.Cars.Count, cars = a.Cars.Values.ToArray() }; }
    public s2c_syn_my_fitting MyFittings(Account a)
    {
        stMyFitting[] l = a.Fittings.Keys.Select(id => Fit(a, id, a.Fittings[id].carid)).ToArray();
        return new s2c_syn_my_fitting { cnt = (uint)l.Length, fittings = l };
    }
    public s2c_syn_my_material MyMaterials(Account a)
    {
        // Used-up materials go as 0: the client keeps its old counts when the list is empty.
        stMaterial[] l = a.Materials.Select(x => new stMaterial { id = x.Key, num = x.Value }).ToArray();
        return new s2c_syn_my_material { cnt = (uint)l.Length, materials = l };
    }

    /// <summary>Takes the parts whose time is out off every record; runs before each message is handled, so no reply (car list, fittings, battle car) carries one.</summary>
    void Expire()
    {
        foreach (Account a in Accounts.Values)
            foreach (var e in a.FittingExpire.Where(e => e.Value <= Now()).ToList()) { Unload(a, e.Key); a.Fittings.Remove(e.Key); a.FittingExpire.Remove(e.Key); }
    }

    void Unload(Account a, int fid)
    {
        foreach (stMyCar c in a.Cars.Values) for (int i = 0; i < c.fittings.Length; i++) if (c.fittings[i] == fid) c.fittings[i] = 0;
        if (a.Fittings.TryGetValue(fid, out stMyFitting f)) f.carid = 0;
    }

    /// <summary>Puts a fitting in its slot (the one there is taken off, told as an unload) or takes it off; a driver can only be swapped, not removed.</summary>
    void LoadFitting(Account a, int carid, int fid, bool load)
    {
        PACKID reply = load ? PACKID.S2C_SYN_LOAD_FITTING : PACKID.S2C_SYN_UNLOAD_FITTING;
        if (!a.Cars.TryGetValue(carid, out stMyCar car) || !a.Fittings.TryGetValue(fid, out stMyFitting f)) { Refuse(a, reply, 30); return; }
        int slot = Array.IndexOf(SlotTypes, f.type);
        if (slot < 0 || (!load && (f.carid != carid || f.type == 1))) { Refuse(a, reply, 30); return; }
        if (load)
        {
            int old = car.fittings[slot];
            if (old != 0 && old != fid) { Unload(a, old); Send(a, PACKID.S2C_SYN_UNLOAD_FITTING, new s2c_syn_unload_fit { car = car, fit = Fit(a, old, 0) }); }
            Unload(a, fid);
            car.fittings[slot] = fid;
            f.carid = carid;
            if (slot == 0 && a.CarId == carid) a.Role = fid;
            Send(a, reply, new s2c_syn_load_fit { car = car, fit = Fit(a, fid, carid) });
        }
        else
        {
            Unload(a, fid);
            Send(a, reply, new s2c_syn_unload_fit { car = car, fit = Fit(a, fid, 0) });
        }
    }

    /// <summary>Costs the materials and gold of the next level's carlevel row and adds the gains UICarLevelUpView shows (hp and power +2% + the level step, energy and speed + the step); the garage gets the car list again.</summary>
    void CarLevelUp(Account a, c2s_car_levelup m)
    {
        CarlevelConfig row = a.Cars.TryGetValue(m.carid, out stMyCar car) ? Tables.CarLevel.GetItem(car.level + 1) : null;
        if (row == null) { Refuse(a, PACKID.S2C_SYN_CAR_LEVELUP, 30); return; }
        if (!PayMaterials(a, row.gold, PACKID.S2C_SYN_CAR_LEVELUP, row.materialA, row.materialB, row.materialC)) return;
        BumperCarAttribute t = Tables.CarAttr.GetItem(car.carid);
        int hp = (int)car.baseHP, power = (int)car.baseHurt;
        car.level++;
        car.baseHP = (int)(hp + hp * 0.02) + (int)t.levelHP;
        car.baseHurt = power + (int)(power * 0.02f) + (int)t.levelHurt;
        car.baseMP = (int)car.baseMP + (int)t.levelMP;
        car.baseSpeed = (int)car.baseSpeed + (int)t.levelVel;
        Send(a, PACKID.S2C_SYN_CAR_LEVELUP, new s2c_syn_car_levelup { car = car });
        Send(a, PACKID.S2C_SYN_MY_CARS, MyCars(a));
    }

    /// <summary>skillid is the car's current skill row; it costs that row's materials and gold and becomes its nextlevel.</summary>
    void SkillLevelUp(Account a, c2s_car_skill_levelup m)
    {
        SkillConfig row = Tables.Skill.GetItem(m.skillid);
        if (!a.Cars.TryGetValue(m.carid, out stMyCar car) || row == null || row.nextlevel == 0 || (car.skill1Level != m.skillid && car.skill2Level != m.skillid)) { Refuse(a, PACKID.S2C_SYN_CAR_SKILL_LEVELUP, 30); return; }
        if (!PayMaterials(a, row.gold, PACKID.S2C_SYN_CAR_SKILL_LEVELUP, row.materialA, row.materialB, row.materialC)) return;
        if (car.skill1Level == m.skillid) car.skill1Level = row.nextlevel; else car.skill2Level = row.nextlevel;
        Send(a, PACKID.S2C_SYN_MY_CARS, MyCars(a));
        Send(a, PACKID.S2C_SYN_CAR_SKILL_LEVELUP, new s2c_syn_car_skill_up { skillid = row.nextlevel });
    }

    /// <summary>"id,num" material costs plus gold; refuses with 1003 when any falls short.</summary>
    bool PayMaterials(Account a, int gold, PACKID reply, params string[] costs)
    {
        int[][] c = costs.Select(Tables.Ints).Where(x => x.Length == 2 && x[1] > 0).ToArray();
        if (a.Gold < gold || c.Any(x => a.Material(x[0]) < x[1])) { Refuse(a, reply, 1003); return false; }
        foreach (int[] x in c) a.Materials[x[0]] -= x[1];
        Pay(a, 0, gold, reply);
        Send(a, PACKID.S2C_SYN_MY_MATERIAL, MyMaterials(a));
        return true;
    }

    /// <summary>isComponent 0: a material by id; 1: a slot (stMaterialItem.itemid) of today's component shop, once.</summary>
    void BuyMaterial(Account a, c2s_buy_material m)
    {
        int num = m.num, matid = m.itemid;
        if (num < 1) { Refuse(a, PACKID.S2C_SYN_MY_MATERIAL, 30); return; }   // an amount typed below 1 buys nothing
        stMaterialItem slot = null;
        if (m.isComponent != 0)
        {
            slot = MaterialShop(a).items.FirstOrDefault(i => i.itemid == m.itemid);
            if (slot == null || slot.purchased == 1) { Refuse(a, PACKID.S2C_SYN_MY_MATERIAL, slot == null ? 30u : 32u); return; }
            matid = slot.materialid;
            num = 1;
        }
        MaterialData row = Tables.Material.GetItem(matid);
        if (row == null) { Refuse(a, PACKID.S2C_SYN_MY_MATERIAL, 30); return; }
        if (!Pay(a, row.token, row.price * num, PACKID.S2C_SYN_MY_MATERIAL)) return;
        a.Materials[matid] = a.Material(matid) + num;
        Send(a, PACKID.S2C_SYN_MY_MATERIAL, MyMaterials(a));
        if (slot != null) { slot.purchased = 1; Send(a, PACKID.S2C_SYN_MATERIAL_SHOP, MaterialShop(a)); }
    }

    /// <summary>The component shop: six parts (material type 1) drawn by weight each day or on a paid refresh.</summary>
    s2c_syn_material_shop MaterialShop(Account a)
    {
        if (a.ShopDay != DateTime.Today) { a.ShopDay = DateTime.Today; a.ShopRefreshNum = 0; a.ShopItems = null; }
        if (a.ShopItems == null)
        {
            MaterialData[] parts = Tables.Material.GetAllItem().Where(x => x.type == 1).ToArray();
            a.ShopItems = Enumerable.Range(1, 6).Select(i => new stMaterialItem { itemid = i, materialid = Pick(parts, p => p.weight).id }).ToArray();
        }
        return new s2c_syn_material_shop { refreshNum = a.ShopRefreshNum, refreshTime = (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds, cnt = (uint)a.ShopItems.Length, items = a.ShopItems };
    }

    T Pick<T>(T[] rows, Func<T, int> weight)
    {
        int total = rows.Sum(weight), n = random.Next(Math.Max(total, 1));
        foreach (T r in rows) { n -= weight(r); if (n < 0) return r; }
        return rows[0];
    }

    /// <summary>convert: the car from its six parts (carconvert) plus convertGold; sell (convert gold): the six parts for saleGold.</summary>
    void Convert(Account a, int carid, bool toCar)
    {
        CarConvert row = Tables.Convert.GetItem(carid);
        PACKID reply = toCar ? PACKID.S2C_SYN_CONVERT_CAR : PACKID.S2C_PLAYERTOKEN;
        if (row == null || (toCar && a.Cars.ContainsKey(carid))) { Refuse(a, reply, 30); return; }
        int[] parts = { row.convertHead, row.convertBody, row.convertTail, row.convertChair, row.convertTire, row.convertLamp };
        if (parts.Any(p => a.Material(p) < 1)) { Refuse(a, reply, 1003); return; }
        if (toCar && !Pay(a, 0, row.convertGold, reply)) return;
        foreach (int p in parts) a.Materials[p]--;
        Send(a, PACKID.S2C_SYN_MY_MATERIAL, MyMaterials(a));
        if (!toCar)
        {
            a.Gold += row.saleGold;
            SendToken(a);
            Send(a, reply, null, 1006);   // NetSellSucceed: the client redraws the exchange view
            return;
        }
        stMyCar car = AddCar(a, carid);
        Send(a, PACKID.S2C_SYN_MY_CARS, MyCars(a));
        Send(a, PACKID.S2C_SYN_MY_FITTING, MyFittings(a));
        Send(a, PACKID.S2C_SYN_CONVERT_CAR, new s2c_syn_convert_car { car = car });
    }

    void RouletteDay(Account a)
    {
        if (a.RouletteDay != DateTime.Today) { a.RouletteDay = DateTime.Today; a.RouletteNum = 0; a.RouletteFreeUsed = false; }
    }

    s2c_syn_roulette_info RouletteInfo(Account a)
    {
        RouletteDay(a);
        return new s2c_syn_roulette_info { isFree = a.RouletteFreeUsed ? 0 : 1, freeTime = (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds, rouletteNum = a.RouletteNum };
    }

    /// <summary>One free draw a day, then paid ones priced by roulette_cost (row rouletteNum+1, else the last); the prize is drawn by the roulette table's gold or diamond weights.</summary>
    void Roulette(Account a, c2s_roulette_ballot m)
    {
        RouletteDay(a);
        bool free = !a.RouletteFreeUsed;
        RouletteCostData cost = free ? null : Tables.RouletteCost.GetItem(a.RouletteNum + 1) ?? Tables.RouletteCost.GetAllItem().Last();
        if (cost != null && !Pay(a, cost.type, cost.cost, PACKID.S2C_SYN_ROULETTE_ITEM)) return;
        if (free) a.RouletteFreeUsed = true; else a.RouletteNum++;
        bool diamond = cost != null && cost.type == 1;
        RouletteData prize = Pick(Tables.Roulette.GetAllItem(), r => diamond ? r.diamondweight : r.goldweight);
        int type = prize.type == 1 ? 1 : prize.type == 2 ? 2 : 3;
        Give(a, new[] { new stReward { type = type, itemid = prize.itemid, itemnum = prize.itemcount } });
        Send(a, PACKID.S2C_SYN_ROULETTE_ITEM, new s2c_syn_roulette_item { cnt = 1, itemids = new[] { prize.id } });
        Send(a, PACKID.S2C_SYN_ROULETTE_INFO, RouletteInfo(a));
    }

    /// <summary>shop_convert: ItemType 0 buys gold with diamonds; ItemType 1 (diamonds for money) is billing, unpaid (30) unless BillingPaid.</summary>
    void Recharge(Account a, c2s_recharge m)
    {
        GoldShopData row = Tables.GoldShop.GetItem(m.rechargeId);
        if (row == null) { Refuse(a, PACKID.S2C_PLAYERTOKEN, 30); return; }
        if (row.ItemType == 0)
        {
            if (!Pay(a, 1, row.needNum, PACKID.S2C_PLAYERTOKEN)) return;
            a.Gold += row.convertNum + row.giveNum;
        }
        else
        {
            if (!BillingPaid) { Refuse(a, PACKID.S2C_PLAYERTOKEN, 30); return; }
            a.Diamond += row.convertNum + row.giveNum;
            if (!a.Recharged) Give(a, SingletonTable<FirstChargeManager>.Instance.GetAllItem().SelectMany(f => Tables.Rewards(f.reward)).ToArray());
            a.Recharged = true;
            Send(a, PACKID.S2C_SYN_7DAYS, Activity(a));
        }
        SendToken(a);
        Send(a, PACKID.S2C_PLAYERTOKEN, null, 1002);   // NetBuySucceed message
    }
}
