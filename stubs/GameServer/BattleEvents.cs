// Stand-in for the game's server: a battle's timed events. Meteorite showers every map_info cycle seconds; the map's
// incidents (map_info IncidentID -> map_incident rows) at their time from go; battle tips on knock-outs, guide tips on
// each kind of event's first coming; career waves (copylevel wave splits the level's enemys in order).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZalviTix;

public partial class GameServer
{
    /// <summary>What a battle's events keep: the career waves still to come and the one fought, tips given, kill streaks, a waiting bubble.</summary>
    class BattleEvents
    {
        public readonly Queue<int[]> Waves = new Queue<int[]>();
        public int Wave = 1;
        public readonly HashSet<int> Tipped = new HashSet<int>();
        public readonly Dictionary<int, int> Streak = new Dictionary<int, int>();
        public float BubbleTime = -1;      // a bubble waits for a car: it floats the car this long
    }

    readonly ConditionalWeakTable<Room, BattleEvents> battleEvents = new ConditionalWeakTable<Room, BattleEvents>();
    int nextTrapId = 1;                    // cane balls and time bombs: the client keeps bombs by id across battles

    BattleEvents Events(Room r) { return battleEvents.GetValue(r, _ => new BattleEvents()); }

    // map_incident effect_id: the effect the client shows for the incident names its kind (Effect table); any other row is a
    // buff zone: cars within radius of pos get buffid while it lasts (continuedtime).
    const int RollBallEffect = 414, CaneBallEffect = 415, BubbleEffect = 408, CycloneEffect = 417, TimeBombEffect = 418;
    // guide tips (GuidanceConfig 100 + n) for the first coming of each kind
    const int TipMeteorite = 1, TipCyclone = 2, TipRollBall = 3, TipCaneBall = 4, TipTimeBomb = 5, TipBubble = 6, TipBuffZone = 7;

    /// <summary>From go: the map's meteorite showers and incidents; career: the wave label (an s2c_add_car of no cars) once the panel is up.</summary>
    void BeginEvents(Room r)
    {
        LeveldistrictinfoData map = Maps.GetItem(r.Map);
        if (map == null) return;
        if (map.cycle > 0) Later(3 + map.cycle, () => { if (!r.Over) Shower(r, map); });
        foreach (int id in Tables.Ints(map.IncidentID))
        {
            LevelincidentData inc = SingletonTable<LevelincidentDataManager>.Instance.GetItem(id);
            if (inc != null) Later(3 + inc.time, () => { if (!r.Over) Incident(r, map, inc); });
        }
        if (r.Type == 3)
            Later(3, () => { if (!r.Over) ToRoom(r, PACKID.S2C_ADD_CAR, new s2c_add_car { curwave = Events(r).Wave, titlewave = Tables.CopyLevel.GetItem(r.Level).wave, data = new battledata[0] }); });
    }

    /// <summary>A spot inside the walls: the map's road (roadSize) around its start point.</summary>
    meteoritedata Spot(LeveldistrictinfoData map)
    {
        gemstonedata at = Spot(map, new gemstonedata());
        return new meteoritedata { x = at.pos_x, z = at.pos_z };
    }

    /// <summary>Meteorites (params "meteorites per shower", the client's pool): half on cars where they are now, the rest anywhere inside the walls; again after cycle seconds.</summary>
    void Shower(Room r, LeveldistrictinfoData map)
    {
        int n = (int)Params.GetItem(7).value;
        var aimed = r.Cars.Where(c => !c.Dead && !c.Out).OrderBy(c => random.Next()).Take(n / 2).Select(c => new meteoritedata { x = c.Data.pos_x, z = c.Data.pos_z });
        meteoritedata[] items = aimed.Concat(Enumerable.Range(0, n).Select(i => Spot(map))).Take(n).ToArray();
        GuideTip(r, TipMeteorite);
        ToRoom(r, PACKID.S2C_SCENE_EFFECT_METEORITE, new s2c_syn_sceneeffect_meteorite { count = (uint)items.Length, items = items });
        Later(map.cycle, () => { if (!r.Over) Shower(r, map); });
    }

    void Incident(Room r, LeveldistrictinfoData map, LevelincidentData inc)
    {
        int[] p = Tables.Ints(inc.pos);
        meteoritedata at = new meteoritedata { x = p[0], z = p[2] };
        switch (inc.effect_id)
        {
            case RollBallEffect:
                // a row of balls 30 apart across the road (GrounderBall's spacing), rolling along +x
                GuideTip(r, TipRollBall);
                ToRoom(r, PACKID.S2C_SYN_ROLL_BALL, new s2c_syn_roll_ball { count = 1 + 2 * (Tables.Ints(map.roadSize)[1] / 2 / 30), items = at });
                break;
            case CaneBallEffect:
                GuideTip(r, TipCaneBall);
                ToRoom(r, PACKID.S2C_SYN_CANE_BALL, new s2c_syn_cane_ball { cnt = 1, items = new[] { new cane_ball { ballid = nextTrapId++, item = at } } });
                break;
            case TimeBombEffect:
                GuideTip(r, TipTimeBomb);
                ToRoom(r, PACKID.S2C_SYN_TIME_BOMB, new s2c_syn_time_bomb { cnt = 1, items = new[] { new boomdata { id = nextTrapId++, x = at.x, z = at.z } } });
                break;
            case BubbleEffect:
                Events(r).BubbleTime = inc.continuedtime;
                GuideTip(r, TipBubble);
                ToRoom(r, PACKID.S2C_SYN_BUBBLE, new syn_bubble { pos = at });
                break;
            case CycloneEffect:
                // round pos at radius, eight points and back to the first
                meteoritedata[] path = Enumerable.Range(0, 9).Select(i => new meteoritedata
                    { x = at.x + inc.radius * (float)Math.Sin(i * Math.PI / 4), z = at.z + inc.radius * (float)Math.Cos(i * Math.PI / 4) }).ToArray();
                GuideTip(r, TipCyclone);
                ToRoom(r, PACKID.S2C_SYN_CYCLONE, new s2c_syn_cyclone { cnt = (uint)path.Length, items = path });
                break;
            default:
                BuffZone(r, inc, nextTrapId++, at);
                break;
        }
    }

