// Stand-in for the game's server: one player's record, kept in the server's accounts file (GameServer.AccountsFile).
using System;
using System.Collections.Generic;
using ZalviTix;

public class Account
{
    public string Name;                 // account name the client logs in with
    public int UserId, SessionKey;
    [System.Text.Json.Serialization.JsonIgnore] public GameServer.Connection Conn;  // null while offline
    public int LastOnline;

    public string Nick;
    public int Level = 1, Exp, Gold = 1000, Diamond = 20, Head = 1, Role, CarId, Guide, ChangeNameCount;
    public bool First = true;           // until the first c2s_choose_car
    public bool Recharged;
    public readonly Dictionary<int, stMyCar> Cars = new Dictionary<int, stMyCar>();
    public readonly Dictionary<int, stMyFitting> Fittings = new Dictionary<int, stMyFitting>();
    public readonly Dictionary<int, int> FittingExpire = new Dictionary<int, int>();   // unix time, absent = permanent
    public readonly Dictionary<int, int> Materials = new Dictionary<int, int>();
    public readonly List<maildata> Mails = new List<maildata>();
    public int NextMailId = 1;
    public readonly HashSet<int> Friends = new HashSet<int>();
    public readonly HashSet<int> Applies = new HashSet<int>();    // user ids asking to be my friend

    // Progress counters by the finish kind of the task / achievement tables ("kind,target").
    public readonly Dictionary<int, int> TaskCounts = new Dictionary<int, int>();
    public readonly Dictionary<int, int> AchiCounts = new Dictionary<int, int>();
    public readonly HashSet<int> TasksClaimed = new HashSet<int>();
    public readonly HashSet<int> AchisClaimed = new HashSet<int>();

    public int SignDays;
    public DateTime SignDate;

    public int Duan = 101, Score, LastSeasonScore, EndlessMax, LastSeasonRankAward;  // award: 0 none, 1 claimable, 2 claimed
    public int CurLevelId = 101;
    public readonly Dictionary<int, int> LevelStars = new Dictionary<int, int>();    // level id -> star bits 1|2|4
    public readonly Dictionary<int, int> StarPrizes = new Dictionary<int, int>();    // chapter id -> claimed bits 1|2|4
    public int Car1, Car2, Car3;        // career lineup

    public stMaterialItem[] ShopItems;
    public int ShopRefreshNum;
    public DateTime ShopDay, RouletteDay;
    public int RouletteNum;
    public bool RouletteFreeUsed;
    public readonly HashSet<string> UsedCodes = new HashSet<string>();

    public bool Online { get { return Conn != null; } }
    public int Material(int id) { int n; Materials.TryGetValue(id, out n); return n; }
}
