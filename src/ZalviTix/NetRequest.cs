/*
 * Each method builds one message object inline and passes it to MyNetWork. UdpSend carries the two
 * sync messages, and Send carries every other one. Login takes two calls: Send_Login_Msg on the
 * login connection, then SendRealLogin once the player's user id and session key are known. Five
 * battle requests (attack, skill release, skill select, car death and gem eaten) check Guide
 * first; in the guide they apply the result locally through GuideMessage and return without
 * sending. Every other request is always passed to MyNetWork, and no method here waits for a
 * reply.
 */
using System.Collections.Generic;
using System.Text;

namespace ZalviTix
{
    /// <summary>
    /// Every request the client sends: each fills its c2s message from the arguments and sends it
    /// through MyNetWork, over UDP for position sync and over the TCP session for the rest. Length
    /// fields are set to the UTF-8 byte length of their strings, except where the message fixes
    /// them (c2s_choose_car, c2s_gm_commond, c2s_send_mail).
    /// </summary>
    public static class NetRequest
    {
        /// <summary>
        /// Counts UTF-8 bytes, not characters, and counts null as empty: "abc" gives 3, and a
        /// two-character Chinese name gives 6. GenericBuilder writes the string padded or cut to
        /// exactly this count, so a character count would cut multi-byte text.
        /// </summary>
        private static uint Len(string s)
        {
            return (uint)Encoding.UTF8.GetByteCount(s ?? string.Empty);
        }

        #region Login

        /// <summary>
        /// First step, on the login server connection: password and server are not part of
        /// c2s_login. The reply (S2C_LOGIN) names the game server to connect to.
        /// </summary>
        public static void Send_Login_Msg(string account, string password, int server)
        {
            c2s_login msg = new c2s_login();
            msg.version = CommonDefines.version;
            // isYYB is 1 only for the YYB channel and 0 for every other channel type.
            msg.isYYB = CommonDefines._EchannelType == CommonDefines.EchannelType.YYB ? 1 : 0;
            msg.accLen = Len(account);
            msg.account = account;
            MyNetWork.Send(msg);
        }

        /// <summary>
        /// Second step, on the game server connection: the session's user id goes into every packet
        /// head and the session key (as decimal text) becomes the RC4 key, this message included.
        /// </summary>
        public static void SendRealLogin()
        {
            ClientPlayer player = CoreGame.Instance.ClientPlayerInstance;
            // The user id and key are set before the Send below. In the other order, this message
            // would go out with whatever id and key were set before.
            MyNetWork.SetUserID((uint)player.userID);
            MyNetWork.SetKey(player.SessionKey.ToString());
            // userid travels in the body as well as in the head set above.
            MyNetWork.Send(new c2s_real_login() { sessionKey = player.SessionKey, userid = player.userID });
        }

        #endregion

        #region Battle

        // In the guide there is no server: the requests its battle sends are answered here through
        // GuideMessage, as the server would (damage from GuideMessage.SkillHurtValue, gems from map_stone).
        // The player's own car is hit but never dies there: nothing in the guide revives it.
        private static bool Guide { get { return !UIGuidanceMgr.StopGuidance; } }

        /// <summary>
        /// Read on every use, so it follows whichever ClientPlayer CoreGame holds at that moment.
        /// </summary>
        private static ClientPlayer Player { get { return CoreGame.Instance.ClientPlayerInstance; } }

        /// <summary>
        /// Attack, skill release and car death skip any car this returns null for.
        /// </summary>
        private static CarEventLogic Car(int userid) { return CoreGame.Instance.GameLogicInstance.GetCar(userid); }

        /// <summary>
        /// Caps HP and MP at the car's maxima but not at zero, so callers that subtract must clamp
        /// first. For example, with maxhp 100, HP 80 plus a gem giving 30 sends 100.
        /// </summary>
        private static void GuideBlood(CarEventLogic car, int hp, int mp)
        {
            GuideMessage.Instance.DealBlood(new s2c_updateblood() { taget_userid = car.CarData.playerid, vauleHp = System.Math.Min(hp, car.CarData.maxhp), valueMp = System.Math.Min(mp, car.CarData.maxmp) });
        }

        public static void Send_Syn_Pos_Msg(int lastK, List<syndata> data)
        {
            // length is the element count, and GenericBuilder writes exactly that many syndata
            // entries from data.
            MyNetWork.UdpSend(new c2s_syn_pos() { lastK = lastK, length = (uint)data.Count, data = data.ToArray() });
        }

