/*
 * Maps each incoming message to its payload class. Every static method here hands the raw byte
 * buffer to GenericParser.GenericsDecode with one fixed type argument, taken from the classes in
 * protocol.cs, and returns the decoded instance as object. The methods hold no state and never
 * call one another, so no call order is needed between them. Because all of them share the
 * signature object(byte[]), any one can be held as a Func<byte[], object>, and the caller must
 * cast the result back to the class named in its body. No method inspects the buffer itself, so
 * whatever happens on null, empty or truncated input is decided by GenericsDecode alone.
 */
using ClientBattleVedio;

namespace ZalviTix
{
/// <summary>
/// Has no fields, so nothing one decode does here can change the outcome of a later one.
/// </summary>
public class SynPackageDecoder
{
    /// <summary>
    /// The one decoder whose class has an l2c prefix rather than s2c; the result carries ip, port,
    /// userid and sessionKey.
    /// </summary>
    public static object decoder_syn_login_info(byte[] buff)
    {
        // The local keeps the concrete type so the compiler checks the type argument; the value is
        // widened to object only on return, and a caller casting it to any other class gets an
        // InvalidCastException.
        l2c_user_login ret = GenericParser.GenericsDecode<l2c_user_login>(buff);
        return ret;
    }
    /// <summary>
    /// The decoded userid is uint and timetick is long, unlike the int ids in most other messages,
    /// so comparing ids across messages needs a conversion.
    /// </summary>
    public static object decoder_syn_playerinfo(byte[] buff)
    {
        s2c_playerinfo ret = GenericParser.GenericsDecode<s2c_playerinfo>(buff);
        return ret;
    }
    /// <summary>
    /// The method name says creat but the class is s2c_generategemstone; search by class name when
    /// tracing this message.
    /// </summary>
    public static object decoder_syn_creatgemstone(byte[] buff)
    {
        s2c_generategemstone ret = GenericParser.GenericsDecode<s2c_generategemstone>(buff);
        return ret;
    }
    /// <summary>
    /// The method name says delect while the class is s2c_deletegemstone, which carries a single
    /// stoneid.
    /// </summary>
    public static object decoder_syn_delectgemstone(byte[] buff)
    {
        s2c_deletegemstone ret = GenericParser.GenericsDecode<s2c_deletegemstone>(buff);
        return ret;
    }
    /// <summary>
    /// Decodes s2c_updaterank, a rankCnt followed by a battlerankdata array, not the
    /// s2c_ranklistdata used by decoder_ranklistdata.
    /// </summary>
    public static object decoder_syn_RefreshRanking(byte[] buff)
    {
        s2c_updaterank ret = GenericParser.GenericsDecode<s2c_updaterank>(buff);
        return ret;
    }
    /// <summary>
    /// Decodes s2c_selfbattleinfo, which holds only score and killcount.
    /// </summary>
    public static object decoder_syn_RefreshBattleInfo(byte[] buff)
    {
        s2c_selfbattleinfo ret = GenericParser.GenericsDecode<s2c_selfbattleinfo>(buff);
        return ret;
    }
    public static object decoder_syn_pos(byte[] buff)
    {
        s2c_syn_pos ret = GenericParser.GenericsDecode<s2c_syn_pos>(buff);
        return ret;
    }
    /// <summary>
    /// The rectangle decoded here is removed later by zoneid alone through
    /// decoder_syn_deletebuffrect.
    /// </summary>
    public static object decoder_syn_generatebuffrect(byte[] buff)
    {
        s2c_generatebuffrect ret = GenericParser.GenericsDecode<s2c_generatebuffrect>(buff);
        return ret;
    }
    public static object decoder_syn_deletebuffrect(byte[] buff)
    {
        s2c_deletebuffrect ret = GenericParser.GenericsDecode<s2c_deletebuffrect>(buff);
        return ret;
    }
    public static object decoder_syn_deletebuff(byte[] buff)
    {
        s2c_deletebuff ret = GenericParser.GenericsDecode<s2c_deletebuff>(buff);
        return ret;
    }
    /// <summary>
    /// Unlike s2c_deletebuff and s2c_playbuffeffect, which share the userid and buffid pair, this
    /// class adds a value field.
    /// </summary>
    public static object decoder_syn_dealbuffvalue(byte[] buff)
    {
        s2c_dealbuffvalue ret = GenericParser.GenericsDecode<s2c_dealbuffvalue>(buff);
        return ret;
    }
    /// <summary>
    /// decoder_playebuffeffect further down decodes the same s2c_playbuffeffect class, so either
    /// method yields an instance of the same type.
    /// </summary>
    public static object decoder_syn_playbuffeffect(byte[] buff)
    {
        s2c_playbuffeffect ret = GenericParser.GenericsDecode<s2c_playbuffeffect>(buff);
        return ret;
    }
    /// <summary>
    /// The result holds two counted parts: iplen with the ip string and icount with the battledata
    /// list.
    /// </summary>
    public static object decoder_enterbattle(byte[] buff)
    {
        s2c_enterbattle ret = GenericParser.GenericsDecode<s2c_enterbattle>(buff);
        return ret;
    
    }
    /// <summary>
    /// Both fields of s2c_syn_starttime are uint, so neither randseed nor second can be negative.
    /// </summary>
    public static object decoder_syn_starttime(byte[] buff)
    {
        s2c_syn_starttime ret = GenericParser.GenericsDecode<s2c_syn_starttime>(buff);
        return ret;
    }
    /// <summary>
    /// decoder_exitbattle_special decodes a separate class with the same single userid field; only
    /// the method chosen tells the two apart.
    /// </summary>
    public static object decoder_exitbattle(byte[] buff)
    {
        s2c_exitbattle ret = GenericParser.GenericsDecode<s2c_exitbattle>(buff);
        return ret;
    }
    /// <summary>
    /// Despite its name, this decodes s2c_updateblood (target id, hp and mp values and isBuff), not
    /// an attack class.
    /// </summary>
    public static object decoder_attack(byte[] buff)
    {
        s2c_updateblood ret = GenericParser.GenericsDecode<s2c_updateblood>(buff);
        return ret;
    }
    /// <summary>
    /// Same type argument as decoder_syn_playbuffeffect above.
    /// </summary>
    public static object decoder_playebuffeffect(byte[] buff)
    {
        s2c_playbuffeffect ret = GenericParser.GenericsDecode<s2c_playbuffeffect>(buff);
        return ret;
    }
    /// <summary>
    /// s2c_shopinfo, s2c_possesscar and s2c_gobattler all declare cnt followed by a shopdata array,
    /// so a caller can share list handling between these three decoders.
    /// </summary>
    public static object decoder_shopinfo(byte[] buff)
    {
        s2c_shopinfo ret = GenericParser.GenericsDecode<s2c_shopinfo>(buff);
        return ret;
    }
    public static object decoder_possesscar(byte[] buff)
    {
        s2c_possesscar ret = GenericParser.GenericsDecode<s2c_possesscar>(buff);
        return ret;
    }
    public static object decoder_highscore(byte[] buff)
    {
        s2c_high_score ret = GenericParser.GenericsDecode<s2c_high_score>(buff);
        return ret;
    }
    /// <summary>
    /// Unlike the three list decoders, s2c_buycar carries a single shopdata rather than an array.
    /// </summary>
    public static object decoder_buycar(byte[] buff)
    {
        s2c_buycar ret = GenericParser.GenericsDecode<s2c_buycar>(buff);
        return ret;
    }
    public static object decoder_gobattle(byte[] buff)
    {
        s2c_gobattler ret = GenericParser.GenericsDecode<s2c_gobattler>(buff);
        return ret;
    }
    
