// Stand-in for the game's server: rooms with friends, matching, battles (positions over UDP, attacks, deaths, revives, traps), results and rewards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using ZalviTix;

public partial class GameServer
{
    /// <summary>One car in a battle: a player's, or an AI seat played by its owner's client.</summary>
    class Car
    {
        public battledata Data;
        public Account Acc;                // null for AI seats
        public int Hp, Mp, Hurt, Kills, Score, Revives, Exp;
        public bool Dead, Out;             // Out: dead for good (or left)
        public int Id { get { return Data.playerid; } }
        public int Team { get { return Data.team; } }
    }

    /// <summary>A room: mode 0 team room, 1..3 entertainment NvN; Type the battletype once it plays.</summary>
    class Room
    {
        public int Id, Mode, Type = -1, Map, Level, Host, Seats, Start;
        public readonly Dictionary<Account, int> Slots = new Dictionary<Account, int>();
        public readonly List<Car> Cars = new List<Car>();
        public readonly HashSet<Account> Ready = new HashSet<Account>();
        public readonly Dictionary<int, IPEndPoint> Udp = new Dictionary<int, IPEndPoint>();
        public readonly HashSet<int> Destroyed = new HashSet<int>(), Melting = new HashSet<int>();
        public readonly Queue<int> Lineup = new Queue<int>();   // career: the player's cars still to come
        public bool Playing, Over, Matching;
        public int Boss;                   // career: the level's boss monster still to come (at its bosstime)
        public int LastK;                  // career: the player's client's last position sync (its count)
    }

    readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();
    readonly Dictionary<Account, Room> roomOf = new Dictionary<Account, Room>();
    readonly Dictionary<Account, Room> invites = new Dictionary<Account, Room>();
    readonly List<KeyValuePair<DateTime, Action>> timers = new List<KeyValuePair<DateTime, Action>>();
    Room waitingLimit;
    int nextRoomId = 1, nextAiId = 1;

    static ParamsDataManager Params { get { return SingletonTable<ParamsDataManager>.Instance; } }
    static LeveldistrictinfoDataManager Maps { get { return SingletonTable<LeveldistrictinfoDataManager>.Instance; } }