        public static void Send_Syn_Boom_Ball(int type, int userid, int id, float x, float z)
        {
            // type, id and the x and z coordinates go over UDP with the user id; no y coordinate
            // is sent.
            MyNetWork.UdpSend(new c2s_syn_boom_ball_pos() { type = type, userid = userid, id = id, x = x, z = z });
        }

        public static void Send_EnterBattle_Msg(int type)
        {
            // battletype is narrowed to a byte, so only the low 8 bits of type travel: 257 becomes
            // 1.
            MyNetWork.Send(new c2s_enterbattle() { battletype = (byte)type });
        }

        public static void Send_ReadyBattle_Msg()
        {
            MyNetWork.Send(new c2s_readybattle());
        }

        public static void Send_ExitBattle_Msg()
        {
            MyNetWork.Send(new c2s_exitbattle());
        }

        public static void Send_Attack_Msg(int userid, int skillid, int[] targets, bool bloading)
        {
            if (Guide)
            {
                // Targets are handled in list order, so a duplicate id is hit twice. A missing
                // car, the attacker itself or an already dead car is skipped.
                foreach (int id in targets)
                {
                    CarEventLogic car = Car(id);
                    if (car == null || id == userid || car.m_CarDeath) continue;
                    GuideMessage.Instance.BeAttack(new s2c_syn_beattack() { userid = id, skillid = skillid });
                    // The player's own car still gets the hit event, but its HP is not lowered.
                    if (Player.bSelfPlayer(id)) continue;
                    // HP is floored at 0: HP 30 against a hurt value of 50 sends 0. The check
                    // below, which reads HP again after DealBlood, then calls Die.
                    GuideBlood(car, System.Math.Max(0, car.GetCurrHP() - GuideMessage.Instance.SkillHurtValue()), car.GetCurrMP());
                    if (car.GetCurrHP() == 0) GuideMessage.Instance.Die(id);
                }
                return;
            }
            // cnt sizes the target array on the wire; bloading is passed to Send unchanged.
            MyNetWork.Send(new c2s_attack() { userid = userid, skillid = skillid, cnt = (uint)targets.Length, target = targets }, bloading);
        }

        public static void Send_Release_Skill_Msg(int userid, int skillid)
        {
            if (Guide)
            {
                CarEventLogic car = Car(userid);
                SkillConfig skill = SingletonTable<SkillConfigManager>.Instance.GetItem(skillid);
                // Too little MP ends the call with no event at all. MP 20 against a costmp of 30
                // releases nothing, while MP 40 releases the skill and leaves 10.
                if (car == null || skill == null || car.GetCurrMP() < skill.costmp) return;
                GuideMessage.Instance.UseSkill(new s2c_syn_release_skill() { userid = userid, skillid = skillid });
                // Only MP changes; HP is sent back as it is.
                GuideBlood(car, car.GetCurrHP(), car.GetCurrMP() - skill.costmp);
                GuideMessage.Instance.OnReleaseSkillsFinish();
                return;
            }
            MyNetWork.Send(new c2s_release_skill() { userid = userid, skillid = skillid });
        }

        public static void Send_SelectSkill(int skillid)
        {
            if (Guide)
            {
                // Calls the same SynCallBack handler that a server s2c_updateskill would reach,
                // with the player's own id, and then notifies the guide.
                SynCallBack.callback_syn_skills(new s2c_updateskill() { userid = Player.playerID, skill = skillid });
                GuideMessage.Instance.OnSkillUpgrade();
                return;
            }
            MyNetWork.Send(new c2s_selectskill() { selectskillID = skillid });
        }

        public static void Send_Cardie_Msg(int userid, int attackerid)
        {
            if (Guide)
            {
                // Only a living car that is not the player's own dies; attackerid is not used in
                // the guide.
                if (Car(userid) != null && !Car(userid).m_CarDeath && !Player.bSelfPlayer(userid)) GuideMessage.Instance.Die(userid);
                return;
            }
            MyNetWork.Send(new c2s_cardie() { userid = userid, attackerid = attackerid });
        }