    /// <summary>
    /// Decodes syn_car_out, whose class uses the syn prefix instead of s2c.
    /// </summary>
    public static object decoder_car_out(byte[] buff)
    {
        syn_car_out ret = GenericParser.GenericsDecode<syn_car_out>(buff);
        return ret;
    }
    /// <summary>
    /// decoder_updatetask decodes a different class whose element type is also s2c_achievementdata.
    /// </summary>
    public static object decoder_updateachievement(byte[] buff)
    {
        s2c_updateachievement ret = GenericParser.GenericsDecode<s2c_updateachievement>(buff);
        return ret;
    }
    public static object decoder_updatetask(byte[] buff)
    {
        s2c_updatetask ret = GenericParser.GenericsDecode<s2c_updatetask>(buff);
        return ret;
    }
    public static object decoder_die(byte[] buff)
    {
        s2c_player_die ret = GenericParser.GenericsDecode<s2c_player_die>(buff);
        return ret;
    }
    /// <summary>
    /// The only method without the decoder prefix, so a search for decoder_ will not find it.
    /// </summary>
    public static object battle_result(byte[] buff)
    {
        s2c_battleresult ret = GenericParser.GenericsDecode<s2c_battleresult>(buff);
        return ret;
        
    
    }
    /// <summary>
    /// Result carries float x, y and z with an int angle for the player given by userid.
    /// </summary>
    public static object decoder_realive(byte[] buff)
    {
        syn_realive ret = GenericParser.GenericsDecode<syn_realive>(buff);
        return ret;
    }
    public static object decoder_reddot(byte[] buff)
    {
        s2c_reddot ret = GenericParser.GenericsDecode<s2c_reddot>(buff);
        return ret;
    }
    /// <summary>
    /// The method name says golddiamond; the class is s2c_player_token, with gold and diamond as
    /// int.
    /// </summary>
    public static object decoder_golddiamond(byte[] buff)
    {
        s2c_player_token ret = GenericParser.GenericsDecode<s2c_player_token>(buff);
        return ret;
    }
    public static object decoder_ranklistdata(byte[] buff)
    {
        s2c_ranklistdata ret = GenericParser.GenericsDecode<s2c_ranklistdata>(buff);
        return ret;
    }
    /// <summary>
    /// Decodes s2c_rank_last_receiveaward: diamond, gold and a carId.
    /// </summary>
    public static object decoder_rankreceiveaward(byte[] buff)
    {
        s2c_rank_last_receiveaward ret = GenericParser.GenericsDecode<s2c_rank_last_receiveaward>(buff);
        return ret;
    }
    /// <summary>
    /// s2c_showplayerinfo holds the full profile with the name length before the name, while
    /// decoder_showminplayerinfo returns a wrapper around a single stMiniPlayerInfo.
    /// </summary>
    public static object decoder_showplayerinfo(byte[] buff)
    {
        s2c_showplayerinfo ret = GenericParser.GenericsDecode<s2c_showplayerinfo>(buff);
        return ret;
    }
    public static object decoder_showminplayerinfo(byte[] buff)
    {
        s2c_minPlayerInfo ret = GenericParser.GenericsDecode<s2c_minPlayerInfo>(buff);
        return ret;
    }
    public static object decoder_rename(byte[] buff)
    {
        s2c_rename ret = GenericParser.GenericsDecode<s2c_rename>(buff);
        return ret;
    }
    public static object decoder_changehead(byte[] buff)
    {
        s2c_changehead ret = GenericParser.GenericsDecode<s2c_changehead>(buff);
        return ret;
    }
    /// <summary>
    /// Decodes s2c_delcollisiondestruction, a byte type plus a length-preceded int array of ids.
    /// </summary>
    public static object decoder_collisiondestruction(byte[] buff)
    {
        s2c_delcollisiondestruction ret = GenericParser.GenericsDecode<s2c_delcollisiondestruction>(buff);
        return ret;
    }

