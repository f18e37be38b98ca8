/*
 * Holds the analytics event ID strings as public static fields, each value equal to its field
 * name. They cover guide start and finish, gem and gold spending, login, logout and play time, and
 * recharge. Gem, gold and experience output are split by source. The rest cover material and
 * fashion purchases, goods consumption and participation counts. Because these are static fields
 * rather than constants, any code can reassign them at runtime.
 */
using UnityEngine;

/// <summary>
/// 友盟统计--事件ID
/// </summary>
public class UmengeventId 
{

   
    /// <summary>
    /// The constructor does nothing. All values live on the type, so callers read them, for example
    /// UmengeventId.login, without creating an instance.
    /// </summary>
    public UmengeventId()
    {

    }
    //开始新手引导
    public static string startguide = "startguide";

    //完成新手引导
    public static string finishguide = "finishguide";

    //消耗钻石
    public static string consumegem = "consumegem";

    //消耗金币
    public static string consumegold = "consumegold";

    //登陆
    public static string login = "login";

    //登出
    public static string logout = "logout";

    //游戏时长
    public static string gameduration = "gameduration";

    //充值
    public static string recharge = "recharge";

    //活动
    public static string activitygemoutput = "activitygemoutput";
    //任务
    public static string taskgemoutput = "taskgemoutput";
    //邮件
    public static string mailgemoutput = "mailgemoutput";
    //抽奖
    public static string luckydrawgemoutput = "luckydrawgemoutput";
    //购买金币
    public static string gembuygoldoutput = "gembuygoldoutput";
    //活动
    public static string activitygoldoutput = "activitygoldoutput";
    //擂台奖励
    public static string taskgoldoutput = "taskgoldoutput";
    //签到
    public static string signingoldoutput = "signingoldoutput";

    //邮件
    public static string mailgoldoutput = "mailgoldoutput";

    //抽奖得到金币
    public static string luckydrawgoldoutput = "luckydrawgoldoutput";

    //抽奖得到物品
    public static string luckydrawGoodsOutput = "luckydrawGoodsOutput";

    //擂台奖励经验
    public static string taskexpoutput = "taskexpoutput";

    //购买道具
    public static string buymaterial = "buymaterial";

    //其他消耗道具
    public static string othermaterial = "othermaterial";

    //购买时装
    public static string buyfashion = "buyfashion";

    //其他时装
    public static string otherfashion = "otherfashion";

    //物品数量消耗
    public static string goodsconsume = "goodsconsume";

    //任务参与
    public static string taskparticipation = "taskparticipation";

    //活动参与
    public static string activityparticipation = "activityparticipation";

    //强化参与
    public static string strengthenpartici = "strengthenpartici";

    //时装装饰参与
    public static string decoratepartici = "decoratepartici";

    //pvp参与
    public static string pvppartici = "pvppartici";

   

}
