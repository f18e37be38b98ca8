/*
 * Declares the payload classes that SynPackageDecoder fills from received byte buffers, one class
 * per message, each made only of public fields with no methods or checks. Every array and every
 * string field is declared directly after a uint field whose name marks a count or length, such as
 * cnt, len, length, count or levelNum. Classes prefixed s2c, l2c and syn are all passed to the
 * same GenericsDecode call. Only the four room classes at the top implement IMessage.
 */
namespace ZalviTix
{
    /// <summary>
    /// count is unsigned while roomid, mode, hostuserid and mapid are signed ints; infos follows
    /// count.
    /// </summary>
    public class s2c_roominfo : IMessage
    {
        public int roomid;
        public int mode;
        public int hostuserid;
        public int mapid;
        public uint count;
        public RoomInfo[] infos;
    }
    /// <summary>
    /// Carries a single RoomInfo, not a list, beside the room id and mode.
    /// </summary>
    public class s2c_beinvited : IMessage
    {
        public int roomid;
        public int mode;
        public RoomInfo info;
    }
    /// <summary>
    /// Holds only a length and a name, with no room or user id.
    /// </summary>
    public class s2c_inviteresponse : IMessage
    {
        public uint len;
        public string name;
    }
    public class s2c_exitroom : IMessage
    {
        public int userid;
    }

    /// <summary>
    /// Has no IMessage marker; ip is a string preceded by len, and sessionKey is a 32-bit int.
    /// </summary>
    public class l2c_user_login
    {
        public uint len;
        public string ip;
        public int port;
        public int userid;
        public int sessionKey;
    }
    /// <summary>
    /// Has two counted parts: iplen belongs with ip, and icount with the battledata array lst.
    /// </summary>
    public class s2c_enterbattle
    {
        public uint iplen;
        public string ip;
        public int port;
        public int roomid;
        public int roomtype;
        public int mapid;
        public int levelid;
        public uint icount;
        public battledata[] lst;
    }
    /// <summary>
    /// userid and isnew are unsigned, and timetick is a 64-bit long.
    /// </summary>
    public class s2c_playerinfo
    {
        public uint userid;
        public uint isnew;
        public long timetick;
    }
    /// <summary>
    /// Carries a full x, y and z position, whereas s2c_syn_boom_ball_pos carries only x and z.
    /// </summary>
    public class s2c_generatebuffrect
    {
        public int zoneid;
        public int eventid;
        public float x;
        public float y;
        public float z;
    }
    public class s2c_deletebuffrect
    {
        public int zoneid;
    }
    /// <summary>
    /// Has the same two fields as s2c_playbuffeffect below.
    /// </summary>
    public class s2c_deletebuff
    {
        public int userid;
        public int buffid;
    }
    public class s2c_playbuffeffect
    {
        public int userid;
        public int buffid;
    }
    public class s2c_dealbuffvalue
    {
        public int userid;
        public int buffid;
        public int value;
    }


    /// <summary>
    /// Field names taget and vauleHp are spelled as shown; isBuff is an int, not a bool.
    /// </summary>
    public class s2c_updateblood
    {
        public int taget_userid;
        public int vauleHp;
        public int valueMp;
        public int isBuff;

    }
    public class s2c_generategemstone
    {
        public int type;
        public uint stoneCnt;
        public gemstonedata[] lst;
    }

    public class s2c_deletegemstone
    {
        public int stoneid;
    }
    /// <summary>
    /// Besides the outcome, carries a counted gemstonedata list after length.
    /// </summary>
    public class s2c_player_die
    {
        public int userid;
        public int attacker;
        public int state; // 0,respawn; 1 gameover
        //gemstone
        public uint length;
        public gemstonedata[] gemstonedatalst;
    }
    /// <summary>
    /// Position is float while angle is a whole int.
    /// </summary>
    public class syn_realive
    {
        public int userid;
        public float pos_x;
        public float pos_y;
        public float pos_z;
        public int angle;
    }
    /// <summary>
    /// teamRank and teamKill are per team; per-player rows follow length in playerinfo.
    /// </summary>
    public class s2c_battleresult
    {
        public int roomtype;
        public int teamRank;
        public int teamKill;
        public uint length;
        public stPlayerResult[] playerinfo;
    }