    partial void RegisterBattle()
    {
        On<c2s_createroom>(PACKID.C2S_CREATEROOM, (a, m) =>
        {
            if (m.roomtpye < 0 || m.roomtpye > 3) { Refuse(a, PACKID.S2C_ROOMINFO, 30); return; }
            LeaveRoom(a);
            int[] maps = m.roomtpye == 0 ? new int[0] : SingletonTable<EntertainmentModeMapManager>.Instance.GetMapIds(m.roomtpye);
            Room r = NewRoom(m.roomtpye, maps.Length > 0 ? maps[0] : FirstMap(), a.UserId);
            r.Seats = m.roomtpye == 0 ? 3 : 2 * m.roomtpye;
            Join(r, a);
        });
        // the room window closing as the battle scene loads sends it too: a seated battle is left by c2s_exitbattle only
        On<c2s_leaceroom>(PACKID.C2S_LEACEROOM, (a, m) => { Room r = RoomOf(a); if (r == null || r.Cars.Count == 0) LeaveRoom(a); });
        On<c2s_invitefriend>(PACKID.C2S_INVITEFRIEND, (a, m) =>
        {
            Room r = RoomOf(a);
            if (r == null || r.Playing || !a.Friends.Contains(m.userid) || !ById.TryGetValue(m.userid, out Account o) || !o.Online || RoomOf(o) != null || r.Slots.Count >= r.Seats)
            { Refuse(a, PACKID.S2C_INVITERESPONSE, 30); return; }
            invites[o] = r;
            Send(o, PACKID.S2C_BEINVITED, new s2c_beinvited { roomid = r.Id, mode = r.Mode, info = Info(r, a) });
        });
        On<c2s_inviteresponse>(PACKID.C2S_INVITERESPONSE, (a, m) =>
        {
            if (!invites.TryGetValue(a, out Room r)) { Refuse(a, PACKID.S2C_ROOMINFO, 30); return; }
            invites.Remove(a);
            bool open = rooms.ContainsKey(r.Id) && !r.Playing && r.Slots.Count < r.Seats;
            if (m.result == 1 && open) { LeaveRoom(a); Join(r, a); return; }
            if (m.result == 1) { Refuse(a, PACKID.S2C_ROOMINFO, 30); return; }
            if (ById.TryGetValue(r.Host, out Account host)) Send(host, PACKID.S2C_INVITERESPONSE, new s2c_inviteresponse { len = Len(a.Nick), name = a.Nick });
        });
        On<c2s_changeroompos>(PACKID.C2S_CHANGEROOMPOS, (a, m) =>
        {
            Room r = RoomOf(a);
            if (r == null || r.Playing || m.slot < 0 || m.slot >= r.Seats || r.Slots.ContainsValue(m.slot)) { Refuse(a, PACKID.S2C_ROOMINFO, 30); return; }
            r.Slots[a] = m.slot;
            SendRoom(r);
        });
        On<c2s_changeroommap>(PACKID.C2S_CHANGEROOMMAP, (a, m) =>
        {
            Room r = RoomOf(a);
            if (r == null || r.Host != a.UserId || Maps.GetItem(m.mapid) == null) { Refuse(a, PACKID.S2C_ROOMINFO, 30); return; }
            r.Map = m.mapid;
            SendRoom(r);
        });
        On<c2s_enterbattle>(PACKID.C2S_ENTERBATTLE, EnterBattle);
        On<c2s_enter_cpylevel>(PACKID.C2S_ENTER_CPYLEVEL, EnterLevel);
        On<c2s_readybattle>(PACKID.C2S_READYBATTLE, (a, m) =>
        {
            Room r = RoomOf(a);
            if (r == null || !r.Playing || r.Start != 0) return;
            r.Ready.Add(a);
            if (r.Cars.Where(c => c.Acc != null && !c.Out).All(c => r.Ready.Contains(c.Acc))) Begin(r);
        });
        On<c2s_exitbattle>(PACKID.C2S_EXITBATTLE, (a, m) => { if (RoomOf(a)?.Playing == true) LeaveBattle(a, true); });
        On<c2s_attack>(PACKID.C2S_ATTACK, Attack);
        On<c2s_release_skill>(PACKID.C2S_RELEASE_SKILL, (a, m) =>
        {
            Room r = Fighting(a); Car c = r == null ? null : CarOf(r, m.userid);
            SkillConfig s = Tables.Skill.GetItem(m.skillid);
            if (c == null || c.Dead || s == null || c.Mp < s.costmp) return;
            c.Mp -= s.costmp;
            if (c.Acc != null) AddTask(c.Acc, 4, 1);
            ToRoom(r, PACKID.S2C_SYN_RELEASE_SKILL, new s2c_syn_release_skill { userid = c.Id, skillid = m.skillid });
            if (s.costmp > 0) Blood(r, c);
        });
        On<c2s_selectskill>(PACKID.C2S_SELECTSKILL, (a, m) =>
        {
            Room r = Fighting(a); Car c = r == null ? null : CarOf(r, a.UserId);
            if (c == null || Tables.Skill.GetItem(m.selectskillID) == null) return;
            int free = Array.IndexOf(c.Data.skills, 0);
            if (free >= 0) c.Data.skills[free] = m.selectskillID;
            ToRoom(r, PACKID.S2C_SKILLS, new s2c_updateskill { userid = c.Id, skill = m.selectskillID });
        });
        On<c2s_cardie>(PACKID.C2S_CARDIE, (a, m) => { Room r = Fighting(a); Car c = r == null ? null : CarOf(r, m.userid); if (c != null && Controls(a, c)) Die(r, c, CarOf(r, m.attackerid)); });
        On<c2s_syn_resurrection>(PACKID.C2S_SYN_RESURRECTION, (a, m) =>
        {
            Room r = Fighting(a); Car c = r == null ? null : CarOf(r, a.UserId);
            if (c == null || !c.Dead || c.Out) { Refuse(a, PACKID.S2C_RESURRECTION, 30); return; }
            Revive(r, c);
        });
        RegisterItems();
        On<c2s_collisiondestruction>(PACKID.C2S_COLLISIONDESTRUCTION, (a, m) =>
        {
            Room r = Fighting(a);
            if (r != null && m.id >= 0 && r.Destroyed.Add(m.id))
                ToRoom(r, PACKID.S2C_COLLISIONDESTRUCTION, new s2c_delcollisiondestruction { type = 1, length = 1, id = new[] { m.id } });
        });
        // Traps: the ice melts a while after a car drives onto it, lava burns, bubbles and cane balls are passed on, time bombs go off.
        On<c2s_enter_ice>(PACKID.C2S_ENTER_ICE, (a, m) =>
        {
            Room r = Fighting(a);
            if (r != null && r.Melting.Add(m.iceid)) Later(3, () => { if (!r.Over) ToRoom(r, PACKID.S2C_SYN_ICE_MELT, new s2c_syn_ice_melt { iceid = m.iceid }); });
        });
        On<c2s_leave_ice>(PACKID.C2S_LEAVE_ICE, (a, m) => { });
        On<c2s_enter_lava>(PACKID.C2S_ENTER_LAVA, (a, m) => { Room r = Fighting(a); Car c = r == null ? null : CarOf(r, m.userid); if (c != null) Hit(r, c, null, TrapDamage, 0); });
        On<c2s_leave_lava>(PACKID.C2S_LEAVE_LAVA, (a, m) => { });
        On<c2s_enter_trip>(PACKID.C2S_ENTER_TRIP, (a, m) => { });
        On<c2s_leave_trip>(PACKID.C2S_LEAVE_TRIP, (a, m) => { });
        On<c2s_enter_bubble>(PACKID.C2S_ENTER_BUBBLE, (a, m) => { Room r = Fighting(a); if (r != null) EnterBubble(r, m.userid); });
        On<c2s_enter_caneball>(PACKID.C2S_ENTER_CANEBALL, (a, m) =>
        {
            Room r = Fighting(a);
            if (r == null) return;
            if (m.userid == 0) ToRoom(r, PACKID.S2C_SYN_DELETE_CANEBALL, new syn_delete_caneball { ballid = m.ballid });
            else if (CarOf(r, m.userid) is Car c) Hit(r, c, null, TrapDamage, 0);
        });
        On<c2s_active_caneball>(PACKID.C2S_ACTIVE_CANEBALL, (a, m) => { });
        On<c2s_activation_boom>(PACKID.C2S_ACTIVATION_BOOM, (a, m) =>
        {
            Room r = Fighting(a);
            if (r != null && r.Melting.Add(-1000 - m.id)) Later(3, () => { if (!r.Over) ToRoom(r, PACKID.S2C_SYN_TIMEBOMB_EXPLODE, new s2c_syn_timebomb_explode { bombid = m.id, state = 1 }); });
        });
    }

    const int TrapDamage = 20;