    public static object decoder_syn_ping(byte[] buff)
    {
        s2c_syn_ping ret = GenericParser.GenericsDecode<s2c_syn_ping>(buff);
        return ret;
    }
    /// <summary>
    /// The result wraps one stMyCar, the same element type used by the car, fitting and levelup
    /// messages further down.
    /// </summary>
    public static object decoder_syn_choose_car(byte[] buff)
    {
        s2c_choose_car ret = GenericParser.GenericsDecode<s2c_choose_car>(buff);
        return ret;
    }
    /// <summary>
    /// The list decoded here is followed by per-box changes from decoder_syn_dealtreasureboxvalue,
    /// which carries userid, id and value.
    /// </summary>
    public static object decoder_syn_updatetreasureboxlst(byte[] buff)
    {
        s2c_updatetreasureboxlst ret = GenericParser.GenericsDecode<s2c_updatetreasureboxlst>(buff);
        return ret;
    }

    public static object decoder_syn_dealtreasureboxvalue(byte[] buff)
    {
        s2c_dealtreasureboxvalue ret = GenericParser.GenericsDecode<s2c_dealtreasureboxvalue>(buff);
        return ret;
    }
    public static object decoder_syn_match_players(byte[] buff)
    {
        s2c_match_players ret = GenericParser.GenericsDecode<s2c_match_players>(buff);
        return ret;
    }

    /// <summary>
    /// Decodes syn_teampk, which holds exactly two stTeamPKData, one for redteam and one for
    /// blueteam.
    /// </summary>
    public static object decoder_syn_teampk(byte[] buff)
    {
        syn_teampk ret = GenericParser.GenericsDecode<syn_teampk>(buff);
        return ret;
    }


