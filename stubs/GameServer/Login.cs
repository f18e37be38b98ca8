// Stand-in for the game's server: login, the player record's own messages (info, name, head, guide, first car, sign-in, red dots).
using System;
using System.Linq;
using System.Net;
using ZalviTix;

public partial class GameServer
{
    void RegisterLogin()
    {
        On<c2s_playerinfo>(PACKID.C2S_PLAYERINFO, (a, m) => { if (ById.TryGetValue(m.userid, out Account o)) Send(a, PACKID.S2C_SHOWMINPLAYERINFO, new s2c_minPlayerInfo { info = MiniInfo(o) }); else Refuse(a, PACKID.S2C_SHOWMINPLAYERINFO, 30); });
        On<c2s_rename>(PACKID.C2S_RENAME, Rename);
        On<c2s_changehead>(PACKID.C2S_CHANGEHEAD, (a, m) =>
        {
            if (Tables.Head.GetItem(m.id) == null) { Refuse(a, PACKID.S2C_CHANGEHEAD, 30); return; }
            a.Head = m.id;
            Send(a, PACKID.S2C_CHANGEHEAD, new s2c_changehead { id = m.id });
        });
        On<c2s_choose_car>(PACKID.C2S_CHOOSE_CAR, ChooseCar);
        On<c2s_guide_step>(PACKID.C2S_GUIDE_STEP, (a, m) => a.Guide = Math.Max(a.Guide, m.stepid));
        On<c2s_reddot>(PACKID.C2S_REDDOT, (a, m) => SendReddot(a));
        On<c2s_Sign>(PACKID.C2S_SIGN, SignIn);
        On<c2s_gm_commond>(PACKID.C2S_GM_COMMOND, Command);
        On<c2s_send_mail>(PACKID.C2S_SEND_MAIL, (a, m) => Console.WriteLine("GameServer: feedback from " + a.Name + ": " + m.content));
    }

    void Login(Connection c, c2s_login m)
    {
        string name = (m.account ?? "").Trim();
        if (name.Length == 0) { Write(c, 1008, PACKID.S2C_LOGIN, null, 30); return; }
        if (!Accounts.TryGetValue(name, out Account a))
        {
            a = NewAccount(name);
            Accounts[name] = a;
            ById[a.UserId] = a;
        }
        a.SessionKey = random.Next(100000, 1000000);
        string ip = IPAddress.Loopback.ToString();
        Write(c, 1008, PACKID.S2C_LOGIN, new l2c_user_login { len = Len(ip), ip = ip, port = GamePort, userid = a.UserId, sessionKey = a.SessionKey }, 0);
    }

    Account NewAccount(string name)
    {
        Account a = new Account { Name = name, UserId = nextUserId++, Nick = name };
        AddMail(a, "Welcome", "Welcome to the arena!", 0, 0);   // a notice: read, then deleted
        AddMail(a, "Starter gift", "A few diamonds for your first purchases.", 2, 10);
        return a;
    }

