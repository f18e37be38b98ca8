/*
 * Static front end over two channels: a UDP object owned by this class and the SessionMgr
 * singleton session. Init maps each packet id to a decoder and a callback: the two position-sync
 * ids go to UDP and every other id goes to the session. ConnectServer and ConnectUDP hand over
 * endpoints, SetUserID, SetKey and SetRoomID fill in identifiers, Send and UdpSend push messages
 * out, and Update drives both channels' receive work. Close and UnInit shut the two channels down
 * separately, and nothing here enforces the order of these calls.
 */
using DMHighProtocol;
using DMProtocol;

namespace ZalviTix
{
    public static  class MyNetWork
    {
        /// <summary>
        /// Created when the class is first used and shared by every call; UnInit does not replace
        /// it, so a later ConnectUDP reuses the same object.
        /// </summary>
        static UdpNet _udpNet = new UdpNet();

        /// <summary>
        /// Registers handlers only and opens no connection. Each registration wraps a decoder in
        /// FuncDelegateDe and a handler in CallBackFunc, keyed by the PACKID value cast to an
        /// integer type.
        /// </summary>
        public   static  void Init()
        {
            // UDP ids are cast to ushort, while the session ids below are cast to uint, so a UDP
            // id must fit in 16 bits; an id of 70000 would be registered as 4464.
            _udpNet.RegisteProtocol((ushort)PACKID.S2C_SYN_POS, new FuncDelegateDe(SynPackageDecoder.decoder_syn_pos), new CallBackFunc(SynCallBack.callback_syn_pos));

            // Only S2C_SYN_POS and S2C_SYN_BOOM_BALL_POS go to the UDP channel; every later id in
            // this method is registered with SessionMgr instead.
            _udpNet.RegisteProtocol((ushort)PACKID.S2C_SYN_BOOM_BALL_POS, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_boom_ball_pos), new CallBackFunc(SynCallBack.callback_syn_boom_ball_pos));




