/*
 * Declares one message class per request, each a subclass of IMessage whose constructor fixes
 * protokind to 1001 and assigns its own msgid. The msgids used here fall in 2–58, 100–119 and a
 * lone 9999. No two of these classes share a msgid, and none reuses c2s_real_login's msgid 1, so
 * the pair alone tells them apart even where their payload fields are identical. Payload lives in
 * public fields that start at their defaults (0 for numbers, null for strings and arrays) until
 * the sender fills them. Several messages carry a count or length field next to a string or array,
 * and none of these classes computes one from the other, so both must be set together.
 */
namespace ZalviTix
{
    /// <summary>
    /// No payload fields, so this message is described entirely by its inherited pair, here 1001
    /// and 100; the other field-less classes below work the same way.
    /// </summary>
    public class c2s_getshop : IMessage
    {
        public c2s_getshop ()
        {
            this.protokind = 1001;
            this.msgid = 100;
        }
    }

    public class c2s_getmecar : IMessage
    {
        public c2s_getmecar ()
        {
            this.protokind = 1001;
            this.msgid = 106;
        }
    }

    public class c2s_buycar : IMessage
    {
        /// <summary>
        /// Defaults to 0 until the sender assigns it; nothing in this class checks the value.
        /// </summary>
        public int carid;

        public c2s_buycar ()
        {
            this.protokind = 1001;
            this.msgid = 101;
        }
    }

    /// <summary>
    /// Same single int carid layout as c2s_buycar; only msgid 102 versus 101 separates the two, so
    /// giving them the same number would make them indistinguishable.
    /// </summary>
    public class c2s_gobattler : IMessage
    {
        public int carid;
        public c2s_gobattler ()
        {
            this.protokind = 1001;
            this.msgid = 102;
        }
    }

    public class c2s_enterbattle : IMessage
    {
        /// <summary>
        /// A byte, so only 0 to 255 fits; a wider int has to be cast by the caller, and in an
        /// unchecked context (byte)300 wraps to 44.
        /// </summary>
        public byte battletype;

        public c2s_enterbattle ()
        {
            this.protokind = 1001;
            this.msgid = 10;
        }
    }

    public class c2s_createbuffentity : IMessage
    {
        /// <summary>
        /// Both ids are plain ints defaulting to 0, so an unset field cannot be told apart from an
        /// explicit 0.
        /// </summary>
        public int userid;
        public int buffid;
        public c2s_createbuffentity()
        {
            this.protokind = 1001;
            this.msgid = 5;
        }
    }

    public class c2s_exitbattle : IMessage
    {
        public c2s_exitbattle()
        {
            this.protokind = 1001;
            this.msgid = 12;
        }
    }

    public class c2s_eatgemstone : IMessage
    {
        public int userid;

        public int gemstoneid;

        public c2s_eatgemstone()
        {
            this.protokind = 1001;
            this.msgid = 4;
        }
    }

    public class c2s_syn_pos : IMessage
    {
        /// <summary>
        /// lastK, length and data are independent fields: length is not computed from data.Length,
        /// and data stays null until an array is assigned, so any consistency between them is left
        /// to the code that fills the message.
        /// </summary>
        public int lastK;
        public uint length;
        public syndata[] data;

        public c2s_syn_pos()
        {
            this.protokind = 1001;
            this.msgid = 2;
        }
    }

    public class c2s_ping : IMessage
    {
        public c2s_ping()
        {
            this.protokind = 1001;
            this.msgid = 6;
        }
    }

    public class cs2_updateachievement : IMessage
    {
        public cs2_updateachievement()
        {
            this.protokind = 1001;
            this.msgid = 13;
        }
    }

    public class c2s_updatetask : IMessage
    {
        public c2s_updatetask()
        {
            this.protokind = 1001;
            this.msgid = 17;
        }
    }

    public class c2s_syn_resurrection : IMessage
    {
        /// <summary>
        /// A plain int with no range enforced here; any value, including negatives, can be
        /// assigned.
        /// </summary>
        public int type;
        public c2s_syn_resurrection()
        {
            this.protokind = 1001;
            this.msgid = 9;
        }
    }