        /// <summary>
        /// A car ate a gem (Gemstone's trigger). In the guide the gem's map_stone row gives blood,
        /// mana and experience (Fraction); a level's exp (level table) levels the car up.
        /// </summary>
        public static void Send_EatGemstone_Msg(int userid, int gemstoneid)
        {
            if (Guide)
            {
                CarEventLogic car = Car(userid);
                // gemstoneid indexes GemstoneManager's list, and that gem's type is the key of its
                // map_stone row.
                GemstoneData gem = SingletonTable<GemstoneDataManager>.Instance.GetItem((int)GemstoneManager.Instance().m_GemstoneLst[gemstoneid].GetComponent<Gemstone>().m_GemstoneType);
                GuideMessage.Instance.DeleteStone(gemstoneid);
                GuideBlood(car, car.GetCurrHP() + gem.Blood, car.GetCurrMP() + gem.Mp);
                // MP is read again after GuideBlood and passed along with the car's first skill
                // id.
                GuideMessage.Instance.OnEatBlueGemstone(car.CarData.skills[0], car.GetCurrMP());
                // A level below 1 counts as 1. The row for the current level holds the exp needed
                // to leave that level.
                int level = System.Math.Max(1, car.CarData.level);
                LevelData next = SingletonTable<LevelDataManager>.Instance.GetItem(level);
                car.SetExp(car.CarData.exp + gem.Fraction);
                // A gem gives at most one level, and none when the next level has no row. At level
                // 2 with row 2 needing 100, exp 80 plus Fraction 30 gives 110; if a row for level
                // 3 exists, exp drops to 10 and the car reaches level 3, and without that row exp
                // stays at 110.
                if (next == null || car.CarData.exp < next.exp || SingletonTable<LevelDataManager>.Instance.GetItem(level + 1) == null) return;
                car.SetExp(car.CarData.exp - next.exp);
                car.SetLevel(level + 1);
                // BattleCtrl.RefreshLV runs only on a level-up, after SetLevel.
                UISingleton<BattleCtrl>.Instance.RefreshLV();
                GuideMessage.Instance.OnEatGemstoneExp(car.CarData.level);
                return;
            }
            MyNetWork.Send(new c2s_eatgemstone() { userid = userid, gemstoneid = gemstoneid });
        }

        public static void Send_Resurrection(int type)
        {
            // There is no guide branch, so this always goes to MyNetWork.
            MyNetWork.Send(new c2s_syn_resurrection() { type = type });
        }

        /// <summary>
        /// c2s_collisiondestruction carries the item id only; the position is not sent.
        /// </summary>
        public static void Send_CollisionDestruction_Msg(int id, float x, float y, float z)
        {
            MyNetWork.Send(new c2s_collisiondestruction() { id = id });
        }

        public static void Send_EatTreasureBoxItem_Msg(int userid, int id)
        {
            MyNetWork.Send(new c2s_eat_treasurebox() { userid = userid, id = id });
        }

        public static void Send_EnterIce(int userid, int iceid)
        {
            // Entering and leaving ice each send their own message with the same ice id; nothing
            // here pairs the two.
            MyNetWork.Send(new c2s_enter_ice() { userid = userid, iceid = iceid });
        }

        public static void Send_LeaveIce(int userid, int iceid)
        {
            MyNetWork.Send(new c2s_leave_ice() { userid = userid, iceid = iceid });
        }

        public static void Send_EnterLava(int userid)
        {
            MyNetWork.Send(new c2s_enter_lava() { userid = userid });
        }

        public static void Send_LeaveLava(int userid)
        {
            MyNetWork.Send(new c2s_leave_lava() { userid = userid });
        }

        public static void Send_EnterTrip(int userid)
        {
            MyNetWork.Send(new c2s_enter_trip() { userid = userid });
        }

        public static void Send_LeaveTrip(int userid)
        {
            MyNetWork.Send(new c2s_leave_trip() { userid = userid });
        }

        public static void Send_Activation_Boom(int id)
        {
            MyNetWork.Send(new c2s_activation_boom() { id = id });
        }

        public static void Send_enter_caneball(int userid, int ballid)
        {
            MyNetWork.Send(new c2s_enter_caneball() { userid = userid, ballid = ballid });
        }

        public static void Send_Active_CaneBall(int ballid)
        {
            MyNetWork.Send(new c2s_active_caneball() { ballid = ballid });
        }

        public static void Send_enter_bubble(int userid)
        {
            MyNetWork.Send(new c2s_enter_bubble() { userid = userid });
        }

        #endregion

        #region Rooms and friends

        public static void Send_CreateRoom(int roomtype)
        {
            // roomtype is copied unchanged into the message's roomtpye field.
            MyNetWork.Send(new c2s_createroom() { roomtpye = roomtype });
        }

        public static void Send_ExitRoom()
        {
            MyNetWork.Send(new c2s_leaceroom());
        }

