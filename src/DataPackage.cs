/// <summary>
/// Plain field-only records that carry game state: battle players, gemstones, rankings, shop and
/// car items, mail, friends, rooms, copy chapters and shop discounts. None has methods or
/// constructors, so every field starts at its default (0 or null) until something sets it, and
/// array and nested-object fields stay null until assigned. Several classes pair a uint length with
/// a string (usernamelength/username, len/name, titlelen/title, contentlen/content,
/// namelen/playerName) or a uint count with an array (cnt/skills, count/fittings). Nothing here
/// keeps a pair in step, so code that fills or reads one side must handle the other.
/// </summary>
public class battledata
{
	public int playerid;
	public int carid;
	public int ai;
	public uint usernamelength;
	public string username;
	public float pos_x;
	public float pos_z;
	public int angle;
	public int ownerid;
	public int roleid;
	public int engineid;
	public int ballonid;
	public int accelerateid;
	public int decorateid;
	public int headdressid;
	public int team;
	public int maxhp;
	public int maxmp;
	public int speed;
	public int SprintRange;
	public int BulletHurtRange;
	public int SkillAttackRange;
	public float SkillCDTime;
	public int exp;
	public int level;
	/// <summary>
	/// cnt and skills are set independently, and skills may still be null while cnt is nonzero, so
	/// a loop over skills should check the array itself rather than trust cnt alone.
	/// </summary>
	public uint cnt;
	public int[] skills;
}

public class gemstonedata
{
	public int id;
	public int resourceid;
	public float pos_x;
	public float pos_y;
	public float pos_z;
}

public class deletegemstonedata
{
	public int id;
}

public class battlerankdata
{
	public int userid;
	public int score;
}

public class stPlayerResult
{
	public int userid;
	public int rank;
	public int headid;
	public int level;
	public int kill;
	public int score;
	public int honor;
}

public class shopdata
{
	public int  carid ;
	public int  have ;
	public int buytype;
	public int  num ;
	public int second;
	public int cartype;
}

public class rankdata
{
	public int uid;
	public int head;
	public int dan;
	public int mark;
	public uint usernamelength;
	public string username;
	public int recv_award;
}

public class s2c_achievementdata
{
	public int id;
	public int count;
	/// <summary>
	/// A byte holds only 0 to 255, unlike the int state in maildata.
	/// </summary>
	public byte state;//--成就状态
}

public class syndata
{
	public int userid;
	public float pos_x;
	public float pos_z;
	/// <summary>
	/// angle is a float here but an int in battledata, so copying it across truncates toward zero;
	/// for example, 45.9f becomes 45.
	/// </summary>
	public float angle;
	public float v_x;
	public float v_z;
}

public class matchdata
{
	public int userid;
	public int slotid;
	public int headid;
	public int duan;
	public uint usernamelength;
	public string name;
}

public class stTeamPKData
{
	public int teamid;
	public int teamscore;
	public int teamkill;
}

public class treasureboxdata
{
	public int id;
	public int resourceid;
	public float pos_x;
	public float pos_y;
	public float pos_z;
}

public class meteoritedata
{
	public float x;
	public float z;
}

public class cane_ball
{
	public int           ballid;//--球id
	/// <summary>
	/// item starts null, so reading item.x on a newly created cane_ball throws until item is
	/// assigned.
	/// </summary>
	public meteoritedata item;
}

public class stFrindInfo
{
	public int      userid;
	public uint     len;
	public string   name;
	public int     headid;
	public int        duan;
	public int  lastOnline;
	public int onlineState;
	public int  isFriends;
}

public class RoomInfo
{
	public int userid;
	public uint len;
	public string name;
	public int headid;
	public int duan;
	public int  teamslot;
}

public class maildata
{
	public int id;
	public int time;
	public uint titlelen;
	public string title;
	public uint contentlen;
	public string content;
	public int rewardid;
	public int count;
	public int state;
}

public class boomdata
{
	public int id;
	public float x;
	public float z;
}

public class stMyFitting
{
	public int id;
	public int type;
	public int deadline;
	public int carid;
}

public class stMyCar
{
	public int carid;
	public int level;
	public float baseHP;
	public float baseMP;
	public float baseHurt;
	public float baseSpeed;
	public int skill1Level;
	public int skill2Level;
	public uint count;
	public int[] fittings;
	public int buytime;
}

public class stMaterial
{
	public int id;
	public int num;
}

public class stMaterialItem
{
	public int itemid;
	public int materialid;
	public int purchased;
}

public class stMiniPlayerInfo
{
	public int userid;//--玩家id
	public uint namelen;//--玩家昵称长度
	public string playerName;//--玩家昵称
	public int headid;//--玩家头像
	public int carid;//--当前选用的碰碰车id
	public int level;//--玩家等级
	public int lastSeasonScore;//--上赛季积分
	public int thisSeasonScore;//--本赛季积分
	public int thisSeasonGrade;//--本赛季段位
	public int maxSeasonScore;//--赛季最高积分
	public int firstNum;//--本赛季第一名次数
	public int maxKillNum;//--最大击杀玩家次数
	public int allKillNum;//--本赛季总击杀玩家次数
	public int allPlayNum;//--本赛季总对战次数
	public int thisSeasonWinNum;//--本赛季总胜场数
	public int thisSeasonBattleNum;//--本赛季总对战数
	public int lastSeasonRank;//--上赛季排名
	public int thisSeasonRank;//--本赛季全国排名
	public int lastSeasonReward;//--奖励是否领取
	public int logoutTs;//--离线时间
	public int onlineState;//--在线状态
	public int allCheShenJiangLin;//--本赛季获得车神降临成就次数
	public int allTianXiaWuShuang;//--本赛季获得天下无双成就次数
	public int all5Kill;//--本赛季获得5杀成就次数
	public int all4Kill;//--本赛季获得4杀成就次数
	public int all3Kill;//--本赛季获得3杀成就次数
	public int allMVP;//--本赛季获得MVP成就次数
	public int allZNK;//--本赛季获得战纳克成就次数
	public int allZGL;//--本赛季获得战光辉成就次数
}

public class stReward
{
	public int type;
	public int itemid;
	public int itemnum;
}

public class cpylevel_info
{
	public int levelID;
	public int starState;
}

public class stCopyChapterInfo
{
	public int chapterId;//--章节id
	public int starPrize;//--星标奖励领取状态
	public int starNum;//--已获得星星数
	public int levelNum;//--进度（已挑战关卡数）
	/// <summary>
	/// Creating this with new cpylevel_info[n] gives n null slots, so each element needs its own
	/// cpylevel_info before its fields are used.
	/// </summary>
	public cpylevel_info[] levelInfo;
}

public class stShopDiscount
{
	public int itemid;
	public float discount;
}