    partial void StartBattle()
    {
        Maps.GetAllItem(); Params.GetAllItem(); SingletonTable<EntertainmentModeMapManager>.Instance.GetAllItem(); SingletonTable<FractionpositionManager>.Instance.GetAllItem();
        SingletonTable<MonstersInfoManager>.Instance.GetAllItem(); SingletonTable<LevelDataManager>.Instance.GetAllItem();
        SingletonTable<LevelincidentDataManager>.Instance.GetAllItem(); SingletonTable<BuffDataManager>.Instance.GetAllItem();
        new Thread(UdpLoop) { IsBackground = true }.Start();
        new Thread(() =>
        {
            while (!stopped)
            {
                Thread.Sleep(100);
                lock (Sync)
                {
                    var due = timers.Where(t => t.Key <= DateTime.UtcNow).ToList();
                    timers.RemoveAll(t => t.Key <= DateTime.UtcNow);
                    foreach (var t in due) t.Value();
                    if (due.Count > 0) Save();
                }
            }
        }) { IsBackground = true }.Start();
    }

    partial void OnLeave(Account a)
    {
        invites.Remove(a);
        if (RoomOf(a)?.Playing == true) LeaveBattle(a, false);
        LeaveRoom(a);
    }

    void Later(double seconds, Action act) { timers.Add(new KeyValuePair<DateTime, Action>(DateTime.UtcNow.AddSeconds(seconds), act)); }

    // ---- rooms ----

    Room RoomOf(Account a) { return roomOf.TryGetValue(a, out Room r) ? r : null; }
    Room Fighting(Account a) { Room r = RoomOf(a); return r != null && r.Start != 0 && !r.Over ? r : null; }
    static Car CarOf(Room r, int id) { return r.Cars.FirstOrDefault(c => c.Id == id && !c.Out) ?? r.Cars.LastOrDefault(c => c.Id == id); }
    static bool Controls(Account a, Car c) { return c.Id == a.UserId || c.Data.ownerid == a.UserId; }
    static int FirstMap() { return Maps.GetAllItem()[0].ID; }

    Room NewRoom(int mode, int map, int host)
    {
        Room r = new Room { Id = nextRoomId++, Mode = mode, Map = map, Host = host };
        if (nextRoomId > ushort.MaxValue) nextRoomId = 1;
        rooms[r.Id] = r;
        return r;
    }

    void Join(Room r, Account a)
    {
        r.Slots[a] = Enumerable.Range(0, r.Seats).First(s => !r.Slots.ContainsValue(s));
        roomOf[a] = r;
        SendRoom(r);
    }

    RoomInfo Info(Room r, Account o)
    {
        return new RoomInfo { userid = o.UserId, len = Len(o.Nick), name = o.Nick, headid = o.Head, duan = o.Duan, teamslot = r.Slots.TryGetValue(o, out int s) ? s : 0 };
    }

    void SendRoom(Room r)
    {
        RoomInfo[] infos = r.Slots.OrderBy(p => p.Value).Select(p => Info(r, p.Key)).ToArray();
        foreach (Account o in r.Slots.Keys) Send(o, PACKID.S2C_ROOMINFO, new s2c_roominfo { roomid = r.Id, mode = r.Mode, hostuserid = r.Host, mapid = r.Map, count = (uint)infos.Length, infos = infos });
    }

    void LeaveRoom(Account a)
    {
        Room r = RoomOf(a);
        if (r == null) return;
        roomOf.Remove(a);
        r.Slots.Remove(a);
        Send(a, PACKID.S2C_EXITROOM, new s2c_exitroom { userid = a.UserId });
        if (r.Slots.Count == 0 && !r.Playing) { rooms.Remove(r.Id); if (r == waitingLimit) waitingLimit = null; return; }
        if (r.Mode < 0) { if (!r.Playing) SendMatch(r); return; }
        if (r.Playing) return;
        foreach (Account o in r.Slots.Keys) Send(o, PACKID.S2C_EXITROOM, new s2c_exitroom { userid = a.UserId });
        if (r.Host == a.UserId) r.Host = r.Slots.OrderBy(p => p.Value).First().Key.UserId;
        SendRoom(r);
    }

    // ---- matching ----

    /// <summary>0 limit: joins the waiting room (up to 6, starts 3 s after the first); 1 team: the host of a team room; 2 entertainment: the host of an entertainment room.</summary>
    void EnterBattle(Account a, c2s_enterbattle m)
    {
        Room r = RoomOf(a);
        if (!a.Cars.ContainsKey(a.CarId) || r?.Playing == true) { Refuse(a, PACKID.S2C_ENTERBATTLE, 30); return; }
        if (m.battletype == 0)
        {
            LeaveRoom(a);
            if (waitingLimit == null)
            {
                Room w = waitingLimit = NewRoom(-1, RandomMap(), a.UserId);
                w.Seats = 6; w.Type = 0; w.Matching = true;
                Later(3, () => { if (waitingLimit == w) { waitingLimit = null; Play(w); } });
            }
            Room wl = waitingLimit;
            wl.Slots[a] = Enumerable.Range(0, wl.Seats).First(s => !wl.Slots.ContainsValue(s));
            roomOf[a] = wl;
            SendMatch(wl);
            if (wl.Slots.Count == wl.Seats) { waitingLimit = null; Play(wl); }
            return;
        }
        bool ok = r != null && r.Host == a.UserId && (m.battletype == 1 ? r.Mode == 0 : m.battletype == 2 && r.Mode > 0);
        if (!ok || r.Slots.Keys.Any(o => !o.Cars.ContainsKey(o.CarId))) { Refuse(a, PACKID.S2C_ENTERBATTLE, 30); return; }
        r.Type = m.battletype;
        if (r.Type == 1)
        {
            r.Seats = 6;
            SendMatch(r);
            Later(2, () => { if (rooms.ContainsKey(r.Id) && r.Cars.Count == 0 && r.Slots.Count > 0) Play(r); });
            r.Playing = true;   // no more room changes while matching
            return;
        }
        Play(r);
    }

