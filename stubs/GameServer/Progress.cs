// Stand-in for the game's server: rewards, experience, tasks, achievements, career chapters and star prizes, exchange codes.
using System.Collections.Generic;
using System.Linq;
using ZalviTix;

public partial class GameServer
{
    /// <summary>Exchange codes the server honours (code -> reward text "type,itemid,num;..."); empty unless set.</summary>
    public static readonly Dictionary<string, string> ExchangeCodes = new Dictionary<string, string>();

    void RegisterProgress()
    {
        On<c2s_updatetask>(PACKID.C2S_UPDATETASK, (a, m) => Send(a, PACKID.S2C_UPDATE_TASK, TaskList(a)));
        On<cs2_updateachievement>(PACKID.C2S_UPDATEACHIEVEMENT, (a, m) => Send(a, PACKID.S2C_UPDATEACHIEVE, AchiList(a)));
        On<c2s_syn_receivetask>(PACKID.C2S_SYN_RECEIVETASK, (a, m) =>
        {
            s2c_achievementdata d = TaskList(a).data.FirstOrDefault(x => x.id == m.id);
            if (d == null || d.state != 1) { Refuse(a, PACKID.S2C_UPDATE_TASK, d != null && d.state == 2 ? 32u : 30u); return; }
            TaskData row = Tables.Task.GetItem(m.id);
            a.TasksClaimed.Add(m.id);
            var r = new List<stReward> { new stReward { type = 1, itemnum = row.gold }, new stReward { type = 2, itemnum = row.diamond }, new stReward { type = 7, itemnum = row.exp } };
            if (row.car != 0) r.Add(new stReward { type = 6, itemid = row.car, itemnum = 1 });
            Give(a, r.Where(x => x.itemnum > 0).ToArray());
            Send(a, PACKID.S2C_UPDATE_TASK, TaskList(a));
            SendReddot(a);
        });
        On<c2s_syn_receiveachi>(PACKID.C2S_SYN_RECEIVEACHI, (a, m) =>
        {
            s2c_achievementdata d = AchiList(a).data.FirstOrDefault(x => x.id == m.id);
            if (d == null || d.state != 1) { Refuse(a, PACKID.S2C_UPDATEACHIEVE, d != null && d.state == 2 ? 32u : 30u); return; }
            AchiData row = Tables.Achi.GetItem(m.id);
            a.AchisClaimed.Add(m.id);
            Give(a, new[] { new stReward { type = 1, itemnum = row.gold }, new stReward { type = 2, itemnum = row.diamond } }.Where(x => x.itemnum > 0).ToArray());
            Send(a, PACKID.S2C_UPDATEACHIEVE, AchiList(a));
            SendReddot(a);
        });
        On<c2s_chapter_info>(PACKID.C2S_CHAPTER_INFO, (a, m) =>
        {
            if (Tables.Chapter.GetItem(m.chapterID) == null) { Refuse(a, PACKID.S2C_CHAPTER_INFO, 30); return; }
            Send(a, PACKID.S2C_CHAPTER_INFO, ChapterInfo(a, m.chapterID));
        });
        On<c2s_get_star_prize>(PACKID.C2S_GET_STAR_PRIZE, StarPrize);
        On<c2s_cpylevel_cars>(PACKID.C2S_CPYLEVEL_CARS, (a, m) =>
        {
            int[] cars = { m.car1, m.car2, m.car3 };
            if (cars.Any(c => c != 0 && !a.Cars.ContainsKey(c)) || cars.Where(c => c != 0).Distinct().Count() != cars.Count(c => c != 0)) { Refuse(a, PACKID.S2C_COPYCAT_INFO, 30); return; }
            a.Car1 = m.car1; a.Car2 = m.car2; a.Car3 = m.car3;
            Send(a, PACKID.S2C_COPYCAT_INFO, new s2c_copylevel_cars { car1 = a.Car1, car2 = a.Car2, car3 = a.Car3 });
        });
        On<c2s_exchangecode>(PACKID.C2S_EXCHANGECODE, (a, m) =>
        {
            string code = (m.code ?? "").Trim();
            if (!ExchangeCodes.TryGetValue(code, out string reward)) { Refuse(a, PACKID.S2C_EXCHANGEREWARD, 30); return; }
            if (!a.UsedCodes.Add(code)) { Refuse(a, PACKID.S2C_EXCHANGEREWARD, 32); return; }
            stReward[] r = Tables.Rewards(reward);
            Give(a, r);
            Send(a, PACKID.S2C_EXCHANGEREWARD, new s2c_exchangereward { len = (uint)r.Length, rewards = r });
        });
    }

    /// <summary>Reward types as the client reads them: 1 gold, 2 diamonds, 3/4 material, 5 fitting, 6 car, 7 exp. Sends what changed.</summary>
    public void Give(Account a, stReward[] rewards)
    {
        bool token = false, mats = false, fits = false, cars = false;
        int exp = 0;
        foreach (stReward r in rewards)
        {
            switch (r.type)
            {
                case 1: a.Gold += r.itemnum; token = true; break;
                case 2: a.Diamond += r.itemnum; token = true; break;
                case 3: case 4: a.Materials[r.itemid] = a.Material(r.itemid) + r.itemnum; mats = true; break;
                case 5: AddFitting(a, r.itemid, 0); fits = true; break;
                case 6: if (!a.Cars.ContainsKey(r.itemid) && Tables.CarAttr.GetItem(r.itemid) != null) { AddCar(a, r.itemid); cars = fits = true; } break;
                case 7: exp += r.itemnum; break;
            }
        }
        if (exp > 0) AddExp(a, exp);
        if (token) SendToken(a);
        if (mats || exp > 0) Send(a, PACKID.S2C_SYN_MY_MATERIAL, MyMaterials(a));
        if (fits) Send(a, PACKID.S2C_SYN_MY_FITTING, MyFittings(a));
        if (cars) Send(a, PACKID.S2C_SYN_MY_CARS, MyCars(a));
    }