    public class c2s_syn_receiveachi : IMessage
    {
        /// <summary>
        /// c2s_syn_receiveachi and c2s_syn_receivetask below share this single int id layout; only
        /// msgids 14 and 18 keep them apart.
        /// </summary>
        public int id;
        public c2s_syn_receiveachi()
        {
            this.protokind = 1001;
            this.msgid = 14;
        }
    }

    public class c2s_syn_receivetask : IMessage
    {
        public int id;
        public c2s_syn_receivetask()
        {
            this.protokind = 1001;
            this.msgid = 18;
        }
    }

    public class c2s_reddot : IMessage
    {
        public c2s_reddot()
        {
            this.protokind = 1001;
            this.msgid = 15;
        }
    }

    public class c2s_playerinfo : IMessage
    {
        public int userid;
        public c2s_playerinfo()
        {
            this.protokind = 1001;
            this.msgid = 16;
        }
    }

    public class c2s_RankList : IMessage
    {
        /// <summary>
        /// A free int; this class defines no set of allowed values and performs no check.
        /// </summary>
        public int rankType;

        public c2s_RankList()
        {
            this.protokind = 1001;
            this.msgid = 103;
        }
    }
    public class c2s_Rank_receiveaward : IMessage
    {
        public c2s_Rank_receiveaward()
        {
            this.protokind = 1001;
            this.msgid = 107;
        }
    }

    public class c2s_rename : IMessage
    {
        /// <summary>
        /// namelen and name are separate: namelen starts at 0 and name at null, and neither updates
        /// the other. Assigning a 5-character string to name leaves namelen at 0 unless it is
        /// assigned as well.
        /// </summary>
        public uint namelen;
        public string name;

        public c2s_rename ()
        {
            this.protokind = 1001;
            this.msgid = 7;
        }
    }

    public class c2s_changehead : IMessage
    {
        public int id;

        public c2s_changehead ()
        {
            this.protokind = 1001;
            this.msgid = 8;
        }
    }

    public class c2s_recharge : IMessage
    {
        public int rechargeId;
        public c2s_recharge ()
        {
            this.protokind = 1001;
            this.msgid = 19;
        }
    }

    public class c2s_cardie : IMessage
    {
        /// <summary>
        /// Two ints of the same type side by side, so swapping userid and attackerid still
        /// compiles; assign them by name to avoid mixing them up.
        /// </summary>
        public int userid;
        public int attackerid;
        public c2s_cardie ()
        {
            this.protokind = 1001;
            this.msgid = 109;
        }
    }



    public class c2s_collisiondestruction : IMessage
    {
        public int id;
        public c2s_collisiondestruction ()
        {
            this.protokind = 1001;
            // msgid 108 sits directly below c2s_cardie's 109, so renumbering either one risks a
            // collision.
            this.msgid = 108;
        }
    }

    public class c2s_readybattle : IMessage
    {
        public c2s_readybattle ()
        {
            this.protokind = 1001;
            this.msgid = 110;
        }
    }

    public class c2s_choose_car : IMessage
    {
        public int roleid;
        public int carid;
        /// <summary>
        /// Unlike c2s_rename, namelen starts at 32 through a field initializer, which runs before
        /// both the base and the derived constructor bodies. name is still null, so a 10-character
        /// name leaves namelen at 32 unless it is changed.
        /// </summary>
        public uint namelen = 32;
        public string name;

        public c2s_choose_car ()
        {
            this.protokind = 1001;
            this.msgid = 20;
        }
    }

    public class c2s_eat_treasurebox : IMessage
    {
        public int userid;
        public int id;

        public c2s_eat_treasurebox ()
        {
            this.protokind = 1001;
            this.msgid = 111;
        }
    }

    public class c2s_release_skill : IMessage
    {
        public int userid;

        public int skillid;

        public c2s_release_skill()
        {
            this.protokind = 1001;
            this.msgid = 21;
        }
    }