    int RandomMap() { var maps = Maps.GetAllItem(); return maps[random.Next(maps.Length)].ID; }

    void SendMatch(Room r)
    {
        matchdata[] d = r.Slots.Select(p => new matchdata { userid = p.Key.UserId, slotid = p.Value, headid = p.Key.Head, duan = p.Key.Duan, usernamelength = Len(p.Key.Nick), name = p.Key.Nick }).ToArray();
        foreach (Account o in r.Slots.Keys) Send(o, PACKID.S2C_BATTLE_MATCH_PLAYERS, new s2c_match_players { type = r.Type == 0 ? 0 : 1, length = (uint)d.Length, dat = d });
    }

    /// <summary>Career level: the player's lineup (or current car) against the level's enemies and boss, played by the player's client.</summary>
    void EnterLevel(Account a, c2s_enter_cpylevel m)
    {
        CopylevelInfo lv = Tables.CopyLevel.GetItem(m.levelID);
        int[] lineup = new[] { a.Car1, a.Car2, a.Car3 }.Where(c => c != 0 && a.Cars.ContainsKey(c)).ToArray();
        if (lineup.Length == 0 && a.Cars.ContainsKey(a.CarId)) lineup = new[] { a.CarId };
        bool open = lv != null && (lv.prev == 0 || a.LevelStars.ContainsKey(lv.prev) || lv.id <= a.CurLevelId);
        if (!open || lineup.Length == 0 || RoomOf(a)?.Playing == true) { Refuse(a, PACKID.S2C_ENTERBATTLE, 30); return; }
        LeaveRoom(a);
        Room r = NewRoom(-1, lv.mapinfo, a.UserId);
        r.Type = 3; r.Level = lv.id; r.Seats = 1;
        r.Slots[a] = 0; roomOf[a] = r;
        foreach (int c in lineup.Take(Math.Max(1, lv.carnum))) r.Lineup.Enqueue(c);
        Play(r);
    }

    // ---- battle ----

    /// <summary>Seats the cars (players, then AI for the free seats) and sends enter-battle to each player.</summary>
    void Play(Room r)
    {
        r.Playing = true;
        r.Cars.Clear();
        int seats = r.Type == 0 ? 6 : r.Type == 1 ? 6 : r.Type == 2 ? 2 * r.Mode : 0;
        Account host = r.Slots.Keys.FirstOrDefault(o => o.UserId == r.Host) ?? r.Slots.Keys.First();
        r.Host = host.UserId;
        if (r.Type == 3)
        {
            r.Cars.Add(PlayerCar(host, r.Lineup.Dequeue(), 0));
            CopylevelInfo lv = Tables.CopyLevel.GetItem(r.Level);
            foreach (int e in FirstWave(r, lv)) r.Cars.Add(MonsterCar(e, host.UserId));
            r.Boss = lv.boss;
        }
        else
        {
            // team room: the players are the red side (slots 0..2); otherwise slot s of 2N is team s / N; limit: everyone on his own
            int half = seats / 2;
            for (int s = 0; s < seats; s++)
            {
                Account o = r.Slots.FirstOrDefault(p => p.Value == s).Key;
                int team = r.Type == 0 ? s : s / half;
                r.Cars.Add(o != null ? PlayerCar(o, o.CarId, team) : AiCar(host, team));
            }
        }
        double step = 2 * Math.PI / r.Cars.Count;
        int[] mid = Tables.Ints(Maps.GetItem(r.Map)?.playerInitialPosition);   // the cars ring the map's start point (x,y,z)
        for (int i = 0; i < r.Cars.Count; i++)
        {
            r.Cars[i].Data.pos_x = (float)(mid[0] + 12 * Math.Sin(i * step)); r.Cars[i].Data.pos_z = (float)(mid[2] + 12 * Math.Cos(i * step));
            r.Cars[i].Data.angle = (int)(i * step * 180 / Math.PI + 180) % 360;
        }
        battledata[] lst = r.Cars.Select(c => c.Data).ToArray();
        string ip = IPAddress.Loopback.ToString();
        foreach (Car c in r.Cars.Where(c => c.Acc != null))
        {
            Send(c.Acc, PACKID.S2C_ENTERBATTLE, new s2c_enterbattle { iplen = Len(ip), ip = ip, port = UdpPort, roomid = r.Id, roomtype = r.Type, mapid = r.Map, levelid = r.Level, icount = (uint)lst.Length, lst = lst });
            if (r.Type == 1 || r.Type == 2) Send(c.Acc, PACKID.S2C_BATTLE_TEAM_PK, TeamPk(r));
        }
        // nobody loads within a minute: the battle is dropped
        Later(60, () => { if (r.Start == 0 && !r.Over) { foreach (Car c in r.Cars.Where(c => c.Acc != null)) Send(c.Acc, PACKID.S2C_EXIT_BATTLE_SPECIAL, new s2c_exitbattle_special { userid = c.Id }); Close(r); } });
    }

    Car PlayerCar(Account o, int carid, int team)
    {
        stMyCar my = o.Cars[carid];
        BumperCarAttribute t = Tables.CarAttr.GetItem(carid);
        int[] skills = Tables.Ints(t.skills);
        if (skills.Length > 0) skills[0] = my.skill1Level;   // the car's skill rows (ids), as Shops keeps them
        if (skills.Length > 1) skills[1] = my.skill2Level;
        int[] f = my.fittings;
        // the fitted parts' attributes ("hp,N") add to the car's HP
        int hp = (int)my.baseHP + f.Select(id => Tables.Fitting.GetItem(id)?.attribute?.Split(',')).Where(x => x?.Length == 2 && x[0] == "hp").Sum(x => int.Parse(x[1]));
        return NewCar(o, o.UserId, o.UserId, o.Nick, carid, team, 0, hp, (int)my.baseMP, (int)my.baseHurt, (int)my.baseSpeed, my.level, skills,
            f[0] != 0 ? f[0] : t.role, f[1], f[2], f[3], f[4], f[5]);
    }