            // S2C_LOGIN is registered on the session channel like the other state messages, and
            // registration does not need a live connection.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_LOGIN, new FuncDelegateDe(SynPackageDecoder.decoder_syn_login_info), new CallBackFunc(SynCallBack.callback_syn_login_info));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_PLAYERINFO, new FuncDelegateDe(SynPackageDecoder.decoder_syn_playerinfo), new CallBackFunc(SynCallBack.callback_syn_playerinfo));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_CREATGEMSTONE, new FuncDelegateDe(SynPackageDecoder.decoder_syn_creatgemstone), new CallBackFunc(SynCallBack.callback_syn_CreatGemstone));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_DELETEGEMSTONE, new FuncDelegateDe(SynPackageDecoder.decoder_syn_delectgemstone), new CallBackFunc(SynCallBack.callback_syn_DelectGemstone));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_REFRESHRANKING, new FuncDelegateDe(SynPackageDecoder.decoder_syn_RefreshRanking), new CallBackFunc(SynCallBack.callback_syn_RefreshRanking));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_BATTLE_INFO, new FuncDelegateDe(SynPackageDecoder.decoder_syn_RefreshBattleInfo), new CallBackFunc(SynCallBack.callback_syn_BattleInfo));
            // The id is spelled HIDHSCORE, while its decoder and callback say highscore.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_HIDHSCORE, new FuncDelegateDe(SynPackageDecoder.decoder_highscore), new CallBackFunc(SynCallBack.callback_syn_highscore));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_GENERATEBUFFRECT, new FuncDelegateDe(SynPackageDecoder.decoder_syn_generatebuffrect), new CallBackFunc(SynCallBack.callback_generatebuffrect));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_DELETEBUFFRECT, new FuncDelegateDe(SynPackageDecoder.decoder_syn_deletebuffrect), new CallBackFunc(SynCallBack.callback_deletebuffrect));
            // S2C_SYN_DELETEBUFF and S2C_SYN_DELETEBUFFRECT are distinct ids with distinct
            // decoders and callbacks.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_DELETEBUFF, new FuncDelegateDe(SynPackageDecoder.decoder_syn_deletebuff), new CallBackFunc(SynCallBack.callback_deletebuff));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_ENTERBATTLE, new FuncDelegateDe(SynPackageDecoder.decoder_enterbattle), new CallBackFunc(SynCallBack.callback_enterbattle));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_STARTTIME, new FuncDelegateDe(SynPackageDecoder.decoder_syn_starttime), new CallBackFunc(SynCallBack.callback_syn_starttime));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_EXITBATTLE, new FuncDelegateDe(SynPackageDecoder.decoder_exitbattle), new CallBackFunc(SynCallBack.callback_syn_exitbattle));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_PING, new FuncDelegateDe(SynPackageDecoder.decoder_syn_ping), new CallBackFunc(SynCallBack.callback_syn_ping));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_DIE, new FuncDelegateDe(SynPackageDecoder.decoder_die), new CallBackFunc(SynCallBack.callback_syn_die));
            // S2C_ATTACK is routed to callback_syn_updateblood, so the id name and the handler
            // name differ; trace this packet by its id.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_ATTACK, new FuncDelegateDe(SynPackageDecoder.decoder_attack), new CallBackFunc(SynCallBack.callback_syn_updateblood));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_EFFECT, new FuncDelegateDe(SynPackageDecoder.decoder_playebuffeffect), new CallBackFunc(SynCallBack.callback_syn_playbuffeffect));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SHOPINFO, new FuncDelegateDe(SynPackageDecoder.decoder_shopinfo), new CallBackFunc(SynCallBack.callback_syn_shopinfo));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_BUYCAR, new FuncDelegateDe(SynPackageDecoder.decoder_buycar), new CallBackFunc(SynCallBack.callback_syn_buycar));
            // S2C_CAR_OUT is handled by callback_syn_gobattler.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_CAR_OUT, new FuncDelegateDe(SynPackageDecoder.decoder_car_out), new CallBackFunc(SynCallBack.callback_syn_gobattler));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_UPDATEACHIEVE, new FuncDelegateDe(SynPackageDecoder.decoder_updateachievement), new CallBackFunc(SynCallBack.callback_syn_updateachievement));
            // S2C_RESURRECTION is decoded by decoder_realive.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_RESURRECTION, new FuncDelegateDe(SynPackageDecoder.decoder_realive), new CallBackFunc(SynCallBack.callback_syn_resurrection));
            // S2C_PLAYERTOKEN is decoded by decoder_golddiamond and handled by
            // callback_syn_playertoken.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_PLAYERTOKEN, new FuncDelegateDe(SynPackageDecoder.decoder_golddiamond), new CallBackFunc(SynCallBack.callback_syn_playertoken));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_REDDOT, new FuncDelegateDe(SynPackageDecoder.decoder_reddot), new CallBackFunc(SynCallBack.callback_syn_reddot));
            // The decoder for S2C_BATTLE_RESULT is SynPackageDecoder.battle_result, without the
            // decoder_ prefix, so a search for decoder_ names misses it.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_BATTLE_RESULT, new FuncDelegateDe(SynPackageDecoder.battle_result), new CallBackFunc(SynCallBack.callback_syn_battleresult));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_RANK_CURR_LEADERBOAR, new FuncDelegateDe(SynPackageDecoder.decoder_ranklistdata), new CallBackFunc(SynCallBack.callback_syn_Rank_curr_leaderboard));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_RANK_LAST_RECEIVEAWARD, new FuncDelegateDe(SynPackageDecoder.decoder_rankreceiveaward), new CallBackFunc(SynCallBack.callback_syn_Rank_last_receiveaward));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SHOWPLAYERINFO, new FuncDelegateDe(SynPackageDecoder.decoder_showplayerinfo), new CallBackFunc(SynCallBack.callback_syn_showplayerinfo));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SHOWMINPLAYERINFO, new FuncDelegateDe(SynPackageDecoder.decoder_showminplayerinfo), new CallBackFunc(SynCallBack.callback_syn_showminplayerinfo));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_RENAME, new FuncDelegateDe(SynPackageDecoder.decoder_rename), new CallBackFunc(SynCallBack.callback_syn_rename));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_CHANGEHEAD, new FuncDelegateDe(SynPackageDecoder.decoder_changehead), new CallBackFunc(SynCallBack.callback_syn_changehead));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_UPDATE_TASK, new FuncDelegateDe(SynPackageDecoder.decoder_updatetask), new CallBackFunc(SynCallBack.callback_syn_updatetask));
            // S2C_COLLISIONDESTRUCTION is handled by callback_syn_delcollisiondestruction.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_COLLISIONDESTRUCTION, new FuncDelegateDe(SynPackageDecoder.decoder_collisiondestruction), new CallBackFunc(SynCallBack.callback_syn_delcollisiondestruction));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_CHOOSE_CAR, new FuncDelegateDe(SynPackageDecoder.decoder_syn_choose_car), new CallBackFunc(SynCallBack.callback_syn_choose_car));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_UPDATE_TREASURE_BOX_LST, new FuncDelegateDe(SynPackageDecoder.decoder_syn_updatetreasureboxlst), new CallBackFunc(SynCallBack.callback_syn_updatetreasureboxlst));
            // S2C_DEAL_TREASURE_BOX_VALUE is decoded by decoder_syn_dealtreasureboxvalue but
            // handled by callback_dealbuffvalue, a buff-named callback.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_DEAL_TREASURE_BOX_VALUE, new FuncDelegateDe(SynPackageDecoder.decoder_syn_dealtreasureboxvalue), new CallBackFunc(SynCallBack.callback_dealbuffvalue));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_BATTLE_MATCH_PLAYERS, new FuncDelegateDe(SynPackageDecoder.decoder_syn_match_players), new CallBackFunc(SynCallBack.callback_syn_match_players));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_BATTLE_TEAM_PK, new FuncDelegateDe(SynPackageDecoder.decoder_syn_teampk), new CallBackFunc(SynCallBack.callback_syn_teampk));
            // Playing a treasure-box effect, deleting that effect and deleting the box entity are
            // three separate ids, so removing the effect and removing the box are handled apart.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_PLAY_TREASURE_BOX_EFFECT, new FuncDelegateDe(SynPackageDecoder.decoder_syn_playtreasureboxeffect), new CallBackFunc(SynCallBack.callback_play_treasurebox_effect));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_DEL_TREASURE_BOX_EFFECT, new FuncDelegateDe(SynPackageDecoder.decoder_syn_deltreasureboxeffect), new CallBackFunc(SynCallBack.callback_del_treasurebox_effect));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_DEL_TREASURE_BOX_ENTITY, new FuncDelegateDe(SynPackageDecoder.decoder_syn_deltreasureboxenity), new CallBackFunc(SynCallBack.callback_del_treasurebox_enity));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SCENE_EFFECT_METEORITE, new FuncDelegateDe(SynPackageDecoder.decoder_syn_scene_effect_meteorite), new CallBackFunc(SynCallBack.callback_syn_scene_effect_meteorite));
            // Skill release and being-attacked sync go through the session channel, unlike the
            // position and boom-ball sync on UDP.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_RELEASE_SKILL, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_release_skill), new CallBackFunc(SynCallBack.callback_syn_release_skill));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_BEATTACK, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_beattack), new CallBackFunc(SynCallBack.callback_syn_beattack));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_GUIDE_TIPS, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_guide_tips), new CallBackFunc(SynCallBack.callback_syn_guide_tips));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_BATTLE_TIPS, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_battle_tips), new CallBackFunc(SynCallBack.callback_syn_battletips));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_DUAN, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_duan), new CallBackFunc(SynCallBack.callback_syn_duan));