    public class c2s_attack : IMessage
    {
        public int userid;

        public int skillid;

        /// <summary>
        /// cnt and target are separate: target is null until assigned and cnt is not derived from
        /// its length, so cnt stays 0 unless the sender assigns it.
        /// </summary>
        public uint cnt;

        public int[] target;

        public c2s_attack()
        {
            this.protokind = 1001;
            this.msgid = 11;
        }
    }

    public class c2s_createroom : IMessage
    {
        public int roomtpye;
        public c2s_createroom()
        {
            // From here on the constructors assign protokind and msgid without "this.", which
            // reaches the same inherited protected fields with the same effect.
            protokind = 1001;
            msgid = 25;
        }
    }

    public class c2s_leaceroom : IMessage
    {
        public c2s_leaceroom()
        {
            protokind = 1001;
            msgid = 26;
        }
    }

    public class c2s_changeroompos : IMessage
    {
        /// <summary>
        /// slot and mapid below are unbounded ints; this class does not validate them.
        /// </summary>
        public int slot;
        public c2s_changeroompos()
        {
            protokind = 1001;
            msgid = 29;
        }
    }

    public class c2s_changeroommap : IMessage
    {
        public int mapid;
        public c2s_changeroommap()
        {
            protokind = 1001;
            msgid = 30;
        }
    }

    public class c2s_invitefriend : IMessage
    {
        public int userid;
        public c2s_invitefriend()
        {
            protokind = 1001;
            msgid = 27;
        }
    }

    public class c2s_inviteresponse : IMessage
    {
        /// <summary>
        /// Three ints, all defaulting to 0, so an unset result carries 0, the same as an explicit
        /// 0.
        /// </summary>
        public int roomid;
        public int invitorid;
        public int result;
        public c2s_inviteresponse()
        {
            protokind = 1001;
            msgid = 28;
        }
    }

    public class c2s_get_friendlist : IMessage
    {
        /// <summary>
        /// tag and synid are independent ints with no link between them enforced here.
        /// </summary>
        public int tag;
        public int synid;

        public c2s_get_friendlist()
        {
            protokind = 1001;
            msgid = 22;
        }
    }

    public class c2s_friend_option : IMessage
    {
        /// <summary>
        /// option is a free int; this class defines no allowed values.
        /// </summary>
        public int option;

        public int userid;

        public c2s_friend_option()
        {
            protokind = 1001;
            msgid = 23;
        }
    }

    public class c2s_search_friend : IMessage
    {
        /// <summary>
        /// len and name follow the same separate-count pattern as c2s_rename: len starts at 0 and
        /// is never taken from name.
        /// </summary>
        public uint len;

        public string name;

        public c2s_search_friend ()
        {
            protokind = 1001;
            msgid = 24;
        }
    }

    public class c2s_selectskill : IMessage
    {
        public int selectskillID;

        public c2s_selectskill()
        {
            protokind = 1001;
            msgid = 31;
        }
    }

    public class c2s_mail_operation : IMessage
    {
        public int mailID;

        public int operation;

        public c2s_mail_operation ()
        {
            this.protokind = 1001;
            this.msgid = 32;
        }
    }

    public class c2s_syn_boom_ball_pos : IMessage
    {
        /// <summary>
        /// Mixes three ints with two floats, x and z; there is no y field, and the floats default
        /// to 0.0f.
        /// </summary>
        public int type;
        public int id;
        public int userid;
        public float x;
        public float z;

        public c2s_syn_boom_ball_pos ()
        {
            this.protokind = 1001;
            this.msgid = 33;
        }
    }

    public class c2s_enter_ice : IMessage
    {
        /// <summary>
        /// c2s_enter_ice and c2s_leave_ice carry identical fields (userid, iceid) and differ only
        /// in msgid, 34 versus 35; the lava and trip pairs below repeat this with 36/37 and 38/39.
        /// </summary>
        public int userid;
        public int iceid;

