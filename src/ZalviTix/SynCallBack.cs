/*
 * Server messages reach the game through the static callbacks in SynCallBack. Each callback casts
 * the decoded object to its own message type, writes the values into the client player or the
 * battle logic, and then refreshes or opens the screens that show them. Many of them use the same
 * pattern: if the target window is not open, they hand the data over and open it; if it is open,
 * they refresh it in place. Battle callbacks reach the game through the Logic property and skip
 * their work while it is null. Login runs through two callbacks in a fixed order:
 * callback_syn_login_info moves the connection to the game server, then callback_syn_playerinfo
 * enters the game.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalviTix
{
    /// <summary>
    /// The callbacks MyNetWork registers: each takes the object its decoder made and hands it to
    /// the part of the game that uses it. They run on the main thread from MyNetWork.Update.
    /// </summary>
    public static class SynCallBack
    {
        /// <summary>
        /// Reads CoreGame.Instance.ClientPlayerInstance again on every access, so no callback keeps
        /// a player instance from an earlier read.
        /// </summary>
        static ClientPlayer Player { get { return CoreGame.Instance.ClientPlayerInstance; } }
        /// <summary>
        /// Can be null. Every guarded battle callback below checks it, so while no GameLogic exists
        /// those messages are dropped instead of throwing.
        /// </summary>
        static GameLogic Logic { get { return CoreGame.Instance.GameLogicInstance; } }

        #region 登录 / 玩家

        /// <summary>
        /// The login server's reply names the game server: connect there and log in with the key.
        /// </summary>
        public static void callback_syn_login_info(object obj)
        {
            // A wrong message type here throws InvalidCastException. The same holds for every cast
            // at the top of the callbacks below.
            l2c_user_login msg = (l2c_user_login)obj;
            Player.SetUserID(msg.userid);
            // The user id also serves as the player id until callback_syn_playerinfo sets the
            // player id from the game server's reply.
            Player.SetPlayerID(msg.userid);
            Player.SetSessionKey(msg.sessionKey);
            // The login-server link is closed before the game-server connection is requested, so
            // the two are not open together through MyNetWork.
            MyNetWork.Close();
            MyNetWork.ConnectServer(msg.ip, msg.port);
            // Sent only after the session key is stored and the new server connection is
            // requested, in that order.
            NetRequest.SendRealLogin();
        }

        public static void callback_syn_playerinfo(object obj)
        {
            // The game server's answer to the real login. It completes login and moves the client
            // into the game.
            s2c_playerinfo msg = (s2c_playerinfo)obj;
            // The player id from the login step is overwritten with the game server's user id,
            // cast to int.
            Player.SetPlayerID((int)msg.userid);
            Player.SetFirst((int)msg.isnew);
            // The logged-in flag is set before EnterGame, so whatever EnterGame starts already
            // sees the player as logged in.
            Player.SetbLogin(true);
            // The notice data is loaded with the server's time tick before the game is entered.
            UISingleton<NoticeDataCtrl>.Instance.LoadNoTiceData(msg.timetick);
            CoreGame.Instance.EnterGame();
        }

        /// <summary>
        /// Copies the full player profile into the client player, then redraws the main menu and
        /// the currency bar.
        /// </summary>
        public static void callback_syn_showplayerinfo(object obj)
        {
            s2c_showplayerinfo msg = (s2c_showplayerinfo)obj;
            // The player is fetched once, and all the setters below write to that same instance.
            ClientPlayer p = Player;
            p.SetName(msg.playerName);
            p.SetHeadID(msg.headid);
            p.SetRoleID((int)msg.roleid);
            p.SetCarID((int)msg.carid);
            p.SetGold((int)msg.gold);
            p.SetDiamond((int)msg.diamond);
            p.SetLevel(msg.level);
            p.SetExp(msg.exp);
            p.SetGuide(msg.guide);
            p.SetthisSeasonDuan(msg.duan);
            p.SetthisSeasonScore(msg.score);
            p.SetCurLevelID(msg.curlevelid);
            p.SetChangenamecount(msg.changenamecount);
            // The menu refreshes run only after every field is set, so each refresh reads the
            // complete new profile.
            MainMenuCtrl menu = UISingleton<MainMenuCtrl>.Instance;
            menu.RefreshInfo();
            menu.RefreshHeadInfo();
            menu.SetLevelAndExp();
            UISingleton<CurrencyResCtrl>.Instance.RefreshNum();
        }

        /// <summary>
        /// A profile card: the open friends or ranking window shows it, otherwise (own head in
        /// the main menu) the profile window opens with it.
        /// </summary>
        public static void callback_syn_showminplayerinfo(object obj)
        {
            s2c_minPlayerInfo msg = (s2c_minPlayerInfo)obj;
            // The friends window takes precedence: if both the friends window and the ranking
            // window are open, only the friends window gets the card.
            if (UISingleton<FriendsCtrl>.Instance.m_FriendsView != null)
            {
                UISingleton<FriendsCtrl>.Instance.ShowPlayerInfo(msg);
            }
            else if (UISingleton<RanklistCtrl>.Instance.m_UIRanklistView != null)
            {
                UISingleton<RanklistCtrl>.Instance.ReceivePlayerInfo(msg);
            }
            else
            {
                // The data is set before the window opens, so the window has the card when it
                // appears.
                UISingleton<PlayerInfoCtrl>.Instance.SetData(msg.info);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPlayerInfoView);
            }
        }

        /// <summary>
        /// Stores the new name and rename count, then updates the name in the profile window and
        /// the main menu.
        /// </summary>
        public static void callback_syn_rename(object obj)
        {
            // The rename count comes from the server, so the client never counts renames itself.
            s2c_rename msg = (s2c_rename)obj;
            Player.SetName(msg.name);
            Player.SetChangenamecount(msg.changenamecount);
            UISingleton<PlayerInfoCtrl>.Instance.UpdatePlayerName(msg.name);
            UISingleton<MainMenuCtrl>.Instance.RefreshNameInfo();
        }

        public static void callback_syn_changehead(object obj)
        {
            // Stores the new head id.
            s2c_changehead msg = (s2c_changehead)obj;
            Player.SetHeadID(msg.id);
            // The profile window's icon is touched only while that window exists. The main menu
            // head below is always refreshed.
            if (UISingleton<PlayerInfoCtrl>.Instance.m_UIPlayerInfoView != null)
            {
                UISingleton<PlayerInfoCtrl>.Instance.UpdatePlayerIcon(msg.id);
            }
            UISingleton<MainMenuCtrl>.Instance.RefreshHeadInfo();
        }

        public static void callback_syn_playertoken(object obj)
        {
            // Gold and diamonds are both replaced by the server's values and then shown on the
            // currency bar.
            s2c_player_token msg = (s2c_player_token)obj;
            Player.SetGold(msg.gold);
            Player.SetDiamond(msg.diamond);
            UISingleton<CurrencyResCtrl>.Instance.RefreshNum();
        }

        public static void callback_user_levelup(object obj)
        {
            // A level-up replaces both level and experience.
            s2c_syn_user_levelup msg = (s2c_syn_user_levelup)obj;
            Player.SetLevel(msg.level);
            Player.SetExp(msg.exp);
            // Raises the global level-up flag before the menu refresh and the guide check run.
            GlobalDataMgr.Instance._bUserLevelUp = true;
            UISingleton<MainMenuCtrl>.Instance.SetLevelAndExp();
            UISingleton<MainMenuCtrl>.Instance.SetGuideUserLevelUpStay(msg.level);
        }

        /// <summary>
        /// A changed rank arms the main menu's rank prompt.
        /// </summary>
        public static void callback_syn_duan(object obj)
        {
            s2c_syn_duan msg = (s2c_syn_duan)obj;
            // This comparison must run before SetthisSeasonDuan below; after it, the two values
            // would always be equal. For example, a stored rank of 5 and an incoming rank of 6 arm
            // the prompt, and an incoming rank of 5 does not. This callback only ever sets the
            // flag, never clears it.
            if (msg.duan != Player.thisSeasonDuan)
            {
                UISingleton<MainMenuCtrl>.Instance.IsDuanUpdate = true;
            }
            Player.SetthisSeasonDuan(msg.duan);
            Player.SetthisSeasonScore(msg.score);
            UISingleton<MainMenuCtrl>.Instance.RefreshInfo();
        }

        public static void callback_syn_reddot(object obj)
        {
            // Reddot count is kept as a bit mask: bit 0 marks achievements and bit 1 marks tasks.
            s2c_reddot msg = (s2c_reddot)obj;
            // The raw value is stored globally, and the main menu and friends screens get it
            // whole.
            GlobalFunc._redState = msg.reddotcount;
            UISingleton<MainMenuCtrl>.Instance.ShowReddot(msg.reddotcount);
            UISingleton<FriendsCtrl>.Instance.ShowReddot(msg.reddotcount);
            // For example, a count of 3 lights both dots below, 2 lights only the task dot, and 0
            // clears both.
            UISingleton<AchievementCtrl>.Instance.SetAchieRedDot((msg.reddotcount & 1) != 0);
            UISingleton<AchievementCtrl>.Instance.SetTaskRedDot((msg.reddotcount & 2) != 0);
        }

        public static void callback_activity_info(object obj)
        {
            // The whole activity message goes to the main menu, which unpacks it itself.
            UISingleton<MainMenuCtrl>.Instance.SetActivityData((s2c_activity_info)obj);
        }

        public static void callback_announce(object obj)
        {
            // Queues the announcement text on the scrolling message display.
            ShowGroundMsg.Instance.AddMsg(((s2c_announce)obj).info);
        }

        public static void callback_syn_guide_tips(object obj)
        {
            // Tip guidance data goes to the guidance manager as it is.
            UITipGuidanceMgr.Instance.ReceiveTipsGuide((s2c_syn_guide_tips)obj);
        }

        public static void callback_syn_ping(object obj)
        {
            // Nothing in src/ reads the ping reply; ClientNetWork.CheckReContect watches the link.
        }

        public static void callback_syn_highscore(object obj)
        {
            // Nothing in src/ reads s2c_high_score.
        }

        #endregion

        #region 车库 / 商店

        public static void callback_my_car(object obj)
        {
            // Replaces the player's car list, then hands the same message to the three screens
            // that list cars.
            s2c_syn_my_car msg = (s2c_syn_my_car)obj;
            Player.SetCars(msg.cars);
            UISingleton<MyPersonalCarCtrl>.Instance.GetMyCarInfo(msg);
            UISingleton<CarsShopCtrl>.Instance.GetMyCarInfo(msg);
            UISingleton<PartsShopCtrl>.Instance.MyCar(msg.cars);
        }

        public static void callback_my_materail(object obj)
        {
            // The material list is replaced as a whole before the material shop redraws.
            Player.SetMaterials(((s2c_syn_my_material)obj).materials);
            UISingleton<MaterialShopCtrl>.Instance.RefreshMaterial();
        }

        public static void callback_my_fitting(object obj)
        {
            // Replaces every owned fitting, then redraws the parts shop with the same list.
            s2c_syn_my_fitting msg = (s2c_syn_my_fitting)obj;
            Player.SetFittings(msg.fittings);
            UISingleton<PartsShopCtrl>.Instance.PartsShopRefresh(msg.fittings);
        }

        public static void callback_buy_fitting(object obj)
        {
            // Adds or updates the one bought fitting, rather than replacing the whole list.
            s2c_syn_buy_fitting msg = (s2c_syn_buy_fitting)obj;
            Player.SetFitting(msg.fit);
            UISingleton<PartsShopCtrl>.Instance.BuyRefreshData(msg.fit);
        }

        public static void callback_load_fitting(object obj)
        {
            // Fitting a part changes both the car and the fitting, so both are stored before the
            // parts shop is told.
            s2c_syn_load_fit msg = (s2c_syn_load_fit)obj;
            Player.SetCar(msg.car);
            Player.SetFitting(msg.fit);
            UISingleton<PartsShopCtrl>.Instance.LoadFitting(msg);
        }

        public static void callback_unload_fitting(object obj)
        {
            // Same as loading: the car and the fitting are both stored again, then the parts shop
            // redraws.
            s2c_syn_unload_fit msg = (s2c_syn_unload_fit)obj;
            Player.SetCar(msg.car);
            Player.SetFitting(msg.fit);
            UISingleton<PartsShopCtrl>.Instance.UnLoadFitting(msg);
        }

        public static void callback_car_levelup(object obj)
        {
            // The levelled car replaces the stored copy, and its new level and base stats feed the
            // level-up screen.
            stMyCar car = ((s2c_syn_car_levelup)obj).car;
            Player.SetCar(car);
            // SetData must run before InitData, so the screen starts from the new values.
            UISingleton<UICarLevelUpCtrl>.Instance.SetData(car.carid, car.level, (int)car.baseHP, (int)car.baseMP, (int)car.baseHurt, (int)car.baseSpeed);
            UISingleton<UICarLevelUpCtrl>.Instance.InitData();
        }

        public static void callback_car_skill_levelup(object obj)
        {
            // Resets the skill level-up screen for the upgraded skill, then tells the garage the
            // upgrade succeeded.
            UISingleton<UICarSkillLevelUpCtrl>.Instance.ResetData(((s2c_syn_car_skill_up)obj).skillid);
            UISingleton<MyPersonalCarCtrl>.Instance.ReceiveSkillUpgrade();
        }

        public static void callback_convert_car(object obj)
        {
            // The whole conversion result goes to the exchange screen.
            UISingleton<CarExchangeCtrl>.Instance.OnReceiveConvertCar((s2c_syn_convert_car)obj);
        }

        public static void callback_syn_choose_car(object obj)
        {
            // The role and car choice data goes to the selection screen.
            UISingleton<RoleCarSelectCtrl>.Instance.ReceiveRoleCarData((s2c_choose_car)obj);
        }

        /// <summary>
        /// The car sent out becomes the player's car; the garage list is then redrawn around it.
        /// </summary>
        public static void callback_syn_gobattler(object obj)
        {
            // The player's car id is stored before the garage screen redraws, so the redraw sees
            // the new car.
            syn_car_out msg = (syn_car_out)obj;
            Player.SetCarID(msg.carid);
            UISingleton<MyPersonalCarCtrl>.Instance.OnGobattleSucceed(msg);
        }

        public static void callback_syn_shopinfo(object obj)
        {
            s2c_shopinfo msg = (s2c_shopinfo)obj;
            // Unlike most callbacks here, a closed car park view only gets its data stored; no
            // window is opened. An open view refreshes its cars.
            if (UISingleton<CarParkCtrl>.Instance.m_UICarparkView == null)
            {
                UISingleton<CarParkCtrl>.Instance.SetData(msg.lst);
            }
            else
            {
                UISingleton<CarParkCtrl>.Instance.RefreshCarData(msg.lst);
            }
        }

        public static void callback_syn_buycar(object obj)
        {
            // Only the shop entry of the purchase is passed on.
            UISingleton<CarParkCtrl>.Instance.BuySucceed(((s2c_buycar)obj).shop);
        }

        public static void callback_material_shop(object obj)
        {
            // The full material shop message refreshes the shop's parts.
            UISingleton<MaterialShopCtrl>.Instance.RefreshComponent((s2c_syn_material_shop)obj);
        }

        public static void callback_roulette_info(object obj)
        {
            // Roulette info refreshes the material shop.
            UISingleton<MaterialShopCtrl>.Instance.Refresh((s2c_syn_roulette_info)obj);
        }

        public static void callback_roulette_item(object obj)
        {
            // The item ids drawn by the roulette finish the lucky draw animation.
            UISingleton<MaterialShopCtrl>.Instance.LuckyFinish(((s2c_syn_roulette_item)obj).itemids);
        }

        public static void callback_shop_discount(object obj)
        {
            // Nothing in src/ reads s2c_shop_discount (stShopDiscount has no reader).
        }

        #endregion

        #region 成就 / 邮件 / 排行 / 社交

        public static void callback_syn_updateachievement(object obj)
        {
            // Achievement data opens the achievement window if it is closed; if the window is
            // open, its items refresh in place.
            s2c_updateachievement msg = (s2c_updateachievement)obj;
            AchievementCtrl ctrl = UISingleton<AchievementCtrl>.Instance;
            if (ctrl.m_UIAchievementView == null)
            {
                ctrl.SetData(msg.data);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIAchievementView);
            }
            else
            {
                ctrl.RefreshAchieItem(msg.data);
            }
        }

        /// <summary>
        /// The first task list builds the task grid, later ones refresh it.
        /// </summary>
        public static void callback_syn_updatetask(object obj)
        {
            s2c_updatetask msg = (s2c_updatetask)obj;
            AchievementCtrl ctrl = UISingleton<AchievementCtrl>.Instance;
            // A null or empty task list counts as the first list, so the grid is built; any later
            // list only refreshes the existing items.
            if (ctrl.m_TaskItemLst == null || ctrl.m_TaskItemLst.Count == 0)
            {
                ctrl.UpdateTaskLst(msg.data);
            }
            else
            {
                ctrl.RefreshTaskItem(msg.data);
            }
        }

        public static void callback_syn_mails(object obj)
        {
            // The full mail list replaces the stored mails before the view is redrawn.
            MailLogic.Instance.UpdateMailData(((s2c_syn_mails)obj).items);
            RefreshMailView();
        }

        public static void callback_syn_new_mail(object obj)
        {
            // A single new mail is added to the stored list, then the view is redrawn from that
            // whole list.
            MailLogic.Instance.AddMailData(((s2c_syn_new_mail)obj).item);
            RefreshMailView();
        }

        /// <summary>
        /// Shared by the full and single mail callbacks. It pushes the stored list to the mail
        /// window only while that window exists.
        /// </summary>
        static void RefreshMailView()
        {
            if (UISingleton<MailCtrl>.Instance.m_UIMailView != null)
            {
                UISingleton<MailCtrl>.Instance.Receive(MailLogic.Instance.GetMailLst().ToArray());
            }
        }

        public static void callback_syn_del_mail(object obj)
        {
            // Deletions change only the stored mail data; no view refresh follows.
            MailLogic.Instance.DeleteMailData(((s2c_syn_del_mail)obj).id);
        }

        public static void callback_syn_mail_state(object obj)
        {
            s2c_syn_mail_state msg = (s2c_syn_mail_state)obj;
            // A state change also changes only the stored mail, without a redraw.
            MailLogic.Instance.ChangeMailData(msg.mailID, msg.state);
        }

        public static void callback_syn_Rank_curr_leaderboard(object obj)
        {
            // The leaderboard opens the ranking window when it is closed and refreshes the window
            // when it is open.
            s2c_ranklistdata msg = (s2c_ranklistdata)obj;
            RanklistCtrl ctrl = UISingleton<RanklistCtrl>.Instance;
            if (ctrl.m_UIRanklistView == null)
            {
                ctrl.SetData(msg);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIRanklistView);
            }
            else
            {
                ctrl.ReceiveRankData(msg);
            }
        }

        public static void callback_syn_Rank_last_receiveaward(object obj)
        {
            // The reward claim result goes straight to the ranking screen.
            UISingleton<RanklistCtrl>.Instance.ReceiveRankaward((s2c_rank_last_receiveaward)obj);
        }

        /// <summary>
        /// Friend lists go to the screen that asked, as GlobalDataMgr.m_eFriendsUIType records.
        /// </summary>
        public static void callback_s2c_syn_friends(object obj)
        {
            s2c_syn_friends msg = (s2c_syn_friends)obj;
            // This switch has no default: a friends UI type not matched by these four cases drops
            // the list.
            switch (GlobalDataMgr.Instance.m_eFriendsUIType)
            {
                case eFriendsUIType.FriendsView:
                    FriendsCtrl friends = UISingleton<FriendsCtrl>.Instance;
                    if (friends.m_FriendsView == null)
                    {
                        // The message is stored before the window opens, so the window can draw
                        // the friends as it appears.
                        friends.SetMsgs(msg);
                        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIFriendsView);
                    }
                    else
                    {
                        friends.Receive(msg);
                    }
                    break;
                case eFriendsUIType.GetFriendToBattle:
                    // The list is used to pick a friend to take into battle.
                    UISingleton<FriendsCtrl>.Instance.UpdateFriendToBattleFinish(msg);
                    break;
                case eFriendsUIType.Entertainment:
                    UISingleton<EntertainmentModeCtrl>.Instance.OnReceiveFriends(msg);
                    break;
                case eFriendsUIType.RoomMatching:
                    UISingleton<RoomMatchingCtrl>.Instance.RefreshFriends(msg);
                    break;
            }
        }

        /// <summary>
        /// Mode 0 is the team room (Send_CreateRoom(0)), the others the entertainment rooms.
        /// </summary>
        public static void callback_syn_roominfo(object obj)
        {
            // Room info for any non-zero mode goes to the entertainment screen and returns early.
            // Only mode 0 reaches the room-matching logic below.
            s2c_roominfo msg = (s2c_roominfo)obj;
            if (msg.mode != 0)
            {
                UISingleton<EntertainmentModeCtrl>.Instance.OnReceiveRoomInfo(msg);
                return;
            }
            RoomMatchingCtrl room = UISingleton<RoomMatchingCtrl>.Instance;
            if (room.m_UIRoomMatchingView == null)
            {
                // The room is stored and its window opened when closed; otherwise the open window
                // refreshes.
                room.SetData(msg);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIRoomMatchingView);
            }
            else
            {
                room.RefreshRoom(msg);
            }
        }

        public static void callback_syn_be_invited(object obj)
        {
            s2c_beinvited msg = (s2c_beinvited)obj;
            RoomPromptboxCtrl box = UISingleton<RoomPromptboxCtrl>.Instance;
            // An open prompt box refreshes with the new invite instead of opening a second one.
            if (box.m_RoomPromptboxView != null)
            {
                box.SetRefresh(msg);
                return;
            }
            // The invite is wrapped in ParamData with zero and null for the other fields, then the
            // prompt box opens.
            box.SetData(new ParamData(0, msg, 0, null));
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIRoomPromptboxView);
        }

        public static void callback_syn_invite_response(object obj)
        {
            // Nothing in src/ reads s2c_inviteresponse.
        }

        public static void callback_syn_exitroom_callback(object obj)
        {
            // Nothing in src/ reads s2c_exitroom; the room screens close themselves on exit.
        }

        public static void callback_syn_match_players(object obj)
        {
            // The view data refreshes first, and the window opens only if it is not open yet, so
            // it appears with the current players.
            s2c_match_players msg = (s2c_match_players)obj;
            UISingleton<MatchingCtrl>.Instance.RefreshView(msg);
            if (UISingleton<MatchingCtrl>.Instance.m_UIMatchingView == null)
            {
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIMatchingView);
            }
        }

        public static void callback_exchangereward(object obj)
        {
            // The exchange reward data goes to the battle reward screen.
            UISingleton<BattleRewardCtrl>.Instance.SetExchangeRewardData((s2c_exchangereward)obj);
        }

        #endregion

        #region 副本

        /// <summary>
        /// The chapter reply opens (or refreshes) the chapter screen; the chapter list is built from
        /// the tables on the first reply.
        /// </summary>
        public static void callback_chapterinfo(object obj)
        {
            s2c_chapter_info msg = (s2c_chapter_info)obj;
            UICpyLevelCtrl ctrl = UISingleton<UICpyLevelCtrl>.Instance;
            // The current level id is stored on the player before the chapter screen reads it.
            Player.SetCurLevelID(msg.curlevelid);
            // The chapter list is built from the tables only while it is empty, so later replies
            // do not build it again.
            if (ctrl._ChapterDatas.Count == 0)
            {
                ctrl.Init();
            }
            // Any non-zero bFrist value counts as true.
            ctrl.bFrist = msg.bFrist != 0;
            ctrl.SetData(msg);
            // A closed view opens and returns here. The three Update calls below run only for a
            // view that is already open.
            if (ctrl.m_UICpyLevelView == null)
            {
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UICpyLevelList);
                return;
            }
            ctrl.UpdateChapter();
            ctrl.UpdateItem();
            ctrl.UpdateChapterRewards();
        }

        public static void callback_cpylevel_cars(object obj)
        {
            // The whole message is stored on the player, then the checkpoint and lineup screens
            // read it from there.
            Player.SetcCopylevelCars((s2c_copylevel_cars)obj);
            UISingleton<CheckpointInfoCtrl>.Instance.SetcCopylevelCars();
            UISingleton<LineupAdjustmentCtrl>.Instance.UpdateLineupAdjustmentMyItem();
        }

        public static void callback_cpy_task_state(object obj)
        {
            // Copy task state goes to the battle HUD.
            UISingleton<BattleCtrl>.Instance.UpdateTask((s2c_cpy_task)obj);
        }

        public static void callback_cpy_using_car(object obj)
        {
            // The car in use goes to the battle HUD.
            UISingleton<BattleCtrl>.Instance.UpdateUsingCar((s2c_cpy_using_car)obj);
        }

        public static void callback_cpy_evaluate(object obj)
        {
            // Evaluation data goes to the game-over screen.
            UISingleton<GameoverEvaluateCtrl>.Instance.SetGameoverData((s2c_cpylevel_evaluate)obj);
        }

        public static void callback_add_car(object obj)
        {
            s2c_add_car msg = (s2c_add_car)obj;
            // The wave counter updates even when no GameLogic exists; the cars are added only when
            // one does.
            UISingleton<BattleCtrl>.Instance.SetWave(msg.curwave, msg.titlewave);
            if (Logic != null)
            {
                Logic.AddCar(msg.data, msg.bossid);
            }
        }

        #endregion

        #region 战斗流程

        /// <summary>
        /// Sets up the battle the server put the player in: UDP room, mode and map, the cars, then
        /// the scene; GameLogic.Init starts the asset load once the scene is in.
        /// </summary>
        public static void callback_enterbattle(object obj)
        {
            s2c_enterbattle msg = (s2c_enterbattle)obj;
            CoreGame game = CoreGame.Instance;
            // The UDP link and room id are set before EnterBattle and the scene load, so the
            // battle already has its connection when it starts.
            MyNetWork.ConnectUDP(msg.ip, msg.port);
            // If roomid is wider than 16 bits, the cast keeps only its low 16 bits; for example,
            // 70000 becomes 4464. The same value goes to MyNetWork and to CoreGame.
            MyNetWork.SetRoomID((ushort)msg.roomid);
            game.RoomID = (ushort)msg.roomid;
            game.MapID = msg.mapid;
            game.GameMode = (battletype)msg.roomtype;
            // Remembers the mode of this battle in LastGameMode as well as in GameMode.
            game.LastGameMode = game.GameMode;
            UISingleton<BattleCtrl>.Instance.LevelID = msg.levelid;
            game.EnterBattle();
            // Car data is loaded before the scene load starts, so it is ready when GameLogic.Init
            // runs.
            game.GameLogicInstance.InitCarData(msg.lst);
            // The lambda ignores its argument and reads CoreGame.Instance when the scene finishes
            // loading, not when it is registered.
            SceneMgr.Instance.LoadToBattleScene(p => CoreGame.Instance.GameLogicInstance.Init());
        }

        /// <summary>
        /// Everyone is loaded: the battle starts, with the shared random seed.
        /// </summary>
        public static void callback_syn_starttime(object obj)
        {
            s2c_syn_starttime msg = (s2c_syn_starttime)obj;
            // Seeds Unity's global random generator with the server's seed, cast to int, so every
            // client draws the same sequence from that point on.
            Random.InitState((int)msg.randseed);
            UISingleton<BattleCtrl>.Instance.GameLimit = (int)msg.second;   // the countdown (limit and career modes) runs from go
            if (Logic != null)
            {
                // The game starts only when a GameLogic exists; the seed and the time limit above
                // are set either way.
                Logic.StartGame();
            }
        }

        /// <summary>
        /// step 0..3 is the 3, 2, 1, go countdown; step 4 (battle) has nothing left to show.
        /// </summary>
        public static void callback_go(object obj)
        {
            // For example, step 0 shows 3, step 1 shows 2, step 2 shows 1, and step 3 shows 0. Any
            // step above 3 shows nothing.
            int step = ((s2c_go)obj).step;
            if (step <= 3)
            {
                UISingleton<BattleCtrl>.Instance.OnBattleCDTime(3 - step);
            }
        }

        public static void callback_syn_exitbattle(object obj)
        {
            // The exit is ignored while the client is not in battle.
            if (CoreGame.Instance.InBattle())
            {
                CoreGame.Instance.ExitBattle(((s2c_exitbattle)obj).userid);
            }
        }

        /// <summary>
        /// An exit during loading or after a failed revive: the flag stops the battle load chain.
        /// </summary>
        public static void callback_exitroom_special(object obj)
        {
            s2c_exitbattle_special msg = (s2c_exitbattle_special)obj;
            // The flag is set only when the exiting user is this player, even if the client is not
            // in battle yet.
            if (Player.bSelfPlayer(msg.userid))
            {
                CoreGame.Instance._bSpecialExit = true;
            }
            // As in the normal exit, the battle exit itself happens only while in battle.
            if (CoreGame.Instance.InBattle())
            {
                CoreGame.Instance.ExitBattle(msg.userid);
            }
        }

        public static void callback_syn_battleresult(object obj)
        {
            // The result screen needs the GameLogic, so the result is dropped when none exists.
            if (Logic != null)
            {
                Logic.ShowResultUI((s2c_battleresult)obj);
            }
        }

        public static void callback_battle_reward(object obj)
        {
            // Battle reward data goes to the reward screen.
            UISingleton<BattleRewardCtrl>.Instance.SetbattleRewardData((s2c_battlereward)obj);
        }

        public static void callback_syn_BattleInfo(object obj)
        {
            // The stored battle info is replaced before the score and kill display redraws from
            // it.
            UISingleton<BattleCtrl>.Instance.BattleInfo = (s2c_selfbattleinfo)obj;
            UISingleton<BattleCtrl>.Instance.RefreshScoreAndKilloNum();
        }

        public static void callback_syn_RefreshRanking(object obj)
        {
            // The rank rows are copied into a new list before they are handed over.
            UISingleton<BattleCtrl>.Instance.Setbattlerankdata(new List<battlerankdata>(((s2c_updaterank)obj).lst));
        }

        public static void callback_syn_teampk(object obj)
        {
            // Team PK state is replaced and then redrawn.
            UISingleton<BattleCtrl>.Instance.Teampk = (syn_teampk)obj;
            UISingleton<BattleCtrl>.Instance.RefreshTeampk();
        }

        public static void callback_syn_battletips(object obj)
        {
            s2c_syn_battletips msg = (s2c_syn_battletips)obj;
            // The tip type and both parameters go to the battle HUD.
            UISingleton<BattleCtrl>.Instance.PlayBattleTips(msg.param1, msg.param2, msg.type);
        }

        #endregion

        #region 战斗中的车

        public static void callback_syn_pos(object obj)
        {
            s2c_syn_pos msg = (s2c_syn_pos)obj;
            // Position sync goes to ClientNetWork with its lastK value and data, and does not pass
            // through GameLogic.
            ClientNetWork.Instance().OnRecviveUdp(msg.lastK, msg.data);
        }

        public static void callback_syn_die(object obj)
        {
            // Death needs the GameLogic. Without it, neither the car death nor the revive window
            // happens.
            s2c_player_die msg = (s2c_player_die)obj;
            if (Logic == null)
            {
                return;
            }
            Logic.CarDie(msg.userid, msg.gemstonedatalst);
            // The revive window opens only when state is 0 and the dead car is this player's.
            // Other deaths only update the battle.
            if (msg.state == 0 && Player.bSelfPlayer(msg.userid))
            {
                UISingleton<ResurgenceCtrl>.Instance.OpenResurgence(msg);
            }
        }

        public static void callback_syn_resurrection(object obj)
        {
            syn_realive msg = (syn_realive)obj;
            if (Logic != null)
            {
                // Respawns the car at the given position and angle.
                Logic.Resurrection(msg.userid, msg.pos_x, msg.pos_y, msg.pos_z, msg.angle);
            }
        }

        public static void callback_syn_updateblood(object obj)
        {
            s2c_updateblood msg = (s2c_updateblood)obj;
            if (Logic != null)
            {
                // Applies the new HP and MP values to the target car, along with its buff flag.
                Logic.UpdateCarLiftData(msg.taget_userid, msg.vauleHp, msg.valueMp, msg.isBuff);
            }
        }

        public static void callback_syn_release_skill(object obj)
        {
            s2c_syn_release_skill msg = (s2c_syn_release_skill)obj;
            if (Logic != null)
            {
                // Plays the skill cast for the given user.
                Logic.UseSkill(msg.userid, msg.skillid);
            }
        }

        public static void callback_syn_beattack(object obj)
        {
            s2c_syn_beattack msg = (s2c_syn_beattack)obj;
            if (Logic != null)
            {
                // Plays the hit on the given user's car.
                Logic.BeAttack(msg.userid, msg.skillid);
            }
        }

        public static void callback_syn_playbuffeffect(object obj)
        {
            s2c_playbuffeffect msg = (s2c_playbuffeffect)obj;
            if (Logic != null)
            {
                // true adds the buff's effect and state; callback_deletebuff passes false for the
                // same buff.
                Logic.DealBuffEffectAndState(msg.buffid, msg.userid, true);
            }
        }

        public static void callback_deletebuff(object obj)
        {
            s2c_deletebuff msg = (s2c_deletebuff)obj;
            if (Logic != null)
            {
                // false removes the buff's effect and state.
                Logic.DealBuffEffectAndState(msg.buffid, msg.userid, false);
            }
        }

        /// <summary>
        /// Registered for S2C_DEAL_TREASURE_BOX_VALUE: a box's value is applied as a buff value.
        /// </summary>
        public static void callback_dealbuffvalue(object obj)
        {
            s2c_dealtreasureboxvalue msg = (s2c_dealtreasureboxvalue)obj;
            if (Logic != null)
            {
                // Applies the box value through the GameLogic's buff value path.
                Logic.DealBuffValue(msg.userid, msg.id, msg.value);
            }
        }

        public static void callback_generatebuffrect(object obj)
        {
            // Nothing in src/ reads s2c_generatebuffrect.
        }

        public static void callback_deletebuffrect(object obj)
        {
            // Nothing in src/ reads s2c_deletebuffrect.
        }

        public static void callback_syn_exp(object obj)
        {
            s2c_updateexp msg = (s2c_updateexp)obj;
            // Null-safe lookup: with no GameLogic or no car for that user, the update is dropped.
            CarEventLogic car = Logic == null ? null : Logic.GetCar(msg.userid);
            if (car == null)
            {
                return;
            }
            car.SetLevel(msg.level);
            car.SetExp(msg.exp);
            // Only this player's own level display is refreshed.
            if (Player.bSelfPlayer(msg.userid))
            {
                UISingleton<BattleCtrl>.Instance.RefreshLV();
            }
        }

        public static void callback_syn_skills(object obj)
        {
            s2c_updateskill msg = (s2c_updateskill)obj;
            // The skill list is applied only if the car exists. The upgrade panel handling below
            // runs even without it.
            CarEventLogic car = Logic == null ? null : Logic.GetCar(msg.userid);
            if (car != null)
            {
                car.SetAddSkills(msg.skill);
            }
            // Our own choice closes the upgrade panel (BattleSkillItem noted its grade); a grade queued
            // while it was open opens next.
            if (Player.bSelfPlayer(msg.userid))
            {
                // For example, a currgrade of 2 gives grade 3. The next skills are read before
                // grade 3's entry is removed from the queue.
                int grade = SkillUpgradequeue.Instance.currgrade + 1;
                int[] next = SkillUpgradequeue.Instance.GetNextSkill(grade);
                SkillUpgradequeue.Instance.RemoveOpenUpgrade(grade);
                // A null result closes the panel; otherwise the panel opens again with the
                // returned skills under the same grade.
                if (next == null) UISingleton<BattleCtrl>.Instance.CloseUpgrade();
                else UISingleton<BattleCtrl>.Instance.OpenUpgrade(grade, next);
            }
        }

        /// <summary>
        /// A level-up offers three skills, queued like the guide's (UIGuidanceMgr) upgrades.
        /// </summary>
        public static void callback_syn_selectskill(object obj)
        {
            s2c_selectskill msg = (s2c_selectskill)obj;
            // The three offered skills are queued under the message's grade as one array.
            SkillUpgradequeue.Instance.AddOpenUpgrade(msg.grade, new int[] { msg.skill1, msg.skill2, msg.skill3 });
            if (Logic != null)
            {
                // The upgrade effect plays on this player's car, not on a user named by the
                // message.
                Logic.PlayupgradeEffect(Player.playerID);
            }
        }

        public static void callback_syn_attrs(object obj)
        {
            s2c_syn_attrs msg = (s2c_syn_attrs)obj;
            // Attribute updates are dropped when there is no GameLogic or no matching car.
            CarEventLogic car = Logic == null ? null : Logic.GetCar(msg.userid);
            if (car == null)
            {
                return;
            }
            // Maximum HP, MP and speed are written straight into CarData; the other values go
            // through the car's setters.
            car.CarData.maxhp = msg.maxHP;
            car.CarData.maxmp = msg.maxMP;
            car.CarData.maxspeed = msg.Speed;
            car.SetSprintRange(msg.SprintRange);
            car.SetBulletHurtRange(msg.BulletHurtRange);
            car.SetSkillAttackRange(msg.SkillAttackRange);
            car.SetSkillCDTime(msg.SkillCDTime);
        }

        public static void callback_ai_changeowner(object obj)
        {
            s2c_AI_ChangeOwner msg = (s2c_AI_ChangeOwner)obj;
            if (Logic != null)
            {
                // Hands the AI entity to its new owner.
                Logic.ChangeOwnerAI(msg.id, msg.ownerID);
            }
        }

        #endregion

        #region 场景物件 / 机关

        public static void callback_syn_CreatGemstone(object obj)
        {
            s2c_generategemstone msg = (s2c_generategemstone)obj;
            // The gemstone list and its type go to the gemstone manager.
            GemstoneManager.Instance().UpdateGemstoneLst(msg.lst, msg.type);
        }

        public static void callback_syn_DelectGemstone(object obj)
        {
            // Removes one gemstone by id.
            GemstoneManager.Instance().DeleteGemstoneItem(((s2c_deletegemstone)obj).stoneid);
        }

        public static void callback_syn_updatetreasureboxlst(object obj)
        {
            s2c_updatetreasureboxlst msg = (s2c_updatetreasureboxlst)obj;
            // The treasure box list and its type go to the box manager.
            TreasureBoxManager.Instance().UpdateTreasureBoxLst(msg.item, msg.type);
        }

        public static void callback_del_treasurebox_enity(object obj)
        {
            // Removes one box by id.
            TreasureBoxManager.Instance().RemoveItem(((s2c_deltreasurebox_enity)obj).id);
        }

        public static void callback_play_treasurebox_effect(object obj)
        {
            // Nothing in src/ reads s2c_playtreasurebox_effect.
        }

        public static void callback_del_treasurebox_effect(object obj)
        {
            // Nothing in src/ reads s2c_deltreasurebox_effect.
        }

        /// <summary>
        /// Scenery destroyed so far: kept for InitDestructData (scene not scanned yet) and applied
        /// now if it is.
        /// </summary>
        public static void callback_syn_delcollisiondestruction(object obj)
        {
            s2c_delcollisiondestruction msg = (s2c_delcollisiondestruction)obj;
            // The message is stored before the deletion runs, so it stays available to
            // InitDestructData even if this deletion cannot apply yet.
            SceneDestructionItem.Instance._FistData = msg;
            SceneDestructionItem.Instance.DeleteSceneDestructItem(msg.id, msg.type);
        }

        /// <summary>
        /// The warning sign comes first, then the drops.
        /// </summary>
        public static void callback_syn_scene_effect_meteorite(object obj)
        {
            s2c_syn_sceneeffect_meteorite msg = (s2c_syn_sceneeffect_meteorite)obj;
            // Without a GameLogic, both the warning and the drops are skipped.
            if (Logic == null)
            {
                return;
            }
            Logic.BattleTrap.ShowTips();
            Logic.BattleTrap.addMeteorite(msg.items);
        }

        public static void callback_syn_roll_ball(object obj)
        {
            if (Logic != null)
            {
                // Ground ball data goes to the trap handler.
                Logic.BattleTrap.ReceiveGroundBallData((s2c_syn_roll_ball)obj);
            }
        }

        public static void callback_syn_cane_ball(object obj)
        {
            if (Logic != null)
            {
                // Cane ball data goes to the trap handler.
                Logic.BattleTrap.ReceiveSepaTakrawData((s2c_syn_cane_ball)obj);
            }
        }

        public static void callback_syn_delete_caneball(object obj)
        {
            if (Logic != null)
            {
                // The cane ball is removed from the trap handler.
                Logic.BattleTrap.OnDeleteSepaTakraw((syn_delete_caneball)obj);
            }
        }

        /// <summary>
        /// type 1 is a time bomb and 2 the cane ball, as TimeBoomEntity and SepaTakraw send them.
        /// </summary>
        public static void callback_syn_boom_ball_pos(object obj)
        {
            s2c_syn_boom_ball_pos msg = (s2c_syn_boom_ball_pos)obj;
            // Any type other than 1 or 2 is ignored. Type 2 also requires a GameLogic, but type 1
            // does not.
            if (msg.type == 1)
            {
                TimeBombLogic.Instance.RecPos(msg.id, msg.x, msg.z);
            }
            else if (msg.type == 2 && Logic != null)
            {
                Logic.BattleTrap.UpdateSepaTakrawPos(msg);
            }
        }

        public static void callback_syn_bubble(object obj)
        {
            if (Logic != null)
            {
                // Bubble data goes to the trap handler.
                Logic.BattleTrap.ReceiveBubbleData((syn_bubble)obj);
            }
        }

        public static void callback_syn_enter_bubble(object obj)
        {
            if (Logic != null)
            {
                // The entry into a bubble goes to the trap handler.
                Logic.BattleTrap.ReceiveEnterBubble((syn_enter_bubble)obj);
            }
        }

        public static void callback_syn_cyclone(object obj)
        {
            // The cyclone path is built from the items in the order the server sends them.
            meteoritedata[] items = ((s2c_syn_cyclone)obj).items;
            List<Vector3> path = new List<Vector3>();
            for (int i = 0; i < items.Length; i++)
            {
                // Each point is placed on the ground plane at y 0, using the item's x and z.
                path.Add(new Vector3(items[i].x, 0, items[i].z));
            }
            TornadoLogic.Instance.Create(path);
        }

        public static void callback_syn_time_bomb(object obj)
        {
            boomdata[] items = ((s2c_syn_time_bomb)obj).items;
            for (int i = 0; i < items.Length; i++)
            {
                // Each bomb is created at its own id and position, at a y of 0.1.
                TimeBombLogic.Instance.Create(items[i].id, new Vector3(items[i].x, 0.1f, items[i].z));
            }
        }

        /// <summary>
        /// Dud or not, the bomb is gone (TimeBombLogic state 2).
        /// </summary>
        public static void callback_syn_timebomb_explode(object obj)
        {
            // Every explosion message sets the bomb to state 2.
            TimeBombLogic.Instance.ChangeState(((s2c_syn_timebomb_explode)obj).bombid, 2);
        }

        public static void callback_syn_ice_melt(object obj)
        {
            // Passes the melted ice id to AreaTripParentCtrl through Insance, under that spelling.
            AreaTripParentCtrl.Insance.ReceiveIceLayer(((s2c_syn_ice_melt)obj).iceid);
        }

        public static void callback_syn_enable_trip(object obj)
        {
            // Nothing in src/ reads s2c_syn_enable_trip.
        }

        #endregion
    }
}