    public static object decoder_syn_playtreasureboxeffect(byte[] buff)
    {
        s2c_playtreasurebox_effect ret = GenericParser.GenericsDecode<s2c_playtreasurebox_effect>(buff);
        return ret;
    }
    public static object decoder_syn_deltreasureboxeffect(byte[] buff)
    {
        s2c_deltreasurebox_effect ret = GenericParser.GenericsDecode<s2c_deltreasurebox_effect>(buff);
        return ret;
    }
    /// <summary>
    /// The method name and the class both spell enity; keep that spelling when searching.
    /// </summary>
    public static object decoder_syn_deltreasureboxenity(byte[] buff)
    {
        s2c_deltreasurebox_enity ret = GenericParser.GenericsDecode<s2c_deltreasurebox_enity>(buff);
        return ret;
    }
    public static object decoder_syn_scene_effect_meteorite(byte[] buff)
    {
        s2c_syn_sceneeffect_meteorite ret = GenericParser.GenericsDecode<s2c_syn_sceneeffect_meteorite>(buff);
        return ret;
    }
    /// <summary>
    /// s2c_syn_release_skill and s2c_syn_beattack both carry only userid and skillid.
    /// </summary>
    public static object decoder_s2c_syn_release_skill(byte[] buff)
    {
        s2c_syn_release_skill ret = GenericParser.GenericsDecode<s2c_syn_release_skill>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_beattack(byte[] buff)
    {
        s2c_syn_beattack ret = GenericParser.GenericsDecode<s2c_syn_beattack>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_guide_tips(byte[] buff)
    {
        s2c_syn_guide_tips ret = GenericParser.GenericsDecode<s2c_syn_guide_tips>(buff);
        return ret;
    }
    /// <summary>
    /// Decodes s2c_syn_battletips: a type and three generic int params.
    /// </summary>
    public static object decoder_s2c_syn_battle_tips(byte[] buff)
    {
        s2c_syn_battletips ret = GenericParser.GenericsDecode<s2c_syn_battletips>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_duan(byte[] buff)
    {
        s2c_syn_duan ret = GenericParser.GenericsDecode<s2c_syn_duan>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_friends(byte[] buff)
    {
        s2c_syn_friends ret = GenericParser.GenericsDecode<s2c_syn_friends>(buff);
        return ret;
    }

    /// <summary>
    /// The four room decoders starting here return the only classes in protocol.cs that implement
    /// IMessage.
    /// </summary>
    public static object decoder_s2c_roominfo(byte[] buff)
    {
        s2c_roominfo ret = GenericParser.GenericsDecode<s2c_roominfo>(buff);
        return ret;
    }

    public static object decoder_s2c_beinvited(byte[] buff)
    {
        s2c_beinvited ret = GenericParser.GenericsDecode<s2c_beinvited>(buff);
        return ret;
    }
    public static object decoder_inviteresponse(byte[] buff)
    {
        s2c_inviteresponse ret = GenericParser.GenericsDecode<s2c_inviteresponse>(buff);
        return ret;
    }
    public static object decoder_s2c_exitroom(byte[] buff)
    {
        s2c_exitroom ret = GenericParser.GenericsDecode<s2c_exitroom>(buff);
        return ret;
    }
    /// <summary>
    /// The method name says exp; the class is s2c_updateexp with userid, level and exp.
    /// </summary>
    public static object decoder_s2c_exp(byte[] buff)
    {
        s2c_updateexp ret = GenericParser.GenericsDecode<s2c_updateexp>(buff);
        return ret;
    }

    /// <summary>
    /// s2c_updateskill carries a single skill, while s2c_selectskill from the next decoder offers
    /// skill1 to skill3 with a grade.
    /// </summary>
    public static object decoder_s2c_skills(byte[] buff)
    {
        s2c_updateskill ret = GenericParser.GenericsDecode<s2c_updateskill>(buff);
        return ret;
    }
    public static object decoder_s2c_selectskil(byte[] buff)
    {
        s2c_selectskill ret = GenericParser.GenericsDecode<s2c_selectskill>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_attrs(byte[] buff)
    {
        s2c_syn_attrs ret = GenericParser.GenericsDecode<s2c_syn_attrs>(buff);
        return ret;
    }

    /// <summary>
    /// The full mail list comes from this method; single mails are added, removed or changed
    /// through the three decoders after it.
    /// </summary>
    public static object decoder_s2c_syn_mails(byte[] buff)
    {
        s2c_syn_mails ret = GenericParser.GenericsDecode<s2c_syn_mails>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_new_mail(byte[] buff)
    {
        s2c_syn_new_mail ret = GenericParser.GenericsDecode<s2c_syn_new_mail>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_del_mail(byte[] buff)
    {
        s2c_syn_del_mail ret = GenericParser.GenericsDecode<s2c_syn_del_mail>(buff);
        return ret;
    }
    public static object decoder_s2c_mail_state(byte[] buff)
    {
        s2c_syn_mail_state ret = GenericParser.GenericsDecode<s2c_syn_mail_state>(buff);
        return ret;
    }
    /// <summary>
    /// Result carries only x and z floats for the ball, not a y coordinate.
    /// </summary>
    public static object decoder_s2c_syn_boom_ball_pos(byte[] buff)
    {
        s2c_syn_boom_ball_pos ret = GenericParser.GenericsDecode<s2c_syn_boom_ball_pos>(buff);
        return ret;
    }
    /// <summary>
    /// s2c_syn_roll_ball holds a single meteoritedata, not an array.
    /// </summary>
    public static object decoder_s2c_syn_roll_ball(byte[] buff)
    {
        s2c_syn_roll_ball ret = GenericParser.GenericsDecode<s2c_syn_roll_ball>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_cane_ball(byte[] buff)
    {
        s2c_syn_cane_ball ret = GenericParser.GenericsDecode<s2c_syn_cane_ball>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_cyclone(byte[] buff)
    {
        s2c_syn_cyclone ret = GenericParser.GenericsDecode<s2c_syn_cyclone>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_time_bomb(byte[] buff)
    {
        s2c_syn_time_bomb ret = GenericParser.GenericsDecode<s2c_syn_time_bomb>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_ice_melt(byte[] buff)
    {
        s2c_syn_ice_melt ret = GenericParser.GenericsDecode<s2c_syn_ice_melt>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_timebomb_explode(byte[] buff)
    {
        s2c_syn_timebomb_explode ret = GenericParser.GenericsDecode<s2c_syn_timebomb_explode>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_enable_trip(byte[] buff)
    {
        s2c_syn_enable_trip ret = GenericParser.GenericsDecode<s2c_syn_enable_trip>(buff);
        return ret;
    }
    /// <summary>
    /// Decodes syn_delete_caneball even though the method name has the s2c_ prefix; the same is
    /// true of the two bubble decoders below.
    /// </summary>
    public static object decoder_s2c_syn_delete_caneball(byte[] buff)
    {
        syn_delete_caneball ret = GenericParser.GenericsDecode<syn_delete_caneball>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_bubble(byte[] buff)
    {
        syn_bubble ret = GenericParser.GenericsDecode<syn_bubble>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_enter_bubble(byte[] buff)
    {
        syn_enter_bubble ret = GenericParser.GenericsDecode<syn_enter_bubble>(buff);
        return ret;
    }
    /// <summary>
    /// The method name is plural (my_cars); the class is s2c_syn_my_car with a cnt and a stMyCar
    /// array.
    /// </summary>
    public static object decoder_s2c_syn_my_cars(byte[] buff)
    {
        s2c_syn_my_car ret = GenericParser.GenericsDecode<s2c_syn_my_car>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_my_material(byte[] buff)
    {
        s2c_syn_my_material ret = GenericParser.GenericsDecode<s2c_syn_my_material>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_my_fitting(byte[] buff)
    {
        s2c_syn_my_fitting ret = GenericParser.GenericsDecode<s2c_syn_my_fitting>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_buy_fitting(byte[] buff)
    {
        s2c_syn_buy_fitting ret = GenericParser.GenericsDecode<s2c_syn_buy_fitting>(buff);
        return ret;
    }
    /// <summary>
    /// Load and unload decode different classes with identical fields, a stMyCar and a stMyFitting.
    /// </summary>
    public static object decoder_s2c_syn_load_fitting(byte[] buff)
    {
        s2c_syn_load_fit ret = GenericParser.GenericsDecode<s2c_syn_load_fit>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_unload_fitting(byte[] buff)
    {
        s2c_syn_unload_fit ret = GenericParser.GenericsDecode<s2c_syn_unload_fit>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_car_levelup(byte[] buff)
    {
        s2c_syn_car_levelup ret = GenericParser.GenericsDecode<s2c_syn_car_levelup>(buff);
        return ret;
    }
    /// <summary>
    /// Decodes s2c_syn_car_skill_up, which carries only a skillid.
    /// </summary>
    public static object decoder_s2c_syn_car_skill_levelup(byte[] buff)
    {
        s2c_syn_car_skill_up ret = GenericParser.GenericsDecode<s2c_syn_car_skill_up>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_convert_car(byte[] buff)
    {
        s2c_syn_convert_car ret = GenericParser.GenericsDecode<s2c_syn_convert_car>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_material_shop(byte[] buff)
    {
        s2c_syn_material_shop ret = GenericParser.GenericsDecode<s2c_syn_material_shop>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_user_levelup(byte[] buff)
    {
        s2c_syn_user_levelup ret = GenericParser.GenericsDecode<s2c_syn_user_levelup>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_roulette_item(byte[] buff)
    {
        s2c_syn_roulette_item ret = GenericParser.GenericsDecode<s2c_syn_roulette_item>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_roulette_info(byte[] buff)
    {
        s2c_syn_roulette_info ret = GenericParser.GenericsDecode<s2c_syn_roulette_info>(buff);
        return ret;
    }
    public static object decoder_s2c_syn_battlereward(byte[] buff)
    {
        s2c_battlereward ret = GenericParser.GenericsDecode<s2c_battlereward>(buff);
        return ret;
    }

    /// <summary>
    /// The method name says 7days; the class is s2c_activity_info with validAct, signinDays and
    /// signinToday.
    /// </summary>
    public static object decoder_s2c_syn_7days(byte[] buff)
    {
        s2c_activity_info ret = GenericParser.GenericsDecode<s2c_activity_info>(buff);
        return ret;
    }
    public static object decoder_exitbattle_special(byte[] buff)
    {
        s2c_exitbattle_special ret = GenericParser.GenericsDecode<s2c_exitbattle_special>(buff);
        return ret;
    }

    /// <summary>
    /// Result pairs an id with its new ownerID.
    /// </summary>
    public static object decoder_AI_ChangeOwner(byte[] buff)
    {
        s2c_AI_ChangeOwner ret = GenericParser.GenericsDecode<s2c_AI_ChangeOwner>(buff);
        return ret;
    }

    /// <summary>
    /// Decodes the countdown step class s2c_go.
    /// </summary>
    public static object decoder_s2c_go(byte[] buff)
    {
        s2c_go ret = GenericParser.GenericsDecode<s2c_go>(buff);
        return ret;
    }

    public static object decoder_s2c_announce(byte[] buff)
    {
        s2c_announce ret = GenericParser.GenericsDecode<s2c_announce>(buff);
        return ret;
    }
    public static object decoder_s2c_chapter_info(byte[] buff)
    {
        s2c_chapter_info ret = GenericParser.GenericsDecode<s2c_chapter_info>(buff);
        return ret;
    }

    public static object decoder_s2c_copylevel_cars(byte[] buff)
    {
        s2c_copylevel_cars ret = GenericParser.GenericsDecode<s2c_copylevel_cars>(buff);
        return ret;
    }
    public static object decoder_s2c_add_car(byte[] buff)
    {
        s2c_add_car ret = GenericParser.GenericsDecode<s2c_add_car>(buff);
        return ret;
    }
    /// <summary>
    /// The method name says task_state; the class is s2c_cpy_task with three fixed state and value
    /// pairs.
    /// </summary>
    public static object decoder_s2c_cpy_task_state(byte[] buff)
    {
        s2c_cpy_task ret = GenericParser.GenericsDecode<s2c_cpy_task>(buff);
        return ret;
    }
    public static object decoder_s2c_cpy_using_car(byte[] buff)
    {
        s2c_cpy_using_car ret = GenericParser.GenericsDecode<s2c_cpy_using_car>(buff);
        return ret;
    }
    public static object decoder_s2c_exchangereward(byte[] buff)
    {
        s2c_exchangereward ret = GenericParser.GenericsDecode<s2c_exchangereward>(buff);
        return ret;
    }

    /// <summary>
    /// Decodes s2c_cpylevel_evaluate: a levelid and its star count.
    /// </summary>
    public static object decoder_s2c_cpy_evaluate(byte[] buff)
    {
        s2c_cpylevel_evaluate ret = GenericParser.GenericsDecode<s2c_cpylevel_evaluate>(buff);
        return ret;
    }

    /// <summary>
    /// The last decoder; the class wraps one stShopDiscount rather than a list.
    /// </summary>
    public static object decoder_s2c_shop_discount(byte[] buff)
    {
        s2c_shop_discount ret = GenericParser.GenericsDecode<s2c_shop_discount>(buff);
        return ret;
    }
}
}