        public c2s_enter_ice ()
        {
            this.protokind = 1001;
            this.msgid = 34;
        }
    }

    public class c2s_leave_ice : IMessage
    {
        public int userid;
        public int iceid;

        public c2s_leave_ice ()
        {
            this.protokind = 1001;
            this.msgid = 35;
        }
    }

    public class c2s_enter_lava : IMessage
    {
        public int userid;

        public c2s_enter_lava ()
        {
            this.protokind = 1001;
            this.msgid = 36;
        }
    }

    public class c2s_leave_lava : IMessage
    {
        public int userid;

        public c2s_leave_lava ()
        {
            this.protokind = 1001;
            this.msgid = 37;
        }
    }

    public class c2s_enter_trip : IMessage
    {
        public int userid;

        public c2s_enter_trip ()
        {
            this.protokind = 1001;
            this.msgid = 38;
        }
    }

    public class c2s_leave_trip : IMessage
    {
        public int userid;

        public c2s_leave_trip ()
        {
            this.protokind = 1001;
            this.msgid = 39;
        }
    }

    public class c2s_enter_cyclone : IMessage
    {
        public int userid;

        public c2s_enter_cyclone ()
        {
            this.protokind = 1001;
            this.msgid = 40;
        }
    }

    public class c2s_activation_boom : IMessage
    {
        /// <summary>
        /// A single int id defaulting to 0; msgid 41 is what distinguishes this message from other
        /// single-id ones.
        /// </summary>
        public int id;

        public c2s_activation_boom ()
        {
            this.protokind = 1001;
            this.msgid = 41;
        }
    }

    public class c2s_enter_caneball : IMessage
    {
        public int userid;
        /// <summary>
        /// ballid is also the only field of c2s_active_caneball (44), while this class adds userid
        /// under msgid 42.
        /// </summary>
        public int ballid;

        public c2s_enter_caneball ()
        {
            this.protokind = 1001;
            this.msgid = 42;
        }
    }

    public class c2s_enter_bubble : IMessage
    {
        public int userid;

        public c2s_enter_bubble ()
        {
            this.protokind = 1001;
            this.msgid = 43;
        }
    }

    public class c2s_active_caneball : IMessage
    {
        public int ballid;

        public c2s_active_caneball ()
        {
            this.protokind = 1001;
            this.msgid = 44;
        }
    }

    public class c2s_buy_fitting : IMessage
    {
        /// <summary>
        /// The three fitting classes (114, 115, 116) share the carid and fittingid layout, so only
        /// msgid tells them apart.
        /// </summary>
        public int carid;
        public int fittingid;
        public c2s_buy_fitting ()
        {
            this.protokind = 1001;
            this.msgid = 114;
        }
    }

    public class c2s_load_fitting : IMessage
    {
        public int carid;
        public int fittingid;
        public c2s_load_fitting ()
        {
            this.protokind = 1001;
            this.msgid = 115;
        }
    }

    public class c2s_unload_fitting : IMessage
    {
        public int carid;
        public int fittingid;
        public c2s_unload_fitting ()
        {
            this.protokind = 1001;
            this.msgid = 116;
        }
    }

    public class c2s_car_levelup : IMessage
    {
        public int carid;
        public c2s_car_levelup ()
        {
            this.protokind = 1001;
            this.msgid = 117;
        }
    }

    public class c2s_car_skill_levelup : IMessage
    {
        public int carid;
        public int skillid;
        public c2s_car_skill_levelup ()
        {
            this.protokind = 1001;
            this.msgid = 118;
        }
    }

    public class c2s_get_car_all_fitting : IMessage
    {
        /// <summary>
        /// Field-less requests at 112 and 113, numbered just below the fitting trio.
        /// </summary>
        public c2s_get_car_all_fitting ()
        {
            this.protokind = 1001;
            this.msgid = 112;
        }
    }

    public class c2s_get_car_all_material : IMessage
    {
        public c2s_get_car_all_material ()
        {
            this.protokind = 1001;
            this.msgid = 113;
        }
    }