    /// <summary>Adds experience; a level's row holds the exp to leave it, and each level reached gives its own row's gold, diamonds and one material (what UIUserLevelUp shows).</summary>
    public void AddExp(Account a, int exp)
    {
        a.Exp += exp;
        bool up = false;
        UserLevelData row, next;
        while ((row = Tables.UserLevel.GetItem(a.Level)) != null && a.Exp >= row.exp && (next = Tables.UserLevel.GetItem(a.Level + 1)) != null)
        {
            a.Exp -= row.exp;
            a.Level++;
            a.Gold += next.gold;
            a.Diamond += next.diamond;
            if (next.material != 0) a.Materials[next.material] = a.Material(next.material) + 1;
            up = true;
        }
        if (up)
        {
            Send(a, PACKID.S2C_SYN_USER_LEVELUP, new s2c_syn_user_levelup { level = a.Level, exp = a.Exp });
            SendToken(a);
        }
        else SendPlayer(a);
    }

    /// <summary>Progress for the task table's finish kinds (1 battles, 2 wins, 3 knock-outs, 4 skills used, 5 parts bought).</summary>
    public void AddTask(Account a, int kind, int n) { a.TaskCounts[kind] = Count(a.TaskCounts, kind) + n; }
    /// <summary>Progress for the achievement table's finish kinds (1 wins, 2 knock-outs; 3 cars owned is counted from the garage).</summary>
    public void AddAchi(Account a, int kind, int n) { a.AchiCounts[kind] = Count(a.AchiCounts, kind) + n; }
    static int Count(Dictionary<int, int> d, int k) { int n; d.TryGetValue(k, out n); return n; }

    /// <summary>State 0 running, 1 claimable, 2 claimed.</summary>
    public s2c_updatetask TaskList(Account a)
    {
        s2c_achievementdata[] data = Tables.Task.GetAllItem().Select(t =>
        {
            int[] f = Tables.Ints(t.finish);
            int n = System.Math.Min(Count(a.TaskCounts, f[0]), f[1]);
            return new s2c_achievementdata { id = t.id, count = n, state = (byte)(a.TasksClaimed.Contains(t.id) ? 2 : n >= f[1] ? 1 : 0) };
        }).ToArray();
        return new s2c_updatetask { length = (uint)data.Length, data = data };
    }

    public s2c_updateachievement AchiList(Account a)
    {
        s2c_achievementdata[] data = Tables.Achi.GetAllItem().Select(t =>
        {
            int[] f = Tables.Ints(t.finish);
            int n = System.Math.Min(f[0] == 3 ? a.Cars.Count : Count(a.AchiCounts, f[0]), f[1]);
            return new s2c_achievementdata { id = t.id, count = n, state = (byte)(a.AchisClaimed.Contains(t.id) ? 2 : n >= f[1] ? 1 : 0) };
        }).ToArray();
        return new s2c_updateachievement { length = (uint)data.Length, data = data };
    }

    public s2c_chapter_info ChapterInfo(Account a, int chapterId)
    {
        int[] levels = Tables.Ints(Tables.Chapter.GetItem(chapterId).levels);
        cpylevel_info[] info = levels.Select(l => new cpylevel_info { levelID = l, starState = Count(a.LevelStars, l) }).ToArray();
        return new s2c_chapter_info
        {
            bFrist = a.LevelStars.Count == 0 ? 1 : 0, curlevelid = a.CurLevelId, chapterId = chapterId, starPrize = Count(a.StarPrizes, chapterId),
            starNum = info.Sum(i => Stars(i.starState)), levelNum = (uint)info.Length, levelInfo = info
        };
    }

    static int Stars(int bits) { return (bits & 1) + ((bits >> 1) & 1) + ((bits >> 2) & 1); }

    /// <summary>starIndex 1/2/4 = the 12/18/24-star prize of the chapter (star_reward table).</summary>
    void StarPrize(Account a, c2s_get_star_prize m)
    {
        StarRewardData row = Tables.StarReward.GetItem(m.chapterid);
        int need = m.starIndex == 1 ? 12 : m.starIndex == 2 ? 18 : m.starIndex == 4 ? 24 : 0;
        if (row == null || need == 0) { Refuse(a, PACKID.S2C_CHAPTER_INFO, 30); return; }
        if ((Count(a.StarPrizes, m.chapterid) & m.starIndex) != 0) { Refuse(a, PACKID.S2C_CHAPTER_INFO, 32); return; }
        if (ChapterInfo(a, m.chapterid).starNum < need) { Refuse(a, PACKID.S2C_CHAPTER_INFO, 30); return; }
        a.StarPrizes[m.chapterid] = Count(a.StarPrizes, m.chapterid) | m.starIndex;
        stReward[] r = Tables.Rewards(need == 12 ? row.star12 : need == 18 ? row.star18 : row.star24);
        Give(a, r);
        Send(a, PACKID.S2C_EXCHANGEREWARD, new s2c_exchangereward { len = (uint)r.Length, rewards = r });
        Send(a, PACKID.S2C_CHAPTER_INFO, ChapterInfo(a, m.chapterid));
    }

    public maildata AddMail(Account a, string title, string content, int rewardid, int count)
    {
        maildata m = new maildata { id = a.NextMailId++, time = Now(), titlelen = Len(title), title = title, contentlen = Len(content), content = content, rewardid = rewardid, count = count };
        a.Mails.Add(m);
        return m;
    }
}