            //社交
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_FRIENDS, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_friends), new CallBackFunc(SynCallBack.callback_s2c_syn_friends));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_ROOMINFO, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_roominfo), new CallBackFunc(SynCallBack.callback_syn_roominfo));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_BEINVITED, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_beinvited), new CallBackFunc(SynCallBack.callback_syn_be_invited));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_INVITERESPONSE, new FuncDelegateDe(SynPackageDecoder.decoder_inviteresponse), new CallBackFunc(SynCallBack.callback_syn_invite_response));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_EXITROOM, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_exitroom), new CallBackFunc(SynCallBack.callback_syn_exitroom_callback));
            // S2C_EXP, S2C_SKILLS, S2C_SELECTSKILL and S2C_SYN_ATTRS follow the social group but
            // are registered the same way as everything else on the session.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_EXP, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_exp), new CallBackFunc(SynCallBack.callback_syn_exp));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SKILLS, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_skills), new CallBackFunc(SynCallBack.callback_syn_skills));
            // The decoder name ends in selectskil; search for that spelling.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SELECTSKILL, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_selectskil), new CallBackFunc(SynCallBack.callback_syn_selectskill));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_ATTRS, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_attrs), new CallBackFunc(SynCallBack.callback_syn_attrs));

            // The full mail list, a single new mail, a deletion and a state change each have their
            // own id, decoder and callback.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_MAILS, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_mails), new CallBackFunc(SynCallBack.callback_syn_mails));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_NEW_MAIL, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_new_mail), new CallBackFunc(SynCallBack.callback_syn_new_mail));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_DEL_MAIL, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_del_mail), new CallBackFunc(SynCallBack.callback_syn_del_mail));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_MAIL_STATE, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_mail_state), new CallBackFunc(SynCallBack.callback_syn_mail_state));

            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_ROLL_BALL, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_roll_ball), new CallBackFunc(SynCallBack.callback_syn_roll_ball));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_CANE_BALL, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_cane_ball), new CallBackFunc(SynCallBack.callback_syn_cane_ball));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_CYCLONE, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_cyclone), new CallBackFunc(SynCallBack.callback_syn_cyclone));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_TIME_BOMB, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_time_bomb), new CallBackFunc(SynCallBack.callback_syn_time_bomb));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_ICE_MELT, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_ice_melt), new CallBackFunc(SynCallBack.callback_syn_ice_melt));
            // S2C_SYN_TIME_BOMB and S2C_SYN_TIMEBOMB_EXPLODE are separate ids with separate
            // handlers.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_TIMEBOMB_EXPLODE, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_timebomb_explode), new CallBackFunc(SynCallBack.callback_syn_timebomb_explode));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_ENABLE_TRIP, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_enable_trip), new CallBackFunc(SynCallBack.callback_syn_enable_trip));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_DELETE_CANEBALL, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_delete_caneball), new CallBackFunc(SynCallBack.callback_syn_delete_caneball));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_BUBBLE, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_bubble), new CallBackFunc(SynCallBack.callback_syn_bubble));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_ENTER_BUBBLE, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_enter_bubble), new CallBackFunc(SynCallBack.callback_syn_enter_bubble));

            // 车辆大厅
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_MY_CARS, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_my_cars), new CallBackFunc(SynCallBack.callback_my_car));
            // The callback is spelled callback_my_materail; use that spelling when searching.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_MY_MATERIAL, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_my_material), new CallBackFunc(SynCallBack.callback_my_materail));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_MY_FITTING, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_my_fitting), new CallBackFunc(SynCallBack.callback_my_fitting));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_BUY_FITTING, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_buy_fitting), new CallBackFunc(SynCallBack.callback_buy_fitting));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_LOAD_FITTING, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_load_fitting), new CallBackFunc(SynCallBack.callback_load_fitting));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_UNLOAD_FITTING, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_unload_fitting), new CallBackFunc(SynCallBack.callback_unload_fitting));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_CAR_LEVELUP, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_car_levelup), new CallBackFunc(SynCallBack.callback_car_levelup));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_CAR_SKILL_LEVELUP, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_car_skill_levelup), new CallBackFunc(SynCallBack.callback_car_skill_levelup));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_CONVERT_CAR, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_convert_car), new CallBackFunc(SynCallBack.callback_convert_car));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_MATERIAL_SHOP, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_material_shop), new CallBackFunc(SynCallBack.callback_material_shop));

            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_USER_LEVELUP, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_user_levelup), new CallBackFunc(SynCallBack.callback_user_levelup));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_ROULETTE_ITEM, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_roulette_item), new CallBackFunc(SynCallBack.callback_roulette_item));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_ROULETTE_INFO, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_roulette_info), new CallBackFunc(SynCallBack.callback_roulette_info));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_BATTLEREWARD, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_battlereward), new CallBackFunc(SynCallBack.callback_battle_reward));
            // S2C_SYN_7DAYS is handled by callback_activity_info.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_7DAYS, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_syn_7days), new CallBackFunc(SynCallBack.callback_activity_info));
            // S2C_EXIT_BATTLE_SPECIAL is separate from S2C_EXITBATTLE above and goes to
            // callback_exitroom_special rather than callback_syn_exitbattle.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_EXIT_BATTLE_SPECIAL, new FuncDelegateDe(SynPackageDecoder.decoder_exitbattle_special), new CallBackFunc(SynCallBack.callback_exitroom_special));
            // The id keeps the spelling ONWNER, while decoder_AI_ChangeOwner and
            // callback_ai_changeowner use Owner.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_AI_CHANGE_ONWNER, new FuncDelegateDe(SynPackageDecoder.decoder_AI_ChangeOwner), new CallBackFunc(SynCallBack.callback_ai_changeowner));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_GO, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_go), new CallBackFunc(SynCallBack.callback_go));

            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_ANNOUNCE, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_announce), new CallBackFunc(SynCallBack.callback_announce));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_EXCHANGEREWARD, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_exchangereward), new CallBackFunc(SynCallBack.callback_exchangereward));


            // In this copy-chapter group the names differ between ids and handlers:
            // S2C_COPYCAT_INFO is decoded by decoder_s2c_copylevel_cars, and S2C_SYN_CPYSTAR by
            // decoder_s2c_cpy_evaluate with callback_cpy_evaluate.
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_CHAPTER_INFO, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_chapter_info), new CallBackFunc(SynCallBack.callback_chapterinfo));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_COPYCAT_INFO, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_copylevel_cars), new CallBackFunc(SynCallBack.callback_cpylevel_cars));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_ADD_CAR, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_add_car), new CallBackFunc(SynCallBack.callback_add_car));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_COPY_TASK_STATE, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_cpy_task_state), new CallBackFunc(SynCallBack.callback_cpy_task_state));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_COPY_USING_CAR, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_cpy_using_car), new CallBackFunc(SynCallBack.callback_cpy_using_car));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_CPYSTAR, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_cpy_evaluate), new CallBackFunc(SynCallBack.callback_cpy_evaluate));
            SessionMgr.Singleton().RegSynMessage((uint)PACKID.S2C_SYN_SHOP_DISCOUNT, new FuncDelegateDe(SynPackageDecoder.decoder_s2c_shop_discount), new CallBackFunc(SynCallBack.callback_shop_discount));




        }

        /// <summary>
        /// SessionMgr Init runs before Connect, so the ip and port are handed over before the
        /// connection attempt.
        /// </summary>
        public   static  void ConnectServer(string ip,int port)
        {
            SessionMgr.Singleton().Init(ip, port);
            SessionMgr.Singleton().Connect();
        }


        /// <summary>
        /// Calls only Connect: no ip or port is passed and SessionMgr Init is not called again, so
        /// the endpoint is not changed by this method.
        /// </summary>
        public   static  void ReconnectServer()
        {
            SessionMgr.Singleton().Connect();
        }


        /// <summary>
        /// Only initialises the UDP object with the endpoint; unlike ConnectServer, no separate
        /// connect call is made here.
        /// </summary>
        public   static  void ConnectUDP(string ip, int port)
        {
            _udpNet.Init(ip, port);
            
        }


        /// <summary>
        /// Shuts down only the UDP channel; the session channel is closed by Close, so a full
        /// shutdown needs both calls.
        /// </summary>
        public   static  void UnInit()
        {
             _udpNet.UnInit();
        }
        /// <summary>
        /// Sets the same id on both channels. The uint is cast to int without a checked context, so
        /// values above int.MaxValue wrap to negatives: 4294967295 becomes -1 on the UDP side while
        /// SessionID keeps 4294967295.
        /// </summary>
        public   static  void SetUserID(uint userid)
        {
            SessionMgr.Singleton().SessionID = userid;
             _udpNet.UserId = (int)userid;
        }
        /// <summary>
        /// The key goes only to the session channel; the UDP object gets no key here.
        /// </summary>
        public   static  void SetKey(string key)
        {
             SessionMgr.Singleton().Key = key;
        }
        /// <summary>
        /// The room id goes only to the UDP object and is a ushort, so it is limited to 0 through
        /// 65535.
        /// </summary>
        public   static  void SetRoomID(ushort roomid)
        {
            _udpNet.RoomId = roomid;
        }
        public   static  bool IsConnect()
        {
            return SessionMgr.Singleton().IsConnect();
        }
        /// <summary>
        /// Goes over the session channel; bloading defaults to true and is forwarded unchanged to
        /// SessionMgr.send.
        /// </summary>
        public   static  void Send(IMessage msg,bool bloading =true)
         {
             SessionMgr.Singleton().send(msg, bloading);
         }
        /// <summary>
        /// Sends through the UDP object, which holds the user and room ids last set by SetUserID
        /// and SetRoomID.
        /// </summary>
        public   static  void UdpSend(IMessage msg)
        {
            _udpNet.Send(msg);
        }
        /// <summary>
        /// Drives both channels in one call: the session first, then UDP receiving, so within a
        /// single call session work runs before any UDP receive.
        /// </summary>
        public   static  void Update()
        {
            SessionMgr.Singleton().Update();
            _udpNet.UpdateRecv();
        }
        /// <summary>
        /// Closes the session channel only; UDP stays up until UnInit.
        /// </summary>
        public   static  void Close()
        {
            SessionMgr.Singleton().Close();
        }
    }
}