    /// <summary>An AI seat: a random car at the level the host's rank gives (Fractionposition AICarLevel/AISkillLevel), played by the host's client.</summary>
    Car AiCar(Account host, int team)
    {
        Fractionposition rank = SingletonTable<FractionpositionManager>.Instance.GetItem(host.Duan);
        int lv = Math.Max(1, rank?.AICarLevel ?? 1), sl = Math.Max(1, rank?.AISkillLevel ?? 1);
        BumperCarAttribute[] all = Tables.CarAttr.GetAllItem();
        BumperCarAttribute t = all[random.Next(all.Length)];
        int[] skills = Tables.Ints(t.skills).Select(s => Tables.Skill.GetItem(s + sl - 1) != null ? s + sl - 1 : s).ToArray();
        return NewCar(null, -(nextAiId++), host.UserId, t.name, t.ID, team, 1, (int)(t.baseHP + t.levelHP * (lv - 1)), (int)(t.baseMP + t.levelMP * (lv - 1)),
            (int)(t.playerbaseHurt + t.levelHurt * (lv - 1)), (int)(t.baseVel + t.levelVel * (lv - 1)), lv, skills, t.role, 0, 0, 0, 0, 0);
    }

    Car MonsterCar(int monsterId, int owner)
    {
        MonstersInfo mo = SingletonTable<MonstersInfoManager>.Instance.GetItem(monsterId);
        BumperCarAttribute t = Tables.CarAttr.GetItem(mo.carid);
        return NewCar(null, -(nextAiId++), owner, mo.name, mo.carid, 1, 1, mo.baseHP, mo.baseMP, mo.baseHurt, mo.baseVel, mo.skilllevel, Tables.Ints(mo.skills), t?.role ?? 0, 0, 0, 0, 0, 0);
    }

    static Car NewCar(Account o, int id, int owner, string name, int carid, int team, int ai, int hp, int mp, int hurt, int speed, int level, int[] skills,
        int role, int engine, int ballon, int accelerate, int decorate, int headdress)
    {
        SkillConfig s0 = skills.Length > 0 ? Tables.Skill.GetItem(skills[0]) : null, s1 = skills.Length > 1 ? Tables.Skill.GetItem(skills[1]) : null;
        return new Car
        {
            Acc = o, Hp = hp, Mp = mp, Hurt = hurt,
            Data = new battledata
            {
                playerid = id, carid = carid, ai = ai, usernamelength = Len(name), username = name, ownerid = owner, roleid = role, engineid = engine, ballonid = ballon,
                accelerateid = accelerate, decorateid = decorate, headdressid = headdress, team = team, maxhp = hp, maxmp = mp, speed = speed,
                SprintRange = s0?.distance ?? 0, BulletHurtRange = s1?.damagerange ?? 0, SkillAttackRange = s1?.distance ?? 0, SkillCDTime = s1?.cdtime ?? 0, level = level, cnt = 12, skills = skills.Concat(new int[Math.Max(0, 12 - skills.Length)]).ToArray()   // free slots (0) for the skills chosen at level-ups, as the guide's cars
            }
        };
    }

    /// <summary>Everyone loaded: start time and seed, the 3-2-1-go countdown a second a step, the mode's time (map_info Gametime, else params "battle time") from go.</summary>
    void Begin(Room r)
    {
        int seconds = Maps.GetItem(r.Map)?.Gametime ?? 0;
        if (seconds <= 0) seconds = (int)Params.GetItem(3).value;
        r.Start = Now() + 3;
        ToRoom(r, PACKID.S2C_SYN_STARTTIME, new s2c_syn_starttime { randseed = (uint)random.Next(), second = (uint)seconds });
        for (int s = 0; s <= 4; s++) { int step = s; Later(step, () => { if (!r.Over) ToRoom(r, PACKID.S2C_GO, new s2c_go { step = step }); }); }
        Ranking(r);
        PlaceItems(r);
        foreach (Car c in r.Cars.Where(c => c.Acc != null)) Send(c.Acc, PACKID.S2C_SYN_BATTLE_INFO, new s2c_selfbattleinfo());
        if (r.Type == 3) Career(r, false);
        BeginEvents(r);
        if (r.Boss != 0) Later(3 + Tables.CopyLevel.GetItem(r.Level).bosstime, () => { if (!r.Over) Boss(r); });
        Later(3 + seconds, () => { if (!r.Over) Finish(r); });
    }

    void ToRoom(Room r, PACKID id, object msg)
    {
        foreach (Account o in r.Cars.Where(c => c.Acc != null).Select(c => c.Acc).Distinct().Where(o => RoomOf(o) == r).ToList()) Send(o, id, msg);
    }

    void Blood(Room r, Car c) { ToRoom(r, PACKID.S2C_ATTACK, new s2c_updateblood { taget_userid = c.Id, vauleHp = c.Hp, valueMp = c.Mp }); }

