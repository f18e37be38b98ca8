// Stand-in for the game's server: the client's own table managers (Assets/Resources/Table), read once at start.
using System.Linq;

public static class Tables
{
    public static CarShopManager CarShop { get { return SingletonTable<CarShopManager>.Instance; } }
    public static BumperCarAttributeManager CarAttr { get { return SingletonTable<BumperCarAttributeManager>.Instance; } }
    public static CarlevelDataManager CarLevel { get { return SingletonTable<CarlevelDataManager>.Instance; } }
    public static CarConvertManager Convert { get { return SingletonTable<CarConvertManager>.Instance; } }
    public static FittingDataManager Fitting { get { return SingletonTable<FittingDataManager>.Instance; } }
    public static MaterialDataManager Material { get { return SingletonTable<MaterialDataManager>.Instance; } }
    public static RouletteDataManager Roulette { get { return SingletonTable<RouletteDataManager>.Instance; } }
    public static RouletteCostDataManager RouletteCost { get { return SingletonTable<RouletteCostDataManager>.Instance; } }
    public static RefreshCostDataManager RefreshCost { get { return SingletonTable<RefreshCostDataManager>.Instance; } }
    public static SelectRolecarInfoManager RoleCar { get { return SingletonTable<SelectRolecarInfoManager>.Instance; } }
    public static SignDataManager Sign { get { return SingletonTable<SignDataManager>.Instance; } }
    public static AchiDataManager Achi { get { return SingletonTable<AchiDataManager>.Instance; } }
    public static TaskDataManager Task { get { return SingletonTable<TaskDataManager>.Instance; } }
    public static UserLevelConfigManager UserLevel { get { return SingletonTable<UserLevelConfigManager>.Instance; } }
    public static StarRewardDataManager StarReward { get { return SingletonTable<StarRewardDataManager>.Instance; } }
    public static ChapterInfoManager Chapter { get { return SingletonTable<ChapterInfoManager>.Instance; } }
    public static CopylevelInfoMabager CopyLevel { get { return SingletonTable<CopylevelInfoMabager>.Instance; } }
    public static GoldShopDataManager GoldShop { get { return SingletonTable<GoldShopDataManager>.Instance; } }
    public static SkillConfigManager Skill { get { return SingletonTable<SkillConfigManager>.Instance; } }
    public static HeadIconManager Head { get { return SingletonTable<HeadIconManager>.Instance; } }
    public static GroundMsgDataManager Announce { get { return SingletonTable<GroundMsgDataManager>.Instance; } }

    /// <summary>Reads every table now, so no handler thread loads one while the client (same process in tests) does.</summary>
    public static void Load()
    {
        CarShop.GetAllItem(); CarAttr.GetAllItem(); CarLevel.GetAllItem(); Convert.GetAllItem(); Fitting.GetAllItem();
        Material.GetAllItem(); Roulette.GetAllItem(); RouletteCost.GetAllItem(); RefreshCost.GetAllItem(); RoleCar.GetAllItem();
        Sign.GetAllItem(); Achi.GetAllItem(); Task.GetAllItem(); UserLevel.GetAllItem(); StarReward.GetAllItem();
        Chapter.GetAllItem(); CopyLevel.GetAllItem(); GoldShop.GetAllItem(); Skill.GetAllItem(); Head.GetAllItem(); Announce.GetAllItem();
        SingletonTable<FirstChargeManager>.Instance.GetAllItem();
        SingletonTable<GemstoneDataManager>.Instance.GetAllItem(); SingletonTable<TreasureBoxConfigManager>.Instance.GetAllItem(); SingletonTable<BuffDataManager>.Instance.GetAllItem();
    }

    /// <summary>"a,b" -> ints; "" -> empty.</summary>
    public static int[] Ints(string s)
    {
        return string.IsNullOrEmpty(s) ? new int[0] : s.Split(',').Select(x => int.Parse(x.Trim())).ToArray();
    }

    /// <summary>Reward text "type,itemid,num;..." -> (type, itemid, num) triples.</summary>
    public static stReward[] Rewards(string s)
    {
        return string.IsNullOrEmpty(s) ? new stReward[0] : s.Split(';').Select(Ints)
            .Select(v => new stReward { type = v[0], itemid = v[1], itemnum = v[2] }).ToArray();
    }
}