        public static void Send_ChangePos(int slot)
        {
            // slot is the room position asked for, sent as given.
            MyNetWork.Send(new c2s_changeroompos() { slot = slot });
        }

        public static void Send_ChangeMap(int mapid)
        {
            MyNetWork.Send(new c2s_changeroommap() { mapid = mapid });
        }

        /// <summary>
        /// Invites a friend into the current room.
        /// </summary>
        public static void Send_RequstFriend(int userid)
        {
            MyNetWork.Send(new c2s_invitefriend() { userid = userid });
        }

        /// <summary>
        /// The caller keeps the invitation to itself, so roomid and invitorid go as 0: the answer
        /// is to the last invitation the server sent this user.
        /// </summary>
        public static void Send_InviteResponse(int result)
        {
            MyNetWork.Send(new c2s_inviteresponse() { result = result });
        }

        public static void Send_get_friendlist(eFriendsTag tag)
        {
            // The enum's numeric value travels as an int, so renumbering eFriendsTag changes what
            // is sent.
            MyNetWork.Send(new c2s_get_friendlist() { tag = (int)tag });
        }

        public static void Send_friend_option(eFriendsOpt option, int userid)
        {
            // As with tag, option travels as the enum's int value.
            MyNetWork.Send(new c2s_friend_option() { option = (int)option, userid = userid });
        }

        public static void Send_search_friend(string name)
        {
            // len comes from Len, the UTF-8 byte count of name.
            MyNetWork.Send(new c2s_search_friend() { len = Len(name), name = name });
        }

        #endregion

        #region Player

        public static void Send_ShowPlayerInfo_Msg(int userid)
        {
            MyNetWork.Send(new c2s_playerinfo() { userid = userid });
        }

        public static void Send_ReName_Msg(string name)
        {
            // namelen is the UTF-8 byte count, so a four-character Chinese name sends 12.
            MyNetWork.Send(new c2s_rename() { namelen = Len(name), name = name });
        }

        public static void Send_ChangeHead(int id)
        {
            MyNetWork.Send(new c2s_changehead() { id = id });
        }

        public static void Send_choose_car_Msg(int roleid, int carid, string name)
        {
            MyNetWork.Send(new c2s_choose_car() { roleid = roleid, carid = carid, name = name });
        }

        public static void Send_reddot_Msg()
        {
            MyNetWork.Send(new c2s_reddot());
        }

        public static void Send_UpdateAchievement()
        {
            MyNetWork.Send(new cs2_updateachievement());
        }

        public static void Send_ReciveAchi_Msg(int id)
        {
            // Achievement and task rewards are claimed by id; the update requests next to them
            // carry no fields.
            MyNetWork.Send(new c2s_syn_receiveachi() { id = id });
        }

        public static void Send_UpdateTask()
        {
            MyNetWork.Send(new c2s_updatetask());
        }

        public static void Send_ReciveTask_Msg(int id)
        {
            MyNetWork.Send(new c2s_syn_receivetask() { id = id });
        }

        public static void Send_Guide_Step(int stepid)
        {
            // stepid is sent as given on each call; repeats are not filtered here.
            MyNetWork.Send(new c2s_guide_step() { stepid = stepid });
        }

        public static void Send_Sign()
        {
            MyNetWork.Send(new c2s_Sign());
        }

        public static void Send_Exchangecode(string code)
        {
            // code is counted in UTF-8 bytes, like the names above.
            MyNetWork.Send(new c2s_exchangecode() { len = Len(code), code = code });
        }

        public static void Send_MailOperation(int operation, int mailID)
        {
            MyNetWork.Send(new c2s_mail_operation() { operation = operation, mailID = mailID });
        }

        public static void Send_Mail(string content)
        {
            MyNetWork.Send(new c2s_send_mail() { content = content });
        }

        public static void Send_Command(string cmd)
        {
            MyNetWork.Send(new c2s_gm_commond() { cmd = cmd });
        }

        #endregion

        #region Rankings

        // ranktype 0 is last season, 1 the current one, 2 endless (as RanklistCtrl reads replies).
        public static void Send_Rank_last_leaderboard()
        {
            MyNetWork.Send(new c2s_RankList() { rankType = 0 });
        }

        public static void Send_Rank_curr_leaderboard()
        {
            MyNetWork.Send(new c2s_RankList() { rankType = 1 });
        }

        public static void Send_Rank_endless_leaderboard()
        {
            MyNetWork.Send(new c2s_RankList() { rankType = 2 });
        }