    /// <summary>A buff zone: each second while it lasts, a car within radius gets its buff once (for the buff's continuedtime, at least a second).</summary>
    void BuffZone(Room r, LevelincidentData inc, int zone, meteoritedata at)
    {
        BuffData buff = SingletonTable<BuffDataManager>.Instance.GetItem(inc.buffid);
        HashSet<int> got = new HashSet<int>();
        GuideTip(r, TipBuffZone);
        ToRoom(r, PACKID.S2C_SYN_GENERATEBUFFRECT, new s2c_generatebuffrect { zoneid = zone, eventid = inc.id, x = at.x, z = at.z });
        for (int s = 0; s < inc.continuedtime; s++)
            Later(s, () =>
            {
                if (r.Over) return;
                foreach (Car c in r.Cars.Where(c => !c.Dead && !c.Out && Math.Pow(c.Data.pos_x - at.x, 2) + Math.Pow(c.Data.pos_z - at.z, 2) <= inc.radius * inc.radius && got.Add(c.Id)).ToList())
                {
                    ToRoom(r, PACKID.S2C_EFFECT, new s2c_playbuffeffect { userid = c.Id, buffid = inc.buffid });
                    Later(Math.Max(1, buff?.continuedtime ?? 0), () => { if (!r.Over) ToRoom(r, PACKID.S2C_SYN_DELETEBUFF, new s2c_deletebuff { userid = c.Id, buffid = inc.buffid }); });
                }
            });
        Later(inc.continuedtime, () => { if (!r.Over) ToRoom(r, PACKID.S2C_SYN_DELETEBUFFRECT, new s2c_deletebuffrect { zoneid = zone }); });
    }

    /// <summary>The first car into a waiting bubble floats in it for the incident's time, then the bubble bursts (userid 0).</summary>
    void EnterBubble(Room r, int userid)
    {
        BattleEvents ev = Events(r);
        if (ev.BubbleTime < 0 || CarOf(r, userid) == null) return;
        float time = ev.BubbleTime;
        ev.BubbleTime = -1;
        ToRoom(r, PACKID.S2C_SYN_ENTER_BUBBLE, new syn_enter_bubble { userid = userid });
        Later(time, () => { if (!r.Over) ToRoom(r, PACKID.S2C_SYN_ENTER_BUBBLE, new syn_enter_bubble { userid = 0 }); });
    }

    void GuideTip(Room r, int tip)
    {
        if (Events(r).Tipped.Add(tip)) ToRoom(r, PACKID.S2C_SYN_GUIDE_TIPS, new s2c_syn_guide_tips { guidetips = tip });
    }

    /// <summary>A knock-out's tip (killer, victim): type 0, or 6..9 as the killer's knock-outs in a row reach 4, 7, 10, 13 (the counts the tips name).</summary>
    void KillTip(Room r, Car c, Car killer)
    {
        BattleEvents ev = Events(r);
        ev.Streak[c.Id] = 0;
        if (killer == null || killer == c) return;
        int streak = ev.Streak[killer.Id] = (ev.Streak.TryGetValue(killer.Id, out int s) ? s : 0) + 1;
        int row = Array.IndexOf(new[] { 4, 7, 10, 13 }, streak);
        ToRoom(r, PACKID.S2C_SYN_BATTLE_TIPS, new s2c_syn_battletips { type = row < 0 ? 0 : 6 + row, param1 = killer.Id, param2 = c.Id });
    }

    /// <summary>Career: the level's enemys split in order into its wave count; the first wave fights from the start, the rest wait.</summary>
    int[] FirstWave(Room r, CopylevelInfo lv)
    {
        int[] all = Tables.Ints(lv.enemys);
        int n = Math.Max(1, lv.wave);
        for (int w = 1; w < n; w++) Events(r).Waves.Enqueue(all.Skip(w * all.Length / n).Take((w + 1) * all.Length / n - w * all.Length / n).ToArray());
        return all.Take(all.Length / n).ToArray();
    }

    /// <summary>Career: when every enemy is out, the next wave comes in round the map's start point (s2c_add_car with its number).</summary>
    void NextWave(Room r)
    {
        BattleEvents ev = Events(r);
        if (ev.Waves.Count == 0 || r.Cars.Any(c => c.Team == 1 && !c.Out)) return;
        ev.Wave++;
        List<Car> cars = ev.Waves.Dequeue().Select(e => MonsterCar(e, r.Host)).ToList();
        int[] mid = Tables.Ints(Maps.GetItem(r.Map)?.playerInitialPosition);
        for (int i = 0; i < cars.Count; i++)
        {
            double a = Math.PI * (1 + 2.0 * i / cars.Count);
            cars[i].Data.pos_x = (float)(mid[0] + 12 * Math.Sin(a)); cars[i].Data.pos_z = (float)(mid[2] + 12 * Math.Cos(a));
            cars[i].Data.angle = (int)(a * 180 / Math.PI + 180) % 360;
        }
        r.Cars.AddRange(cars);
        ToRoom(r, PACKID.S2C_ADD_CAR, new s2c_add_car { curwave = ev.Wave, titlewave = Tables.CopyLevel.GetItem(r.Level).wave, cnt = (uint)cars.Count, data = cars.Select(c => c.Data).ToArray() });
    }
}