    public class c2s_buy_material : IMessage
    {
        /// <summary>
        /// isComponent is an int rather than a bool, so any value can be assigned; num is likewise
        /// unbounded here, and negative values are not rejected.
        /// </summary>
        public int isComponent;
        public int itemid;
        public int num;
        public c2s_buy_material ()
        {
            this.protokind = 1001;
            this.msgid = 45;
        }
    }

    public class c2s_get_material_shop : IMessage
    {
        public c2s_get_material_shop ()
        {
            this.protokind = 1001;
            this.msgid = 46;
        }
    }

    public class c2s_refresh_material_shop : IMessage
    {
        public c2s_refresh_material_shop ()
        {
            this.protokind = 1001;
            this.msgid = 47;
        }
    }

    public class c2s_convert_car : IMessage
    {
        /// <summary>
        /// c2s_convert_car and c2s_convert_gold both carry only carid, so msgids 48 and 49 are
        /// their sole difference.
        /// </summary>
        public int carid;
        public c2s_convert_car ()
        {
            this.protokind = 1001;
            this.msgid = 48;
        }
    }

    public class c2s_convert_gold : IMessage
    {
        public int carid;
        public c2s_convert_gold ()
        {
            this.protokind = 1001;
            this.msgid = 49;
        }
    }

    public class c2s_roulette_ballot : IMessage
    {
        public c2s_roulette_ballot ()
        {
            this.protokind = 1001;
            this.msgid = 50;
        }
    }

    public class c2s_get_roulette_info : IMessage
    {
        public c2s_get_roulette_info ()
        {
            this.protokind = 1001;
            this.msgid = 51;
        }
    }

    public class c2s_gm_commond : IMessage
    {
        public c2s_gm_commond ()
        {
            this.protokind = 1001;
            // msgid 9999 stands apart from the 2–58 and 100–119 ranges used elsewhere.
            this.msgid = 9999;
            // cnt is assigned 64 here even though it is declared below; C# places no ordering rule
            // on declarations, since fields get their defaults before any constructor body runs.
            // cmd stays null until set.
            this.cnt = 64;
        }

        public uint cnt;
        public string cmd;
    }

    public class c2s_guide_step : IMessage
    {
        public int stepid;

        public c2s_guide_step ()
        {
            this.protokind = 1001;
            this.msgid = 52;
        }
    }

    public class c2s_Sign : IMessage
    {
        public c2s_Sign ()
        {
            this.protokind = 1001;
            this.msgid = 53;
        }
    }

    public class c2s_chapter_info : IMessage
    {
        public int chapterID;

        public c2s_chapter_info ()
        {
            this.protokind = 1001;
            this.msgid = 55;
        }
    }

    public class c2s_cpylevel_cars : IMessage
    {
        /// <summary>
        /// Three separate int slots rather than an array, so the message always holds exactly three
        /// values, with unset ones at 0.
        /// </summary>
        public int car1;

        public int car2;

        public int car3;

        public c2s_cpylevel_cars ()
        {
            this.protokind = 1001;
            this.msgid = 56;
        }
    }

    public class c2s_enter_cpylevel : IMessage
    {
        public int levelID;

        public c2s_enter_cpylevel ()
        {
            this.protokind = 1001;
            this.msgid = 57;
        }
    }

    public class c2s_get_star_prize : IMessage
    {
        public int chapterid;
        /// <summary>
        /// starIndex is an int paired with chapterid; no range for it is enforced in this class.
        /// </summary>
        public int starIndex;

        public c2s_get_star_prize ()
        {
            this.protokind = 1001;
            this.msgid = 58;
        }
    }

    public class c2s_send_mail : IMessage
    {
        public c2s_send_mail()
        {
            this.protokind = 1001;
            this.msgid = 119;
            // contentLen starts at 600 and is independent of content, which remains null until
            // assigned; 20 characters of content still leave contentLen at 600 unless it is
            // changed.
            this.contentLen = 600;
        }

        public uint contentLen;
        public string content;
    }
}