    bool RealLogin(Connection c, c2s_real_login m)
    {
        if (!ById.TryGetValue(m.userid, out Account a) || a.SessionKey != m.sessionKey) return false;
        if (a.Conn != null && a.Conn != c) a.Conn.Sock.Close();
        c.Account = a;
        a.Conn = c;
        SendPlayer(a);
        Send(a, PACKID.S2C_SYN_MY_CARS, MyCars(a));
        Send(a, PACKID.S2C_SYN_MY_FITTING, MyFittings(a));
        Send(a, PACKID.S2C_SYN_MY_MATERIAL, MyMaterials(a));
        Send(a, PACKID.S2C_COPYCAT_INFO, new s2c_copylevel_cars { car1 = a.Car1, car2 = a.Car2, car3 = a.Car3 });   // the career lineup the lineup window edits
        Send(a, PACKID.S2C_SYN_MAILS, new s2c_syn_mails { length = (uint)a.Mails.Count, items = a.Mails.Select(Aged).ToArray() });
        Send(a, PACKID.S2C_SYN_7DAYS, Activity(a));
        SendReddot(a);
        foreach (GroundMsgConfigData n in Tables.Announce.GetAllItem().Where(n => n.paramcount == 0).OrderByDescending(n => n.priority))   // the announcements without parameters, on login
            Send(a, PACKID.S2C_ANNOUNCE, new s2c_announce { type = n.type, len = Len(n.info), info = n.info });
        Send(a, PACKID.S2C_SYN_PLAYERINFO, new s2c_playerinfo { userid = (uint)a.UserId, isnew = a.First ? 1u : 0u, timetick = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
        return true;
    }

    public void SendPlayer(Account a)
    {
        Send(a, PACKID.S2C_SHOWPLAYERINFO, new s2c_showplayerinfo
        {
            userid = a.UserId, nameLength = Len(a.Nick), playerName = a.Nick, headid = a.Head, roleid = (uint)a.Role, carid = (uint)a.CarId,
            gold = (uint)a.Gold, diamond = (uint)a.Diamond, level = a.Level, exp = a.Exp, guide = a.Guide,
            duan = a.Duan, score = a.Score, curlevelid = a.CurLevelId, changenamecount = a.ChangeNameCount
        });
    }

    public stMiniPlayerInfo MiniInfo(Account o)
    {
        return new stMiniPlayerInfo
        {
            userid = o.UserId, namelen = Len(o.Nick), playerName = o.Nick, headid = o.Head, carid = o.CarId, level = o.Level,
            lastSeasonScore = o.LastSeasonScore, thisSeasonScore = o.Score, thisSeasonGrade = o.Duan, maxSeasonScore = Math.Max(o.Score, o.LastSeasonScore),
            thisSeasonRank = RankOf(o, 1), lastSeasonRank = RankOf(o, 0), lastSeasonReward = o.LastSeasonRankAward,
            logoutTs = o.LastOnline, onlineState = o.Online ? 1 : 0
        };
    }

    void Rename(Account a, c2s_rename m)
    {
        string name = (m.name ?? "").Trim();
        if (name.Length == 0) { Refuse(a, PACKID.S2C_RENAME, 30); return; }
        if (Accounts.Values.Any(o => o != a && o.Nick == name)) { Refuse(a, PACKID.S2C_RENAME, 4); return; }
        if (a.ChangeNameCount > 0 && !Pay(a, 1, 200, PACKID.S2C_RENAME)) return;   // the first rename is free, later ones cost 200 diamonds
        a.Nick = name;
        a.ChangeNameCount++;
        Send(a, PACKID.S2C_RENAME, new s2c_rename { namelen = Len(name), name = name, changenamecount = a.ChangeNameCount });
    }

    /// <summary>The first-time player's choice (select_rolecar_info): the car with its driver, a name; ends first-time state.</summary>
    void ChooseCar(Account a, c2s_choose_car m)
    {
        SelectRolecarInfo pick = Tables.RoleCar.GetAllItem().FirstOrDefault(r => r.CarID == m.carid);
        string name = (m.name ?? "").Trim();
        if (pick == null || !a.First) { Refuse(a, PACKID.S2C_CHOOSE_CAR, 30); return; }
        if (name.Length > 0 && Accounts.Values.Any(o => o != a && o.Nick == name)) { Refuse(a, PACKID.S2C_CHOOSE_CAR, 4); return; }
        if (name.Length > 0) a.Nick = name;
        stMyCar car = AddCar(a, m.carid);
        a.CarId = m.carid;
        a.Role = car.fittings[0];
        a.First = false;
        Send(a, PACKID.S2C_CHOOSE_CAR, new s2c_choose_car { car = car });
        Send(a, PACKID.S2C_SYN_MY_CARS, MyCars(a));
        SendPlayer(a);
        Send(a, PACKID.S2C_SYN_MY_FITTING, MyFittings(a));
    }

    void SignIn(Account a, c2s_Sign m)
    {
        SignData row = Tables.Sign.GetItem(a.SignDays + 1);
        if (a.SignDate == DateTime.Today || row == null) { Refuse(a, PACKID.S2C_SYN_7DAYS, 32); return; }
        a.SignDays++;
        a.SignDate = DateTime.Today;
        Give(a, Tables.Rewards(row.reward));
        Send(a, PACKID.S2C_SYN_7DAYS, Activity(a));
        SendReddot(a);
    }

    public s2c_activity_info Activity(Account a)
    {
        bool signable = a.SignDays < Tables.Sign.GetAllItem().Length || a.SignDate == DateTime.Today;
        return new s2c_activity_info { validAct = (a.Recharged ? 0 : 1) | (signable ? 2 : 0), signinDays = a.SignDays, signinToday = a.SignDate == DateTime.Today ? 1 : 0 };
    }

    /// <summary>Red-dot bits as UIMainMenuView.ShowReddot reads them.</summary>
    public void SendReddot(Account a)
    {
        int bits = 0;
        if (AchiList(a).data.Any(d => d.state == 1)) bits |= 0x1;
        if (TaskList(a).data.Any(d => d.state == 1)) bits |= 0x2;
        if (a.LastSeasonRankAward == 1) bits |= 0x4;
        if (a.Applies.Count > 0) bits |= 0x8;
        if (a.Mails.Any(x => x.state == 0 || x.rewardid != 0)) bits |= 0x10;
        if (!a.Recharged) bits |= 0x80;
        if (a.Level >= 3 && a.Guide >= 3 && a.SignDate != DateTime.Today && Tables.Sign.GetItem(a.SignDays + 1) != null) bits |= 0x100;   // the menu shows sign-in from level 3, guide step 3
        RouletteDay(a);
        if (!a.RouletteFreeUsed) bits |= 0x40;
        Send(a, PACKID.S2C_REDDOT, new s2c_reddot { reddotcount = bits });
    }

    /// <summary>Test/GM commands from the main menu's command box: "gold N", "diamond N", "exp N", "season" (ends the season).</summary>
    void Command(Account a, c2s_gm_commond m)
    {
        string[] w = (m.cmd ?? "").Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 1 && w[0] == "season") { EndSeason(); return; }
        if (w.Length != 2 || !int.TryParse(w[1], out int n)) { Refuse(a, PACKID.S2C_PLAYERTOKEN, 30); return; }
        int type = w[0] == "gold" ? 1 : w[0] == "diamond" ? 2 : w[0] == "exp" ? 7 : 0;
        if (type == 0) { Refuse(a, PACKID.S2C_PLAYERTOKEN, 30); return; }
        Give(a, new[] { new stReward { type = type, itemnum = n } });
    }
}