    /// <summary>Damage = the attacker's hurt plus the skill's damage (skill table; RotateSkill sends id*10); traps (userid 0) hurt a fixed amount. Team mates are spared.</summary>
    void Attack(Account a, c2s_attack m)
    {
        Room r = Fighting(a);
        if (r == null || m.target == null) return;
        Car from = m.userid == 0 ? null : CarOf(r, m.userid);
        if (m.userid != 0 && (from == null || from.Dead || !Controls(a, from))) return;
        SkillConfig s = Tables.Skill.GetItem(m.skillid) ?? Tables.Skill.GetItem(m.skillid / 10);
        int damage = from == null ? TrapDamage : from.Hurt + (int)(s?.damage ?? 0);
        foreach (int id in m.target.Distinct())
        {
            Car to = CarOf(r, id);
            if (to == null || to == from || (from != null && r.Type != 0 && to.Team == from.Team)) continue;
            Hit(r, to, from, damage, s != null && from != null ? s.ID : 0);
            if (from != null && s?.buff > 0) Buff(r, to, s.buff);
        }
    }

    void Hit(Room r, Car to, Car from, int damage, int skill)
    {
        if (to.Dead) return;
        to.Hp = Math.Max(0, to.Hp - damage);
        if (skill != 0) ToRoom(r, PACKID.S2C_SYN_BEATTACK, new s2c_syn_beattack { userid = to.Id, skillid = skill });
        Blood(r, to);
        if (to.Hp == 0) Die(r, to, from);
    }

    /// <summary>A death: the killer scores, the dead may revive (params "revive times") unless the mode is career; AI revive themselves after 5 s.</summary>
    void Die(Room r, Car c, Car killer)
    {
        if (c.Dead || c.Out) return;
        c.Dead = true;
        if (killer != null && killer != c)
        {
            killer.Kills++; killer.Score += 10 + 5 * c.Data.level;
            GainExp(r, killer, 50);
            if (killer.Acc != null) { AddTask(killer.Acc, 3, 1); AddAchi(killer.Acc, 2, 1); Send(killer.Acc, PACKID.S2C_SYN_BATTLE_INFO, new s2c_selfbattleinfo { score = killer.Score, killcount = killer.Kills }); }
        }
        bool revive = r.Type != 3 && c.Revives < (int)Params.GetItem(1).value;
        c.Out = !revive;
        gemstonedata[] drop = DropGems(r, c);
        ToRoom(r, PACKID.S2C_DIE, new s2c_player_die { userid = c.Id, attacker = killer == null || killer == c ? 0 : killer.Id, state = revive ? 0 : 1, length = (uint)drop.Length, gemstonedatalst = drop });
        KillTip(r, c, killer);
        Ranking(r);
        if (r.Type == 1 || r.Type == 2) ToRoom(r, PACKID.S2C_BATTLE_TEAM_PK, TeamPk(r));
        if (revive && c.Acc == null) Later(5, () => { if (!r.Over && c.Dead) Revive(r, c); });
        if (r.Type == 3)
        {
            if (c.Acc != null && r.Lineup.Count > 0)
            {
                // the next car of the lineup comes in for the player at the map's start point once the client has removed the
                // dead car (a car added before that loses the player's car to the old one's removal): after its death hop, half a
                // second, when the client's position syncs (one each fifth frame) have counted on by 8; till then it takes no hits
                Car next = PlayerCar(c.Acc, r.Lineup.Dequeue(), 0);
                next.Dead = true;
                r.Cars.Add(next);
                int k = r.LastK;
                Action come = null;
                Later(0.2, come = () =>
                {
                    if (r.Over) return;
                    if (r.LastK < k + 8) { Later(0.2, come); return; }
                    next.Dead = false; AtStart(r, next);
                    Send(next.Acc, PACKID.S2C_ADD_CAR, new s2c_add_car { curwave = Events(r).Wave, titlewave = Tables.CopyLevel.GetItem(r.Level).wave, cnt = 1, data = new[] { next.Data } });
                });
            }
            NextWave(r);
            Career(r, false);
        }
        if (r.Boss == 0 && r.Cars.Where(x => !x.Out).Select(x => x.Team).Distinct().Count() <= 1 || !r.Cars.Any(x => x.Acc != null && !x.Out)) Later(2, () => { if (!r.Over) Finish(r); });
    }

    /// <summary>Career: the boss comes in at the map's start point; the client loads it as the boss (s2c_add_car bossid).</summary>
    void Boss(Room r)
    {
        Car b = MonsterCar(r.Boss, r.Host);
        AtStart(r, b);
        r.Boss = 0;
        r.Cars.Add(b);
        ToRoom(r, PACKID.S2C_ADD_CAR, new s2c_add_car { curwave = Events(r).Wave, titlewave = Tables.CopyLevel.GetItem(r.Level).wave, bossid = b.Id, cnt = 1, data = new[] { b.Data } });
        Career(r, false);
    }

    /// <summary>Places the car at the map's start point (map_info playerInitialPosition x,y,z).</summary>
    static void AtStart(Room r, Car c)
    {
        int[] mid = Tables.Ints(Maps.GetItem(r.Map)?.playerInitialPosition);
        c.Data.pos_x = mid[0]; c.Data.pos_z = mid[2];
    }

    void Revive(Room r, Car c)
    {
        c.Revives++; c.Dead = false; c.Hp = c.Data.maxhp; c.Mp = c.Data.maxmp;
        AtStart(r, c);   // not where it died (a car stuck on a wall dies there)
        ToRoom(r, PACKID.S2C_RESURRECTION, new syn_realive { userid = c.Id, pos_x = c.Data.pos_x, pos_y = 0, pos_z = c.Data.pos_z, angle = c.Data.angle });
        Blood(r, c);
    }

    void Ranking(Room r)
    {
        battlerankdata[] l = r.Cars.GroupBy(c => c.Id).Select(g => g.Last()).OrderByDescending(c => c.Score).ThenByDescending(c => c.Kills)
            .Select(c => new battlerankdata { userid = c.Id, score = c.Score }).ToArray();
        ToRoom(r, PACKID.S2C_SYN_REFRESHRANKING, new s2c_updaterank { rankCnt = (uint)l.Length, lst = l });
    }

