// Stand-in for the game's server: what lies on a battle's ground and what it gives: gems (map_info gemstones, map_stone), question boxes
// (question_box weights) and their buffs (buff table, also a skill's buff column), a car's battle exp and levels (level table) with
// the skill choice, and the gems a dead car drops.
using System;
using System.Collections.Generic;
using System.Linq;
using ZalviTix;

public partial class GameServer
{
    /// <summary>A room's gems and boxes on the ground (by id), the gems each car has eaten since its last death, the buffs running (a serial each, so a renewed buff ends once).</summary>
    class Items
    {
        public int[] Kinds;                // the map's gems: id i+1 is of kind Kinds[i]; eaten ones come back each Refresh
        public int NextDrop = 1000;
        public readonly Dictionary<int, gemstonedata> Gems = new Dictionary<int, gemstonedata>();
        public readonly Dictionary<int, treasureboxdata> Boxes = new Dictionary<int, treasureboxdata>();
        public readonly Dictionary<Car, List<int>> Carried = new Dictionary<Car, List<int>>();
        public readonly Dictionary<KeyValuePair<Car, int>, int> Buffs = new Dictionary<KeyValuePair<Car, int>, int>();
    }

    readonly Dictionary<Room, Items> items = new Dictionary<Room, Items>();

    static GemstoneDataManager Stones { get { return SingletonTable<GemstoneDataManager>.Instance; } }
    static TreasureBoxConfigManager BoxKinds { get { return SingletonTable<TreasureBoxConfigManager>.Instance; } }
    static BuffDataManager BuffRows { get { return SingletonTable<BuffDataManager>.Instance; } }
    static LevelDataManager Levels { get { return SingletonTable<LevelDataManager>.Instance; } }

    void RegisterItems()
    {
        On<c2s_eatgemstone>(PACKID.C2S_EATGEMSTONE, (a, m) =>
        {
            Room r = Fighting(a); Car c = r == null ? null : CarOf(r, m.userid);
            if (c == null || c.Dead || !Controls(a, c) || !items.TryGetValue(r, out Items it) || !it.Gems.TryGetValue(m.gemstoneid, out gemstonedata g)) return;
            it.Gems.Remove(g.id);
            ToRoom(r, PACKID.S2C_SYN_DELETEGEMSTONE, new s2c_deletegemstone { stoneid = g.id });
            GemstoneData row = Stones.GetItem(g.resourceid);
            c.Hp = Math.Min(c.Data.maxhp, c.Hp + row.Blood); c.Mp = Math.Min(c.Data.maxmp, c.Mp + row.Mp);
            Blood(r, c);
            (it.Carried.TryGetValue(c, out List<int> l) ? l : it.Carried[c] = new List<int>()).Add(g.resourceid);
            GainExp(r, c, row.Fraction);
        });
        On<c2s_eat_treasurebox>(PACKID.C2S_EAT_TREASUREBOX, (a, m) =>
        {
            Room r = Fighting(a); Car c = r == null ? null : CarOf(r, m.userid);
            if (c == null || c.Dead || !Controls(a, c) || !items.TryGetValue(r, out Items it) || !it.Boxes.TryGetValue(m.id, out treasureboxdata b)) return;
            it.Boxes.Remove(m.id);
            ToRoom(r, PACKID.S2C_DEL_TREASURE_BOX_ENTITY, new s2c_deltreasurebox_enity { id = m.id });
            Buff(r, c, BoxKinds.GetItem(b.resourceid).buffid);
        });
    }

    /// <summary>The battle begins: the map's gems and the boxes (one per question_box row, kind by weight) go down inside the map's road, and again every map_info Refresh seconds for those eaten.</summary>
    void PlaceItems(Room r)
    {
        LeveldistrictinfoData map = Maps.GetItem(r.Map);
        items[r] = new Items { Kinds = Tables.Ints(map?.gemstones).Where(k => Stones.GetItem(k) != null).ToArray() };
        Refill(r, map, 0);
    }

    void Refill(Room r, LeveldistrictinfoData map, int type)
    {
        if (r.Over) { items.Remove(r); return; }
        Items it = items[r];
        gemstonedata[] gems = Enumerable.Range(1, it.Kinds.Length).Where(id => !it.Gems.ContainsKey(id)).Select(id => Spot(map, new gemstonedata { id = id, resourceid = it.Kinds[id - 1] })).ToArray();
        foreach (gemstonedata g in gems) it.Gems[g.id] = g;
        TreasureBoxConfigData[] kinds = BoxKinds.GetAllItem();
        treasureboxdata[] boxes = Enumerable.Range(1, kinds.Length).Where(id => !it.Boxes.ContainsKey(id)).Select(id =>
        {
            int w = random.Next(kinds.Sum(k => k.weight));
            TreasureBoxConfigData kind = kinds.First(k => (w -= k.weight) < 0);
            gemstonedata p = Spot(map, new gemstonedata());
            return new treasureboxdata { id = id, resourceid = kind.ID, pos_x = p.pos_x, pos_z = p.pos_z };
        }).ToArray();
        foreach (treasureboxdata b in boxes) it.Boxes[b.id] = b;
        if (gems.Length > 0) ToRoom(r, PACKID.S2C_SYN_CREATGEMSTONE, new s2c_generategemstone { type = type, stoneCnt = (uint)gems.Length, lst = gems });
        if (boxes.Length > 0) ToRoom(r, PACKID.S2C_UPDATE_TREASURE_BOX_LST, new s2c_updatetreasureboxlst { type = type, count = (uint)boxes.Length, item = boxes });
        Later(map?.Refresh > 0 ? map.Refresh : 10, () => Refill(r, map, 1));
    }