        public static void Send_Rank_last_receiveaward()
        {
            // Sent with no fields set, unlike the list requests, which name a rankType.
            MyNetWork.Send(new c2s_Rank_receiveaward());
        }

        #endregion

        #region Shops and garage

        public static void Send_GetShopinfo_Msg()
        {
            MyNetWork.Send(new c2s_getshop());
        }

        public static void Send_GetMecar_Msg()
        {
            MyNetWork.Send(new c2s_getmecar());
        }

        public static void Send_BuyCar_Msg(int carid)
        {
            MyNetWork.Send(new c2s_buycar() { carid = carid });
        }

        public static void Send_GoBattlecar_Msg(int carid)
        {
            MyNetWork.Send(new c2s_gobattler() { carid = carid });
        }

        public static void Send_Buy_GoldAndDiamond_Msg(int rechargeId)
        {
            // rechargeId is the only value sent.
            MyNetWork.Send(new c2s_recharge() { rechargeId = rechargeId });
        }

        public static void Send_Get_Car_Fitting()
        {
            MyNetWork.Send(new c2s_get_car_all_fitting());
        }

        public static void Send_Buy_Car_Fitting(int carid, int fittingid)
        {
            // Buy, load and unload all send the same carid and fittingid pair, each in its own
            // message type.
            MyNetWork.Send(new c2s_buy_fitting() { carid = carid, fittingid = fittingid });
        }

        public static void Send_Load_Car_Fitting(int carid, int fittingid)
        {
            MyNetWork.Send(new c2s_load_fitting() { carid = carid, fittingid = fittingid });
        }

        public static void Send_Unload_Car_Fitting(int carid, int fittingid)
        {
            MyNetWork.Send(new c2s_unload_fitting() { carid = carid, fittingid = fittingid });
        }

        public static void Send_Car_Levelup(int carid)
        {
            MyNetWork.Send(new c2s_car_levelup() { carid = carid });
        }

        public static void Send_Car_Skill_Levelup(int carid, int skillid)
        {
            // skillid is the id of the skill's current level row; UICarSkillLevelUpView checks max
            // level, materials and gold before calling this.
            MyNetWork.Send(new c2s_car_skill_levelup() { carid = carid, skillid = skillid });
        }

        public static void Send_Buy_Material(int isComponent, int itemid, int num)
        {
            // isComponent is an int flag, passed through as given.
            MyNetWork.Send(new c2s_buy_material() { isComponent = isComponent, itemid = itemid, num = num });
        }

        public static void Send_Get_Material_Shop()
        {
            MyNetWork.Send(new c2s_get_material_shop());
        }

        public static void Send_Refresh_Material_Shop()
        {
            // Refresh and the plain get request differ only in message type; neither carries
            // fields.
            MyNetWork.Send(new c2s_refresh_material_shop());
        }

        public static void Send_Convert_Car(int carid)
        {
            MyNetWork.Send(new c2s_convert_car() { carid = carid });
        }

        public static void Send_Convert_Gold(int carid)
        {
            // Convert_Car and Convert_Gold differ only in message type; both send just the car id.
            MyNetWork.Send(new c2s_convert_gold() { carid = carid });
        }

        public static void Send_Routelle()
        {
            MyNetWork.Send(new c2s_roulette_ballot());
        }

        public static void Send_Get_Routelle_Info()
        {
            // The info request and the draw both carry no fields.
            MyNetWork.Send(new c2s_get_roulette_info());
        }

        #endregion

        #region Career

        public static void Send_ChapterInfo(int chapterID)
        {
            // One chapter per request; chapterID is sent as given.
            MyNetWork.Send(new c2s_chapter_info() { chapterID = chapterID });
        }

        public static void Send_CpyLevel_Cars(int car1, int car2, int car3)
        {
            // Three car ids go in fields car1 to car3, and nothing here checks that they differ.
            MyNetWork.Send(new c2s_cpylevel_cars() { car1 = car1, car2 = car2, car3 = car3 });
        }

        public static void Send_Enter_CpyLevel(int levelID)
        {
            MyNetWork.Send(new c2s_enter_cpylevel() { levelID = levelID });
        }

        public static void Send_GetStar_Prize(int chapterid, int starIndex)
        {
            // starIndex is sent as given, together with the id of the chapter it belongs to.
            MyNetWork.Send(new c2s_get_star_prize() { chapterid = chapterid, starIndex = starIndex });
        }

        #endregion
    }
}