    public class s2c_battlereward
    {
        public int userid;
        public uint len;
        public stReward[] rewards;
    }

    public class s2c_updaterank
    {
        public uint rankCnt;
        public battlerankdata[] lst;
    }
    public class s2c_selfbattleinfo
    {

        public int score;
        public int killcount;
    }

    /// <summary>
    /// lastK is signed while length, which precedes the syndata array, is unsigned.
    /// </summary>
    public class s2c_syn_pos
    {
        public int lastK;
        public uint length;
        public syndata[] data;
    }

    public class s2c_syn_starttime
    {
        public uint randseed;
        public uint second;
    }
    public class s2c_exitbattle
    {
        public int userid;
    }

    /// <summary>
    /// s2c_possesscar and s2c_gobattler below declare the same cnt and shopdata array.
    /// </summary>
    public class s2c_shopinfo
    {
        public uint cnt;
        public shopdata[] lst;
    }
    public class s2c_possesscar
    {
        public uint cnt;
        public shopdata[] lst;
    }
    public class s2c_buycar
    {
        public shopdata shop;
    }
    public class s2c_gobattler
    {
        public uint cnt;
        public shopdata[] lst;
    }
    
    public class syn_car_out
    {
        public int carid;
    }
    public class s2c_updateachievement
    {
        public uint length;
        public s2c_achievementdata[] data;
    }
    public class s2c_updatetask
    {
        public uint length;
        public s2c_achievementdata[] data;
    }
    /// <summary>
    /// The name field is capitalised as Name, unlike name elsewhere.
    /// </summary>
    public class s2c_high_score
    {
        public uint namelen;
        public string Name;
        public int score;
    }
    public class s2c_reddot
    {
        public int reddotcount;
    }
    /// <summary>
    /// myreward and seasonLeftDay are ushort, so each ranges from 0 to 65535.
    /// </summary>
    public class s2c_ranklistdata
    {
        public int ranktype;
        public int myrank;
        public ushort myreward;
        public ushort seasonLeftDay;
        public int endlessMaxScore;
        public uint length;
        public rankdata[] datas;
    }

    public class s2c_rank_last_receiveaward
    {
        public int diamond;
        public int gold;
        public int carId;
    }
    /// <summary>
    /// gold and diamond are int here but uint in s2c_showplayerinfo, so a value above 2147483647
    /// fits the latter and not this class.
    /// </summary>
    public class s2c_player_token
    {
        public int gold;
        public int diamond;
    }
    /// <summary>
    /// nameLength sits directly before playerName; the other fields are single values.
    /// </summary>
    public class s2c_showplayerinfo
    {
        public int userid;
        public uint nameLength;
        public string playerName;
        public int headid;
        public uint roleid;
        public uint carid;
        public uint gold;
        public uint diamond;
        public int level;
        public int exp;
        public int guide;

        public int duan;
        public int score;
        public int curlevelid;
        public int changenamecount;
    }
    public class s2c_minPlayerInfo
    {
        public stMiniPlayerInfo info;
    }
    public class s2c_rename
    {
        public uint namelen;
        public string name;
        public int changenamecount;
    }
    public class s2c_changehead       //换头像
    {
        public int id;
    }
    /// <summary>
    /// type is a byte, 0 to 255, and the ids are ints after a uint length.
    /// </summary>
    public class s2c_delcollisiondestruction
    {
        public byte type;
        public uint length;
        public int[] id;
    }

    public class s2c_syn_ping
    {
        public uint userid;
    }

    public class s2c_choose_car
    {
        public stMyCar car;
    }

    public class s2c_updatetreasureboxlst
    {
        public int type;
        public uint count;
        public treasureboxdata[] item;  
    }

    public class s2c_dealtreasureboxvalue
    {
        public int userid;
        public int id;
        public int value;
    }