    /// <summary>A random place on the map's road (roadSize around playerInitialPosition), inside its walls.</summary>
    gemstonedata Spot(LeveldistrictinfoData map, gemstonedata g)
    {
        int[] mid = Tables.Ints(map?.playerInitialPosition), size = Tables.Ints(map?.roadSize);
        g.pos_x = (float)(mid[0] + (random.NextDouble() - 0.5) * size[0]); g.pos_z = (float)(mid[2] + (random.NextDouble() - 0.5) * size[1]);
        return g;
    }

    /// <summary>A dead car drops the gems it ate since its last death, around where it died (for s2c_player_die).</summary>
    gemstonedata[] DropGems(Room r, Car c)
    {
        if (!items.TryGetValue(r, out Items it) || !it.Carried.TryGetValue(c, out List<int> eaten)) return new gemstonedata[0];
        it.Carried.Remove(c);
        gemstonedata[] drop = eaten.Select((k, i) => new gemstonedata { id = it.NextDrop++, resourceid = k,
            pos_x = c.Data.pos_x + 3 * (float)Math.Sin(i * 2 * Math.PI / eaten.Count), pos_z = c.Data.pos_z + 3 * (float)Math.Cos(i * 2 * Math.PI / eaten.Count) }).ToArray();
        foreach (gemstonedata g in drop) it.Gems[g.id] = g;
        return drop;
    }

    /// <summary>Battle exp (gems' Fraction, kills): each level reached (level table exp) offers its row's skills to the car's player (S2C_SELECTSKILL).</summary>
    void GainExp(Room r, Car c, int exp)
    {
        c.Exp += exp;
        var offers = new List<s2c_selectskill>();
        LevelData now, up;
        while ((now = Levels.GetItem(c.Data.level)) != null && c.Exp >= now.exp && (up = Levels.GetItem(c.Data.level + 1)) != null)
        {
            c.Exp -= now.exp; c.Data.level++;
            int[] s = Tables.Ints(up.skills);
            if (s.Length >= 3) offers.Add(new s2c_selectskill { grade = c.Data.level, skill1 = s[0], skill2 = s[1], skill3 = s[2] });
        }
        ToRoom(r, PACKID.S2C_EXP, new s2c_updateexp { userid = c.Id, level = c.Data.level, exp = c.Exp });
        foreach (s2c_selectskill o in offers) Send(c.Acc, PACKID.S2C_SELECTSKILL, o);
    }

    /// <summary>A buff row on a car: its effect shown (S2C_EFFECT); speed by S2C_DEAL_TREASURE_BOX_VALUE, heal and damage here; after continuedtime (at least a second) it ends.</summary>
    void Buff(Room r, Car c, int id)
    {
        BuffData b = BuffRows.GetItem(id);
        if (b == null || c.Dead || !items.TryGetValue(r, out Items it)) return;
        var key = new KeyValuePair<Car, int>(c, id);
        bool running = it.Buffs.TryGetValue(key, out int serial);
        it.Buffs[key] = ++serial;
        BUFFTYPE kind = (BUFFTYPE)b.buff;
        bool speed = kind == BUFFTYPE.BUFFTYPE_ADDSPEED || kind == BUFFTYPE.BUFFTYPE_MINUSSPEED;
        ToRoom(r, PACKID.S2C_EFFECT, new s2c_playbuffeffect { userid = c.Id, buffid = id });
        if (speed) ToRoom(r, PACKID.S2C_DEAL_TREASURE_BOX_VALUE, new s2c_dealtreasureboxvalue { userid = c.Id, id = b.buff, value = kind == BUFFTYPE.BUFFTYPE_ADDSPEED ? b.value : -b.value });
        if (kind == BUFFTYPE.BUFFTYPE_ADDBLOOD) { c.Hp = Math.Min(c.Data.maxhp, c.Hp + b.value); Blood(r, c); }
        if (kind == BUFFTYPE.BUFFTYPE_ADDHURT && !running) c.Hurt += b.value;
        Later(Math.Max(1, b.continuedtime), () =>
        {
            if (r.Over || it.Buffs[key] != serial) return;
            it.Buffs.Remove(key);
            if (speed) ToRoom(r, PACKID.S2C_DEAL_TREASURE_BOX_VALUE, new s2c_dealtreasureboxvalue { userid = c.Id, id = b.buff, value = 0 });
            ToRoom(r, PACKID.S2C_SYN_DELETEBUFF, new s2c_deletebuff { userid = c.Id, buffid = id });
            if (kind == BUFFTYPE.BUFFTYPE_ADDHURT) c.Hurt -= b.value;
        });
    }
}