    syn_teampk TeamPk(Room r)
    {
        Func<int, stTeamPKData> t = team => new stTeamPKData { teamid = team, teamscore = r.Cars.Where(c => c.Team == team).Sum(c => c.Score), teamkill = r.Cars.Where(c => c.Team == team).Sum(c => c.Kills) };
        return new syn_teampk { redteam = t(0), blueteam = t(1) };
    }

    /// <summary>A player leaves a running battle: told (s2c_exitbattle, or the special exit while loading), his cars go to another player as AI.</summary>
    void LeaveBattle(Account a, bool tell)
    {
        Room r = RoomOf(a);
        bool loading = r.Start == 0;
        if (tell) Send(a, loading ? PACKID.S2C_EXIT_BATTLE_SPECIAL : PACKID.S2C_EXITBATTLE, loading ? (object)new s2c_exitbattle_special { userid = a.UserId } : new s2c_exitbattle { userid = a.UserId });
        roomOf.Remove(a);
        r.Slots.Remove(a);
        r.Ready.Remove(a);
        Car own = r.Cars.LastOrDefault(c => c.Id == a.UserId);
        if (own != null) { own.Acc = null; own.Data.ai = 1; }
        Car heir = r.Cars.FirstOrDefault(c => c.Acc != null && !c.Out);
        if (heir == null) { Close(r); return; }
        foreach (Car c in r.Cars.Where(c => c.Data.ownerid == a.UserId))
        {
            c.Data.ownerid = heir.Id;
            ToRoom(r, PACKID.S2C_SYN_AI_CHANGE_ONWNER, new s2c_AI_ChangeOwner { id = c.Id, ownerID = heir.Id });
        }
        if (loading && r.Cars.Where(c => c.Acc != null && !c.Out).All(c => r.Ready.Contains(c.Acc))) Begin(r);
    }

    void Close(Room r)
    {
        r.Over = true;
        foreach (Account o in r.Slots.Keys.ToList()) if (RoomOf(o) == r) roomOf.Remove(o);
        rooms.Remove(r.Id);
    }

    /// <summary>Career task progress by the level's star conditions ("kind,target": 1 win, 2 knock-outs, 3 win within N seconds); returns the star bits.</summary>
    int Career(Room r, bool end)
    {
        CopylevelInfo lv = Tables.CopyLevel.GetItem(r.Level);
        Car me = r.Cars.Last(c => c.Id == r.Host);
        bool won = end && r.Cars.Where(c => c.Team == 1).All(c => c.Out) && r.Cars.Any(c => c.Team == 0 && !c.Out);
        int kills = r.Cars.Where(c => c.Id == r.Host).Sum(c => c.Kills), secs = Now() - r.Start;
        int bits = 0;
        int[] state = new int[3], value = new int[3];
        string[] stars = { lv.star1, lv.star2, lv.star3 };
        for (int i = 0; i < 3; i++)
        {
            int[] k = Tables.Ints(stars[i]);
            bool done = k[0] == 2 ? kills >= k[1] : k[0] == 3 ? won && secs <= k[1] : won;
            value[i] = k[0] == 2 ? kills : k[0] == 3 ? Math.Max(0, Math.Min(secs, k[1])) : won ? 1 : 0;
            state[i] = done ? 2 : end ? 3 : 1;
            if (done && (k[0] == 2 ? won : true)) bits |= 1 << i;
        }
        if (me.Acc != null)
        {
            Send(me.Acc, PACKID.S2C_COPY_TASK_STATE, new s2c_cpy_task { taskState1 = state[0], taskValue1 = value[0], taskState2 = state[1], taskValue2 = value[1], taskState3 = state[2], taskValue3 = value[2] });
            int[] cars = r.Cars.Where(c => c.Team == 0).Select(c => c.Out ? 3 : 1).Concat(r.Lineup.Select(x => 2)).Concat(new[] { 0, 0, 0 }).ToArray();
            Send(me.Acc, PACKID.S2C_COPY_USING_CAR, new s2c_cpy_using_car { carState1 = cars[0], carState2 = cars[1], carState3 = cars[2] });
        }
        return won ? bits : 0;
    }