    public class s2c_match_players
    {
        public int type;
        public uint length;
        public matchdata[] dat;
    }
    /// <summary>
    /// Exactly two teams, each one stTeamPKData.
    /// </summary>
    public class syn_teampk
    {
        public stTeamPKData redteam;
        public stTeamPKData blueteam;
    }

    /// <summary>
    /// Same fields as s2c_deltreasurebox_effect; only the decoder used tells them apart.
    /// </summary>
    public class s2c_playtreasurebox_effect
    {
        public int userid;
        public int id;
    }
    public class s2c_deltreasurebox_effect
    {
        public int userid;
        public int id;
    }
    public class s2c_deltreasurebox_enity
    {
        public int id;
    }


    public class s2c_syn_sceneeffect_meteorite
    {
        public int type;
        public uint count;
        public meteoritedata[] items;
    }

    public class s2c_syn_release_skill
    {
        public int userid;
        public int skillid;
    }
    public class s2c_syn_beattack
    {
        public int userid;
        public int skillid;
    }
    public class s2c_syn_guide_tips
    {
        public int guidetips;
    }
    /// <summary>
    /// The meaning of param1 to param3 depends on type; this class gives them no names.
    /// </summary>
    public class s2c_syn_battletips
    {
        public int type;
        public int param1;
        public int param2;
        public int param3;
    }
    public class s2c_syn_duan
    {
        public int duan;
        public int score;
    }

    public class s2c_syn_friends
    {
        public int tag;
        public uint cnt;
        public stFrindInfo[] infoss;
    }

    public class s2c_updateexp
    {
        public int userid;
        public int level;
        public int exp;
    }
    public class s2c_updateskill
    {
        public int userid;
        public int skill;
    }
    /// <summary>
    /// The three skill choices are fixed fields, not an array.
    /// </summary>
    public class s2c_selectskill
    {
        public int grade;
        public int skill1;
        public int skill2;
        public int skill3;
    }
    /// <summary>
    /// SkillCDTime is the only float; all other attributes are ints.
    /// </summary>
    public class s2c_syn_attrs
    {
        public int userid;
        public int maxHP;
        public int maxMP;
        public int Speed;
        public int SprintRange;
        public int BulletHurtRange;
        public int SkillAttackRange;
        public float SkillCDTime;
    }

    public class s2c_syn_mails
    {
        public uint length;
        public maildata[] items;
    }
    public class s2c_syn_new_mail
    {
        public maildata item;
    }
    public class s2c_syn_del_mail
    {
        public int id;
    }
    public class s2c_syn_mail_state
    {
        public int mailID;
        public int state;
    }
    public class s2c_syn_boom_ball_pos
    {
        public int type;
        public int id;
        public int userid;
        public float x;
        public float z;
    }
    /// <summary>
    /// Unlike the list messages, count here is a signed int and items holds a single meteoritedata,
    /// not an array.
    /// </summary>
    public class s2c_syn_roll_ball
    {
        public int count;
        public meteoritedata items;
    }

    public class s2c_syn_cane_ball
    {
        public uint cnt;
        public cane_ball[] items;
    }
    public class s2c_syn_cyclone
    {
        public uint cnt;
        public meteoritedata[] items;
    }

    public class s2c_syn_time_bomb
    {
        public uint cnt;
        public boomdata[] items;
    }
    public class s2c_syn_ice_melt
    {
        public int iceid;
    }
    public class s2c_syn_timebomb_explode
    {
        public int bombid;
        public int state; //如果 0代表这个哑弹; 其他 代表正常爆炸
    }
    public class s2c_syn_enable_trip
    {
        public int enable;// 0 不准使用挂车; 1准许使用 
    }


    public class syn_delete_caneball
    {
        public int ballid;
    }

    public class syn_bubble
    {
        public meteoritedata pos;
    }
    public class syn_enter_bubble
    {
        public int userid;
    }
    public class s2c_syn_my_car
    {
        public uint cnt;
        public stMyCar[] cars;
    }

