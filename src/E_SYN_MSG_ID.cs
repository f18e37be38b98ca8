/// <summary>
/// 协议号
/// </summary>
public enum E_SYN_MSG_ID : ushort
{
    /// <summary>
    /// se-sc 登陆信息
    /// </summary>
    E_L2C_LOGIN_INFO = 1,

    /// <summary>
    /// 玩家数据
    /// </summary>
    E_S2C_PLAYERINFO = 10001,
    /// <summary>
    /// 同步坐标
    /// </summary>
    E_S2C_SYN_POS = 10002,
    /// <summary>
    /// 同步速度
    /// </summary>
    E_S2C_SYN_V = 10003,
    /// <summary>
    /// 创建宝石
    /// </summary>
    E_S2C_CREATGEMSTONE = 10004,
    /// <summary>
    /// 删除宝石
    /// </summary>
    E_S2C_DELECTGEMSTONE = 10005,
    /// <summary>
    /// 刷新排行榜
    /// </summary>
    E_S2C_REFRESHRANKING = 10006,
    /// <summary>
    /// 生成buff
    /// </summary>
    E_S2C_GENERATEBUFFRECT = 10008,
    /// <summary>
    /// 删除buff矩形
    /// </summary>
    E_S2C_DELETEBUFFRECT = 10009,
    /// <summary>
    /// 删除buff实体
    /// </summary>
    E_S2C_DELETEBUFF = 10010,
    /// <summary>
    /// 同步buff数值
    /// </summary>
    E_S2C_DEALBUFFVALUE = 10011,
    /// <summary>
    /// 进入战斗
    /// </summary>
    E_S2C_ENTERBATTLE = 10012,
    /// <summary>
    /// 同步开始时间
    /// </summary>
    E_S2C_SYN_STARTTIME = 10013,
    /// <summary>
    /// 同步钻石和金币
    /// </summary>
    E_S2C_SYN_GLOD_DIAMOND = 10014,
    /// <summary>
    /// 同步修改名字
    /// </summary>
    E_S2C_SYN_CHANGENAME = 10015,
    /// <summary>
    /// 播放buff表现效果
    /// </summary>
    E_S2C_SYN_PLAYBUFFENTITYEFFECT = 10016,
    /// <summary>
    /// 同步收到退出战斗
    /// </summary>
    E_S2C_SYN_EXITBATTLE = 10017,
    /// <summary>
    /// 同步广播更新血条
    /// </summary>
    E_S2C_SYN_UPDATEBLOOD = 10018,
    /// <summary>
    /// 同步积分
    /// </summary>
    E_S2C_SYN_SCORE = 10019,
    /// <summary>
    /// 同步战斗结果
    /// </summary>
    E_S2C_SYN_BATTLE_RESULT = 10020,
    /// <summary>
    /// 同步玩家死亡
    /// </summary>
    E_S2C_SYN_PLAYER_DIE = 10021,
    /// <summary>
    /// 同步历史最高积分
    /// </summary>
    E_S2C_SYN_HIGH_SCORE = 10022,
    /// <summary>
    /// 同步玩家复活
    /// </summary>
    E_S2C_SYN_REALIVE = 10023,
    /// <summary>
    /// 显示玩家die信息
    /// </summary>
    E_S2C_SYN_SHOWPLAYERINFO = 10024,
    /// <summary>
    /// 同步头像
    /// </summary>
    E_S2C_SYN_CHANGEHEAD = 10025,
    /// <summary>
    /// 匹配的玩家
    /// </summary>
    E_S2C_SYN_MATCH_PLAYERS = 10026,
    /// <summary>
    /// The enum is a ushort, so any new id must fit in 0–65535. C# also accepts a repeated value
    /// silently, so check a new number against both the 10xxx and 11xxx ranges.
    /// </summary>
    E_S2C_SYN_TEAMPK = 10027,
    /// <summary>
    /// The 11xxx ids sit between 10027 and 10028 only in source order. Every value is set
    /// explicitly, so position does not matter, and the 10xxx series resumes after this block.
    /// </summary>
    E_S2C_SYN_SHOPINFO = 11001,
    E_S2C_SYN_POSSESSCAR = 11002,
    E_S2C_SYN_BUYCAR = 11003,
    E_S2C_SYN_GOBATTLER = 11004,
    E_S2C_SYN_UPDATEACHIEVEMENT = 11005,
    E_S2C_SYN_REDDOT = 11006,
    E_S2C_RANK_CURR_LEADERBOARD = 11007,
    E_S2C_RANK_LAST_LEADERBOARD = 11008,
    E_S2C_RANK_ENDLESS_LEADERBOARD = 11009,
    /// <summary>
    /// Declared ahead of 11010. The explicit number, not the position, is the protocol id.
    /// </summary>
    E_S2C_RANK_LAST_RECEIVEAWARD = 11011,
    E_S2C_SYN_UPDATETASK = 11010,
    E_S2C_DELCOLLISIONDESTRUCTION = 11012,
    E_S2C_SYN_PING = 11013,
    E_S2C_SYN_CHOOSECAR = 11014,
    E_S2C_SYN_UPDATETREASUREBOXLST = 11015,
    E_S2C_SYN_DEALTREASUREBOXVALUE = 11016,
    E_S2C_SYN_PLAYTREASUREBOXEFFECT = 11017,
    E_S2C_SYN_DELTREASUREBOXEFFECT = 11018,
    E_S2C_SYN_DELTREASUREBOXENITY = 11019,
    /// <summary>
    /// Last of the 11xxx ids; 11021 is the next unused number in this block.
    /// </summary>
    E_S2C_SYN_SCENE_EFFECT_METEORITE = 11020,
    /// <summary>
    /// 同步释放技能
    /// </summary>
    E_S2C_SYN_RELEASE_SKILL = 10028,
    /// <summary>
    /// 被攻击
    /// </summary>
    E_S2C_SYN_BEATTACK = 10029,
    /// <summary>
    /// 广播玩家信息
    /// </summary>
    E_S2C_SYN_DECLARE_MESSAGE = 10030,
    /// <summary>
    /// 广播游戏内tips
    /// </summary>
    E_S2C_SYN_BATTLETIPS = 10031,
    /// <summary>
    /// 广播
    /// </summary>
    E_S2C_SYN_DUAN = 10032,
    /// <summary>
    /// From 10028 to 10083 the ids run consecutively with no gaps. 10084 is already held by
    /// E_OPERATION_END.
    /// </summary>
    E_S2C_SYN_FRIENDS = 10033,
    E_S2C_SYN_ROOMINFO = 10034,
    E_S2C_SYN_BEINVIE = 10035,
    E_S2C_SYN_INVITERESPONSE = 10036,
    E_S2C_SYN_EXITROOM = 10037,
    E_S2C_SYN_EXP = 10038,
    E_S2C_SYN_SKILL = 10039,
    E_S2C_SYN_SELECTSKILL = 10040,
    E_S2C_SYN_ATTRS = 10041,
    E_S2C_SYN_MAILS = 10042,
    E_S2C_SYN_NEW_MAIL = 10043,
    E_S2C_SYN_DEL_MAIL = 10044,
    E_S2C_SYN_MAIL_STATE = 10045,
    E_S2C_SYN_ROLL_BALL = 10046,
    E_S2C_SYN_CANE_BALL = 10047,
    E_S2C_SYN_CYCLONE = 10048,
    E_S2C_SYN_TIME_BOMB = 10049,
    E_S2C_SYN_ICE_MELT = 10050,
    E_S2C_SYN_TIMEBOMB_EXPLODE = 10051,
    E_S2C_SYN_ENABLE_TRIP = 10052,
    E_S2C_SYN_BOOM_BALL_POS = 10053,
    E_S2C_SYN_BUBBLE_POS = 10054,
    E_S2C_SYN_DELETE_CANEBALL = 10055,
    E_S2C_SYN_ENTER_BUBBLE = 10056,
    E_S2C_SYN_MY_FITTING = 10057,
    E_S2C_SYN_MY_MATERIAL = 10058,
    E_S2C_SYN_BUY_FITTING = 10059,
    E_S2C_SYN_LOAD_FIT = 10060,
    E_S2C_SYN_UNLOAD_FIT = 10061,
    E_S2C_SYN_CAR_LEVELUP = 10062,
    E_S2C_SYN_CAR_SKILL_LEVELUP = 10063,
    E_S2C_SYN_CONVERT_CAR = 10064,
    E_S2C_SYN_MATERIAL_SHOP = 10065,
    E_S2C_SYN_USER_LEVELUP = 10066,
    E_S2C_SYN_REWARD = 10067,
    E_S2C_SYN_REWARDINFO = 10068,
    E_S2C_SYN_BATTLE_REWARD = 10069,
    E_S2C_SYN_ACTIVITEINFO = 10070,
    E_S2C_SYN_EXITROOM_SPECIAL = 10071,
    E_S2C_SYN_SHOWMInPLAYERINFO = 10072,
    E_S2C_SYN_AI_CHANGEOWNER = 10073,
    E_S2C_SYN_GO = 10074,
    E_S2C_SYN_ANNOUNCE = 10075,
    E_S2C_SYN_EXCHANGEREWARD = 10076,
    E_S2C_SYN_CHAPTERINFO = 10077,
    E_S2C_SYN_CPYLEVEL_CARS = 10078,
    E_S2C_SYN_ADD_CAR = 10079,
    E_S2C_SYN_CPY_TASK_STATE = 10080,
    E_S2C_SYN_CPY_USING_CAR = 10081,
    E_S2C_SYN_CPY_EVALUATE = 10082,
    E_S2C_SYN_SHOP_DISCOUNT = 10083,
    /// <summary>
    /// Equals 10083 + 1, one past the highest 10xxx id. The 11001–11020 ids are larger than this
    /// value.
    /// </summary>
    E_OPERATION_END = 10084,
}