    /// <summary>
    /// The end (time up or one side left): the result with ranks, the rewards (gold by score and rank bonus from Fractionposition.rewardGold,
    /// exp; career: the level's first-time or repeat reward), and the record: season score/rank, tasks, achievements, career stars.
    /// </summary>
    void Finish(Room r)
    {
        r.Over = true;
        var ranked = r.Cars.GroupBy(c => c.Id).Select(g => g.Last()).OrderBy(c => c.Out).ThenByDescending(c => c.Score).ThenByDescending(c => c.Kills).ToList();
        var sides = r.Cars.GroupBy(c => c.Team).Select(g => new { team = g.Key, alive = g.Count(c => !c.Out), kills = g.Sum(c => c.Kills), score = g.Sum(c => c.Score) })
            .OrderByDescending(s => s.alive > 0).ThenByDescending(s => s.kills).ThenByDescending(s => s.score).ToList();
        stPlayerResult[] res = ranked.Select((c, i) => new stPlayerResult
        {
            userid = c.Id, rank = i + 1, headid = c.Acc?.Head ?? 1, level = c.Data.level, kill = c.Kills, score = c.Score, honor = Math.Max(0, 10 - 2 * i)
        }).ToArray();
        int stars = r.Type == 3 ? Career(r, true) : 0;
        foreach (Car c in ranked.Where(c => c.Acc != null && RoomOf(c.Acc) == r))
        {
            Account o = c.Acc;
            int teamRank = sides.FindIndex(s => s.team == c.Team) + 1;
            bool won = r.Type == 3 ? stars != 0 || r.Cars.Where(x => x.Team == 1).All(x => x.Out) : r.Type == 0 ? ranked.IndexOf(c) == 0 : teamRank == 1;
            s2c_battleresult result = new s2c_battleresult { roomtype = r.Type, teamRank = teamRank, teamKill = sides[teamRank - 1].kills, length = (uint)res.Length, playerinfo = res };
            if (r.Type == 3) Send(o, PACKID.S2C_BATTLE_RESULT, result);   // career: the result first; its evaluation (S2C_SYN_CPYSTAR) opens the reward page from its exit
            stReward[] rewards;
            if (r.Type == 3)
            {
                CopylevelInfo lv = Tables.CopyLevel.GetItem(r.Level);
                bool first = !o.LevelStars.ContainsKey(r.Level);
                rewards = won ? Tables.Rewards(first ? lv.onceReward : lv.reward) : new stReward[0];
                if (won)
                {
                    o.LevelStars[r.Level] = (o.LevelStars.TryGetValue(r.Level, out int old) ? old : 0) | stars;
                    if (lv.next != 0 && Tables.CopyLevel.GetItem(lv.next) != null && lv.next > o.CurLevelId) o.CurLevelId = lv.next;
                }
                Send(o, PACKID.S2C_SYN_CPYSTAR, new s2c_cpylevel_evaluate { levelid = r.Level, star = stars });
            }
            else
            {
                Fractionposition rank = SingletonTable<FractionpositionManager>.Instance.GetItem(o.Duan);
                double bonus = double.TryParse(rank?.rewardGold, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double b) ? b : 0;
                rewards = new[] { new stReward { type = 1, itemnum = (int)((50 + c.Score + (won ? 50 : 0)) * (1 + bonus)) }, new stReward { type = 7, itemnum = 10 + 5 * c.Kills + (won ? 10 : 0) } };
            }
            Send(o, PACKID.S2C_SYN_BATTLEREWARD, new s2c_battlereward { userid = o.UserId, len = (uint)rewards.Length, rewards = rewards });
            Give(o, rewards);
            if (r.Type != 3) Send(o, PACKID.S2C_BATTLE_RESULT, result);   // the reward and the exp it gave are there when the result opens its page (a limit battle's at once)
            AddTask(o, 1, 1);
            if (won) { AddTask(o, 2, 1); AddAchi(o, 1, 1); }
            if (r.Type == 0 || r.Type == 1)
            {
                o.Score = Math.Max(0, o.Score + (won ? 20 : -10) + c.Kills);
                o.Duan = SingletonTable<FractionpositionManager>.Instance.GetAllItem().Where(f => f.ID > 100 && f.Fraction <= o.Score).Select(f => f.ID).DefaultIfEmpty(o.Duan).Max();
                if (r.Type == 0) o.EndlessMax = Math.Max(o.EndlessMax, c.Score);
                Send(o, PACKID.S2C_SYN_DUAN, new s2c_syn_duan { duan = o.Duan, score = o.Score });
            }
            SendReddot(o);
        }
        Close(r);
    }

    // ---- UDP: positions and rolling balls go to every player of the room ----

    void UdpLoop()
    {
        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
        while (!stopped)
        {
            byte[] p;
            try { p = Udp.Receive(ref from); } catch (Exception) { if (stopped) return; continue; }
            if (p.Length <= 12) continue;
            BuffParser h = new BuffParser(p);
            int size = h.PopInt(), userid = h.PopInt(), roomid = h.PopUint16(), msgid = h.PopUint16();
            if (size > p.Length || size <= 12) continue;
            byte[] body = h.PopBytes(size - 12);
            lock (Sync)
            {
                if (!rooms.TryGetValue(roomid, out Room r) || r.Over || !ById.TryGetValue(userid, out Account a) || RoomOf(a) != r) continue;
                r.Udp[userid] = new IPEndPoint(from.Address, from.Port);
                object msg;
                PACKID id;
                if (msgid == (int)PACKID.C2S_SYN_POS)
                {
                    c2s_syn_pos m = GenericParser.GenericsDecode<c2s_syn_pos>(body);
                    r.LastK = m.lastK;
                    foreach (syndata d in m.data ?? new syndata[0]) if (CarOf(r, d.userid) is Car c && Controls(a, c)) { c.Data.pos_x = d.pos_x; c.Data.pos_z = d.pos_z; c.Data.angle = (int)d.angle; }
                    msg = new s2c_syn_pos { lastK = m.lastK, length = m.length, data = m.data }; id = PACKID.S2C_SYN_POS;
                }
                else if (msgid == (int)PACKID.C2S_SYN_BOOM_BALL_POS)
                {
                    c2s_syn_boom_ball_pos m = GenericParser.GenericsDecode<c2s_syn_boom_ball_pos>(body);
                    msg = new s2c_syn_boom_ball_pos { type = m.type, id = m.id, userid = m.userid, x = m.x, z = m.z }; id = PACKID.S2C_SYN_BOOM_BALL_POS;
                }
                else continue;
                byte[] content = GenericBuilder.GenericsEncode(msg);
                BuffBuilder bb = new BuffBuilder(12 + content.Length);
                bb.PushInt(12 + content.Length); bb.PushInt(userid); bb.PushUint16((ushort)roomid); bb.PushUint16((ushort)id); bb.PushBytes(content);
                byte[] outp = bb.GetBuff();
                foreach (var e in r.Udp)   // the sender too: its own cars follow their virtual cars by the echo (as the guide feeds them back)
                    try { Udp.Send(outp, outp.Length, e.Value); } catch (Exception) { }
            }
        }
    }
}