    public class s2c_syn_my_material
    {
        public uint cnt;
        public stMaterial[] materials;
    }
    public class s2c_syn_my_fitting
    {
        public uint cnt;
        public stMyFitting[] fittings;
    }
    public class s2c_syn_buy_fitting
    {
        public stMyFitting fit;
    }

    /// <summary>
    /// Same fields as s2c_syn_unload_fit.
    /// </summary>
    public class s2c_syn_load_fit
    {
        public stMyCar car;
        public stMyFitting fit;
    }
    public class s2c_syn_unload_fit
    {
        public stMyCar car;
        public stMyFitting fit;
    }
    public class s2c_syn_car_levelup
    {
        public stMyCar car;
    }
    public class s2c_syn_car_skill_up
    {
        public int skillid;
    }
    /// <summary>
    /// refreshNum and refreshTime precede the counted stMaterialItem list.
    /// </summary>
    public class s2c_syn_material_shop
    {
        public int refreshNum;
        public int refreshTime;
        public uint cnt;
        public stMaterialItem[] items;
    }
    public class s2c_syn_convert_car
    {
        public stMyCar car;
    }
    public class s2c_syn_user_levelup
    {
        public int level;
        public int exp;
    }


    /// <summary>
    /// The roulette items are plain int ids after a uint cnt.
    /// </summary>
    public class s2c_syn_roulette_item
    {
        public uint cnt;
        public int[] itemids;
    }
    public class s2c_syn_roulette_info
    {
        public int isFree;
        public int freeTime;
        public int rouletteNum;
    }
    public class s2c_activity_info
    {
        public int validAct;
        public int signinDays;
        public int signinToday;
    }


    public class s2c_exitbattle_special
    {
        public int userid;
    }


    public class s2c_AI_ChangeOwner
    {
        public int id;
        public int ownerID;
    }

    /// <summary>
    /// For steps 0 to 2 the number shown is 3 minus step, so step 1 gives 2.
    /// </summary>
    public class s2c_go
    {
        public int step;  //0: 3, 1: 2, 2: 1, 3: go, 4: battle
    }

    public class s2c_announce
    {
        public int type;
        public uint len;
        public string info;
    }

    /// <summary>
    /// levelNum is the uint declared before the cpylevel_info array, following the count-then-array
    /// pattern.
    /// </summary>
    public class s2c_chapter_info
    {
        public int bFrist;
        public int curlevelid;
        public int chapterId;
        public int starPrize;
        public int starNum;
        public uint levelNum;
        public cpylevel_info[] levelInfo;
    }

    public class s2c_copylevel_cars
    {
        public int car1;
        public int car2;
        public int car3;
    }
    /// <summary>
    /// curwave, titlewave and bossid precede a counted battledata list, the same element type used
    /// in s2c_enterbattle.
    /// </summary>
    public class s2c_add_car
    {
        public int curwave;
        public int titlewave;
        public int bossid;
        public uint cnt;
        public battledata[] data;
    }
    /// <summary>
    /// Three fixed state and value pairs; a fourth would need new fields.
    /// </summary>
    public class s2c_cpy_task
    {
        public int taskState1;
        public int taskValue1;
        public int taskState2;
        public int taskValue2;
        public int taskState3;
        public int taskValue3;
    }
    /// <summary>
    /// Three fixed slots, like car1 to car3 in s2c_copylevel_cars.
    /// </summary>
    public class s2c_cpy_using_car
    {
        public int carState1;
        public int carState2;
        public int carState3;
    }
    /// <summary>
    /// Same len and stReward array pattern as s2c_battlereward, but without a userid.
    /// </summary>
    public class s2c_exchangereward
    {
        public uint len;
        public stReward[] rewards;
    }

    public class s2c_cpylevel_evaluate
    {
        public int levelid;
        public int star;
    }

    /// <summary>
    /// count is a signed int and shopItems is a single stShopDiscount, not an array.
    /// </summary>
    public class s2c_shop_discount
    {
        public int shopType;  // 0全部  1碎片
        public int isall;
        public int count;
        public stShopDiscount shopItems;
    }
}
