/*
 * Holds fixed string keys for UI buttons and controls, grouped by view under Chinese section
 * remarks, with no methods or state. Each value is a public const, so the compiler copies the
 * string into every place that uses it, and a changed value only reaches code rebuilt against this
 * class. Most values repeat their field name, but several differ. Ordinary string comparison is
 * case-sensitive, so code that matches keys at runtime sees only the exact value, never the field
 * name.
 */
using UnityEngine;

/// <summary>
/// Only constants are declared, and C# treats them as static, so they are reached as
/// UIConstDefine.FieldName without an instance.
/// </summary>
public class UIConstDefine
{
    //登陆界面
    public const string UILogOnView_btnLogOn = "UILogOnView_btnLogOn";//登录按钮
    /// <summary>
    /// The login keys keep value and name identical, so renaming a field without touching its
    /// string leaves runtime matching as it was, while editing the string changes what it matches.
    /// </summary>
    public const string UILogOnView_registerBtn = "UILogOnView_registerBtn";//账号切换按钮
    public const string UILogOnView_IPBtn = "UILogOnView_IPBtn";//IP编辑按钮
    public const string UILogOnView_btnToBack = "UILogOnView_btnToBack"; //返回登陆按钮
    public const string UILogOnView_Btn_Loginnoacc = "UILogOnView_Btn_Loginnoacc"; //无实名登录
    //主菜单界面
    public const string UIMainMenuView_cmdokbtn = "UIMainMenuView_cmd_ok";//进入战局
    /// <summary>
    /// The entry just above is an exception: UIMainMenuView_cmdokbtn holds "UIMainMenuView_cmd_ok",
    /// so searching for the field name as text will not find the runtime key.
    /// </summary>
    public const string UIMainMenuView_setupbtn = "UIMainMenuView_setupbtn";//设置
    public const string UIMainMenuView_welfarebtn = "UIMainMenuView_welfarebtn";//福利
    public const string UIMainMenuView_achievementbtn = "UIMainMenuView_achievementbtn";//成就
    public const string UIMainMenuView_rankinglistbtn = "UIMainMenuView_rankinglistbtn";//排行榜
    public const string UIMainMenuView_entertainmentbtn = "UIMainMenuView_entertainmentbtn";//娱乐
    public const string UIMainMenuView_copybtn = "UIMainMenuView_copybtn";//战局
    public const string UIMainMenuView_carparkbton = "UIMainMenuView_carparkbton";//车库
    public const string UIMainMenuView_endlessmodebtn = "UIMainMenuView_endlessmodebtn";//无尽模式
    public const string UIMainMenuView_timedmodebtn = "UIMainMenuView_timedmodebtn";//计时模式
    public const string UIMainMenuView_headportrait = "UIMainMenuView_headportrait";//玩家头像
    public const string UIMainMenuView_friendbtn = "UIMainMenuView_friendbtn";//好友
    public const string UIMainMenuView_mailbtn = "UIMainMenuView_mailbtn";//邮件
    /// <summary>
    /// Though its name is not a button name, it follows the same view-prefix pattern as the button
    /// keys around it.
    /// </summary>
    public const string UIMainMenuView_DragCarModel = "UIMainMenuView_DragCarModel";//拖动模型
    public const string UIMainMenuView_carexchangebtn = "UIMainMenuView_carexchangebtn";//换车
    public const string UIMainMenuView_partsshopbtn = "UIMainMenuView_partsshopbtn";   //配件商店
    public const string UIMainMenuView_luckybtn = "UIMainMenuView_luckybtn";    //幸运转盘
    public const string UIMainMenuView_myCarbtn = "UIMainMenuView_myCarbtn";      //我的爱车
    public const string UIMainMenuView_exptipbtn = "UIMainMenuView_exptipbtn";    //等级提示
    public const string UIMainMenuView_timedmodetipbtn = "UIMainMenuView_timedmodetipbtn";    //奖励预览
    public const string UIMainMenuView_endlessmodetipbtn = "UIMainMenuView_endlessmodetipbtn";    //段位提示
    public const string UIMainMenuView_badgetipbtn = "UIMainMenuView_badgetipbtn";  //奖牌数量
    public const string UIMainMenuView_shouchongbtn = "UIMainMenuView_shouchongbtn";//首充
    public const string UIMainMenuView_daysigninbtn = "UIMainMenuView_daysigninbtn";//每日签到活动
    public const string UIMainMenuView_MaterialsMallbtn = "UIMainMenuView_MaterialsMallbtn";  //材料商城

    //用户信息
    public const string UIPlayerInfoView_renamebtn = "UIPlayerInfoView_changename";//改名
    /// <summary>
    /// Player info names and values cross over: renamebtn holds "UIPlayerInfoView_changename", this
    /// field holds "UIPlayerInfoView_changehead", and renameokbtn below holds
    /// "UIPlayerInfoView_renamebtn", so the string that equals renamebtn's name belongs to a
    /// different field.
    /// </summary>
    public const string UIPlayerInfoView_changeportraitbtn = "UIPlayerInfoView_changehead";//修改头像
    public const string UIPlayerInfoView_renameokbtn = "UIPlayerInfoView_renamebtn";//改名确认
    /// <summary>
    /// Likewise randomnamebtn maps to "UIPlayerInfoView_reheadbtn"; look these keys up by value,
    /// not by name.
    /// </summary>
    public const string UIPlayerInfoView_randomnamebtn = "UIPlayerInfoView_reheadbtn";//随机改名
    public const string UIPlayerInfoView_btn_left = "UIPlayerInfoView_btn_left"; //修改头像-向左一个
    public const string UIPlayerInfoView_btn_right = "UIPlayerInfoView_btn_right";   //修改头像-向右一个

    //排行榜界面
    public const string UIRanklistView_currseasonbtn = "UIRanklistView_currseasonbtn";//本赛季排行榜
    /// <summary>
    /// The ranking keys repeat their field names exactly, including the btnbtn ending of the award
    /// key.
    /// </summary>
    public const string UIRanklistView_lastseasonbtn = "UIRanklistView_lastseasonbtn";//上个赛季奖励
    public const string UIRanklistView_endlesshistorybtn = "UIRanklistView_endlesshistorybtn";//无尽模式历史记录
    public const string UIRanklistView_receiveawardbtnbtn = "UIRanklistView_receiveawardbtnbtn";//领取奖励
    public const string UIRanklistView_ranktipbtn = "UIRanklistView_ranktipbtn";//段位提示

    //设置界面
    public const string UISetupView_soundoffbtn = "UISetupView_soundoffbtn";//开音效按钮
    /// <summary>
    /// Sound, music and shock each have a plain key and a gray key, so the two visual states of a
    /// setting are separate strings rather than one key with a flag.
    /// </summary>
    public const string UISetupView_soundoffgraybtn = "UISetupView_soundoffgraybtn";//关音效按钮
    public const string UISetupView_musicoffbtn = "UISetupView_musicoffbtn";//开音乐按钮
    public const string UISetupView_musicoffgraybtn = "UISetupView_musicoffgraybtn";//关音乐按钮
    public const string UISetupView_shockOffBtn = "UISetupView_shockOffBtn";//开关震动
    public const string UISetupView_shockOffgrayBtn = "UISetupView_shockOffgrayBtn";//开关震动变灰按钮
    public const string UISetupView_BackBtnAbout = "UISetupView_BackBtnAbout";//关于游戏返回按钮
    public const string UISetupView_AboutBtn = "UISetupView_AboutBtn";//关于游戏按钮
    public const string UISetupView_ExitGameBtn = "UISetupView_ExitGameBtn";//退出游戏按钮
    public const string UISetupView_ExitCouncilBtn = "UISetupView_ExitCouncilBtn";//退出当局游戏按钮
    public const string UISetupView_TouchBtn = "UISetupView_TouchBtn"; //触控按钮
    /// <summary>
    /// Control mode has its own switch key plus separate touch and joystick keys, and each of the
    /// two camera angles gets its own key.
    /// </summary>
    public const string UISetupView_PatternSwitchoverBtn = "UISetupView_PatternSwitchoverBtn";//模式切换按钮
    public const string UISetupView_JoystickBtn = "UISetupView_JoystickBtn"; //摇杆按钮
    public const string UISetupView_LowAngleBtn = "UISetupView_LowAngleBtn";//低角度视角
    public const string UISetupView_HighAngleBtn = "UISetupView_HighAngleBtn"; //高角度视角
    public const string UISetupView_exchangeBtn = "UISetupView_exchangeBtn";//更换头像
    public const string UISetupView_SubmitBtn = "UISetupView_SubmitBtn";//确定更换按钮
    //角色选择
    public const string UIRoleCarSelectView_leftbtn = "UIRoleCarSelectView_leftbtn";
    /// <summary>
    /// The role selection keys carry no remarks; their values equal their names.
    /// </summary>
    public const string UIRoleCarSelectView_rightbtn = "UIRoleCarSelectView_rightbtn";
    public const string UIRoleCarSelectView_randombtn = "UIRoleCarSelectView_randombtn";
    public const string UIRoleCarSelectView_confirmbtn = "UIRoleCarSelectView_confirmbtn";

    //成就
    public const string UIAchievementView_dailytaskbtn = "UIAchievementView_dailytaskbtn";//每日任务按钮
    public const string UIAchievementView_acquisitionbtn = "UIAchievementView_acquisitionbtn";//成就获得按钮
    //消息界面
    public const string UIMessageView_OKbtn = "UIMessageView_OKbtn";//确认按钮
    public const string UIMessageView_Cancelbtn = "UIMessageView_Cancelbtn";//取消按钮
    //商店界面
    public const string UIShopView_btnToGold = "UIShopView_btnToGold";
    /// <summary>
    /// These two shop keys use different view prefixes, UIShopView and UIGoldShopView, although
    /// they sit under one section; the prefix in the value is what tells them apart.
    /// </summary>
    public const string UIGoldShopView_btnToShop = "UIGoldShopView_btnToShop";
    //战斗界面
    public const string UIBattleView_btnAccSpeed = "UIBattleView_btnAccSpeed";
    /// <summary>
    /// The battle section also holds keys whose values start with other view names, such as the
    /// game over, evaluation, reward and resurgence views, so the section heading does not name the
    /// view of every key.
    /// </summary>
    public const string UIBattleView_quitbureaubtn = "UIBattleView_quitbureaubtn";//退出对局，
    public const string UIGameOverpanel_Btn_exit = "UIGameOverpanel_Btn_exit";//退出战斗界面，
    public const string UIGameoverEvaluateView_Btn_exit = "UIGameoverEvaluateView_Btn_exit";//退出结算界面，
    public const string UIGameoverEvaluateView_Btn_Return = "UIGameoverEvaluateView_Btn_Return";///返回结算界面，
    public const string UIBattleRewardView_Btn_exit = "UIBattleRewardView_Btn_exit";  //退出战斗奖励界面
    public const string UIBattleRewardView_Btn_confirm = "UIBattleRewardView_Btn_confirm";  //用于战斗奖励界面中乐透模式奖励转换按钮
    public const string UIBattleRewardView_Btn_luckexit = "UIBattleRewardView_Btn_luckexit";   //用于战斗奖励界面中乐透模式奖励显示退出按钮
    public const string UIResurgenceView_Btn_resurgence = "UIResurgenceView_Btn_resurgence";   //复活按钮
    public const string UIResurgenceView_Btn_exit = "UIResurgenceView_Btn_exit";    //退出复活界面
    //车库界面
    public const string UICarparkpanel_Btn_Carpark = "UICarparkpanel_Btn_Carpark";//退出车库面板，
    public const string UICarparkpanel_Btn_aureole = "UICarparkpanel_Btn_aureole";//祭光环按钮的关闭，
    public const string UICarparkpanel_Btn_shop = "UICarparkpanel_Btn_shop";//打开祭光环商店，
    /// <summary>
    /// The text meCatpark appears here and again in the parts shop section, but the view prefixes
    /// differ, so the two strings are distinct.
    /// </summary>
    public const string UICarparkpanel_Btn_meCatpark = "UICarparkpanel_Btn_meCatpark";//我的车库
    public const string UICarparkpanel_Btn_exit = "UICarparkpanel_Btn_exit";//退出，
    //提示框
    public const string UIPromptboxView_Btn_goldadvertisement = "UIPromptboxpanel_Btn_goldadvertisement";//钻石提示框点击领取看广告获取钻石，
    /// <summary>
    /// Several prompt box keys use the prefix UIPromptboxpanel in their values while their names
    /// say View or view; the goldadvertisement entry above and this goldexchange entry are two
    /// examples.
    /// </summary>
    public const string UIPromptboxview_Btn_goldexchange = "UIPromptboxpanel_Btn_goldexchange";//钻石提示框点击领取兑换钻石，
    /// <summary>
    /// Surebuy uses "UIPromptboxView" while the diamond exchange key uses "UIPromptboxview"; under
    /// case-sensitive comparison these are different prefixes.
    /// </summary>
    public const string UIPromptboxView_Btn_Surebuy = "UIPromptboxView_Btn_Surebuy";//确定购买按钮
    /// <summary>
    /// Named undo, but its value ends in Btn_exit, which is the string to match.
    /// </summary>
    public const string UIPromptboxview_Btn_undo = "UIPromptboxview_Btn_exit";//点击钻石提示框取消，
    public const string UIPromptboxView_Btn_diamondadvertisement = "UIPromptboxView_Btn_diamondadvertisement";//钻石提示框点击领取看广告获取钻石，
    public const string UIPromptboxview_Btn_diamondexchange = "UIPromptboxview_Btn_diamondexchange";//钻石提示框点击领取兑换钻石，
    /// <summary>
    /// The background and top-right close keys also use the panel prefix in their values, like the
    /// gold keys.
    /// </summary>
    public const string UIPromptboxview_Btn_PromptboxBg = "UIPromptboxpanel_Btn_PromptboxBg";//钻石提示框点击背景退出，
    public const string UIPromptboxview_Btn_PromPtBoxExit = "UIPromptboxpanel_Btn_PromPtBoxExit";//钻石提示框点击右上角关闭，
    /// <summary>
    /// The room prompt box keys are four distinct strings even where two trailing remarks read
    /// alike, as with refuse and cancel.
    /// </summary>
    public const string UIRoomPromptboxView_Btn_refuse = "UIRoomPromptboxView_Btn_refuse"; //邀请对勾提示框中的拒绝按钮
    public const string UIRoomPromptboxView_Btn_accept = "UIRoomPromptboxView_Btn_accept";  //邀请对勾提示框中的接受按钮
    public const string UIRoomPromptboxView_Btn_Delete = "UIRoomPromptboxView_Btn_Delete";  //邀请打勾提示框中的删除按钮
    public const string UIRoomPromptboxView_Btn_cancel = "UIRoomPromptboxView_Btn_cancel"; //邀请对勾提示框中的拒绝按钮

    //游戏退出提示框
    public const string UIExitPromptboxView_Btn_ExitGame = "UIPromptboxView_Btn_ExitGame";  //确定退出游戏
    /// <summary>
    /// The fields are prefixed UIExitPromptboxView but their values use UIPromptboxView, so these
    /// exit keys share a value prefix with Surebuy above.
    /// </summary>
    public const string UIExitPromptboxView_Btn_NoExitGame = "UIPromptboxView_Btn_NoExitGame";  //取消退出游戏
    public const string UIExitPromptboxView_Btn_ExitBureau = "UIPromptboxView_Btn_ExitBureau";    //确定退出该对局的游戏
    public const string UIExitPromptboxView_Btn_NoExitBureau = "UIPromptboxView_Btn_NoExitBureau";  //取消退出该对局游戏
    //通用货币显示界面
    public const string UICurrencyResView_Btn_AddGem = "UICurrencyResView_Btn_AddGem";
    /// <summary>
    /// Gem and gold each get an add key and a tip key, four keys in all.
    /// </summary>
    public const string UICurrencyResView_Btn_AddGold = "UICurrencyResView_Btn_AddGold";
    public const string UICurrencyResView_Btn_tipGem = "UICurrencyResView_Btn_tipGem";
    public const string UICurrencyResView_Btn_tipGold = "UICurrencyResView_Btn_tipGold";
    //金币商城面板
    public const string UIGoldShopView_Btn_Exit = "UIGoldShopView_Btn_Exit";
    //好友界面
    public const string UIGoldShopView_Btn_left = "UIGoldShopView_Btn_left";
    /// <summary>
    /// The friends section opens with two UIGoldShopView arrow keys, left and right, whose values
    /// carry the gold shop prefix rather than a friends one.
    /// </summary>
    public const string UIGoldShopView_Btn_right = "UIGoldShopView_Btn_right";
    public const string UIFriendsView_Btn_friendbtn = "UIFriendsView_Btn_friendbtn";        //返回好友列表界面按钮
	public const string UIFriendsView_Btn_auditbtn = "UIFriendsView_Btn_auditbtn";          //申请入列界面
    public const string UIFriendsView_Btn_addFriendbtn = "UIFriendsView_Btn_addFriendbtn";  //加为好友按钮
    public const string UIFriendsView_Btn_searchbtn = "UIFriendsView_Btn_searchbtn";        //搜索按钮
    //房间匹配界面
    public const string UIRoomMatchingView_beganBtn = "UIRoomMatchingView_beganBtn";      //开始
	/// <summary>
	/// Room matching has only a start key and a close key.
	/// </summary>
	public const string UIRoomMatchingView_CloseBtn = "UIRoomMatchingView_CloseBtn";      //关闭
    //娱乐模式界面
    public const string UIEntertainmentModeView_mode1v1Btn = "UIEntertainmentModeView_mode1v1Btn";
    public const string UIEntertainmentModeView_mode2v2Btn = "UIEntertainmentModeView_mode2v2Btn";
    public const string UIEntertainmentModeView_mode3v3Btn = "UIEntertainmentModeView_mode3v3Btn";
    public const string UIEntertainmentModeView_switchoverBtn = "UIEntertainmentModeView_switchoverBtn";
    public const string UIEntertainmentModeView_beganBtn = "UIEntertainmentModeView_beganBtn";
    public const string UIEntertainmentModeView_refuseBtn = "UIEntertainmentModeView_refuseBtn";
    public const string UIEntertainmentModeView_acceptBtn = "UIEntertainmentModeView_acceptBtn"; 
    //邮件界面
    public const string UIMailPromptboxView_Btn_Receive = "UIMailPromptboxView_Btn_Receive";        //领取奖励按钮
    /// <summary>
    /// The mail keys are split between the mail prompt box and the mail view, as their two value
    /// prefixes show.
    /// </summary>
    public const string UIMailPromptboxView_Btn_confirm = "UIMailPromptboxView_Btn_confirm";        //确定按钮
    public const string UIMailPromptboxView_Btn_Back = "UIMailPromptboxView_Btn_Back";              //返回按钮
    public const string UIMailView_Btn_Quickcollection = "UIMailView_Btn_Quickcollection";          //一键领取
    public const string UIMailView_Btn_delete = "UIMailView_Btn_delete";                            //删除按钮

    //我的爱车界面  该面板包含升级,强化,超级强化
    public const string UIMyPersonalCar_Carupgradebtn = "UIMyPersonalCar_Carupgradebtn";       //爱车升级按钮
    /// <summary>
    /// Only upgrade and skill strengthening have keys here, though the section remark lists three
    /// functions.
    /// </summary>
    public const string UIMyPersonalCar_Skillstrengthenbtn = "UIMyPersonalCar_Skillstrengthenbtn"; //技能强化按钮

    //车行界面
    public const string UICarsShopView_purchasebtn = "UICarsShopView_purchasebtn";    //购买
    /// <summary>
    /// Power, blood and balance keys exist for both the car shop and the car exchange view; the
    /// prefixes keep each pair distinct.
    /// </summary>
    public const string UICarsShopView_powerbtn = "UICarsShopView_powerbtn";      //动力
    public const string UICarsShopView_bloodbtn = "UICarsShopView_bloodbtn";      //血量
    public const string UICarsShopView_balancebtn = "UICarsShopView_balancebtn";     //平衡
    public const string UICarsShopView_carmanagebtn = "UICarsShopView_carmanagebtn";   //管理
    /// <summary>
    /// The assemble and arrow keys of the car shop have no remark; their values equal their names.
    /// </summary>
    public const string UICarsShopView_assemblebtn = "UICarsShopView_assemblebtn";
    public const string UICarsShopView_leftArrowbtn = "UICarsShopView_leftArrowbtn"; 
    public const string UICarsShopView_rightArrowbtn = "UICarsShopView_rightArrowbtn"; 

    //配件商店
    public const string UIPartsShopView_Btn_meCatpark = "UIPartsShopView_Btn_meCatpark";       //关闭零件商城
    public const string UIPartsShopView_Btn_PartsShop = "UIPartsShopView_Btn_PartsShop";        //零件店按钮
    public const string UIPartsShopView_Btn_new = "UIPartsShopView_Btn_new";                    //最新按钮
        //零件种类
    public const string UIPartsShopView_Btn_Engine = "UIPartsShopView_Btn_Engine";             //发动机的种类按钮
    /// <summary>
    /// The category keys follow the shop-level keys; Headdress comes last, after refresh and the
    /// arrows, though it is also a category.
    /// </summary>
    public const string UIPartsShopView_Btn_Character = "UIPartsShopView_Btn_Character";       //人物
    public const string UIPartsShopView_Btn_Balloon = "UIPartsShopView_Btn_Balloon";           //气球
    public const string UIPartsShopView_Btn_Accelerate = "UIPartsShopView_Btn_Accelerate";     //换轮胎
    public const string UIPartsShopView_Btn_Decorate = "UIPartsShopView_Btn_Decorate";         //换尾焰
    public const string UIPartsShopView_Btn_Refresh = "UIPartsShopView_Btn_Refresh";           //立即刷新
    public const string UIPartsShopView_Btn_Left = "UIPartsShopView_Btn_Left";                 //左箭头
    public const string UIPartsShopView_Btn_Right = "UIPartsShopView_Btn_Right";               //右箭头
    public const string UIPartsShopView_Btn_Headdress = "UIPartsShopView_Btn_Headdress";       //头饰


    //材料商城界面
    public const string UIMaterialShopView_Btn_Material = "UIMaterialShopView_Btn_Material"; //合成材料
    /// <summary>
    /// Lucky here belongs to the material shop and is a separate string from the UILuckyView keys
    /// below.
    /// </summary>
    public const string UIMaterialShopView_Btn_Component = "UIMaterialShopView_Btn_Component"; //配件
    public const string UIMaterialShopView_Btn_Lucky = "UIMaterialShopView_Btn_Lucky";         //幸运转盘
    public const string UIMaterialShopView_Btn_Refresh = "UIMaterialShopView_Btn_Refresh";      //合成材料刷新按钮
    public const string UIMaterialShopView_Btn_startluck = "UIMaterialShopView_Btn_startluck";  //幸运转盘开始按钮
    public const string UIMaterialShopView_Btn_Exit = "UIMaterialShopView_Btn_Exit";            //退出按钮

    //幸运转盘界面
    public const string UILuckyView_Btn_Start = "UILuckyView_Btn_Start";           //开始转盘按钮
    public const string UILuckyView_Btn_Sure = "UILuckyView_Btn_Sure";             //确定关闭转盘公告按钮
    public const string UILuckyView_Btn_Exit = "UILuckyView_Btn_Exit";             //退出转盘按钮

    //提示界面
    public const string UITipsView_Btn_exit = "UITipsView_Btn_exit";//退出提示界面

    //换车界面
    public const string UICarExchangeView_exchangebtn = "UICarExchangeView_exchangebtn";  //更换座驾
    /// <summary>
    /// The car exchange keys cover actions, stat tabs, a tip and two arrows, all prefixed
    /// UICarExchangeView in their values.
    /// </summary>
    public const string UICarExchangeView_replenishbtn = "UICarExchangeView_replenishbtn";//补充子弹
    public const string UICarExchangeView_selloutbtn = "UICarExchangeView_selloutbtn";//出售按钮
    public const string UICarExchangeView_powerbtn = "UICarExchangeView_powerbtn";  //动力
    public const string UICarExchangeView_bloodbtn = "UICarExchangeView_bloodbtn";//血量
    public const string UICarExchangeView_balancebtn = "UICarExchangeView_balancebtn";//平衡
    public const string UICarExchangeView_carexchangetipbtn = "UICarExchangeView_carexchangetipbtn";//换车提示按钮
    public const string UICarExchangeView_leftArrowbtn = "UICarExchangeView_leftArrowbtn"; //左箭头按钮
    public const string UICarExchangeView_rightArrowbtn = "UICarExchangeView_rightArrowbtn"; //右箭头按钮

    //首充界面
    public const string UIFirstChargeView_promptlygobtn = "UIFirstChargeView_promptlygobtn"; //立即前往
    /// <summary>
    /// Values equal names for the first charge keys and for the level guide keys that follow.
    /// </summary>
    public const string UIFirstChargeView_receiveawardbtn = "UIFirstChargeView_receiveawardbtn"; //领取奖励

    //等级指引界面
    public const string UILevelGuideView_turningLeftbtn = "UILevelGuideView_turningLeftbtn"; //左旋转按钮
    public const string UILevelGuideView_turningRightbtn = "UILevelGuideView_turningRightbtn"; //右旋转按钮
    public const string UILevelGuideView_confirmbtn = "UILevelGuideView_confirmbtn"; //确认按钮
    public const string UILevelGuideView_checkbtn = "UILevelGuideView_checkbtn"; //详情按钮
    public const string UILevelGuideView_closebtn = "UILevelGuideView_closebtn"; //关闭按钮

    //公告界面
    public const string UINoticeView_Btn_Close = "UINoticeView_Btn_Close"; //关闭界面

    //关卡信息界面
    public const string UICheckpointInfoView_Btn_Changelineup = "UICheckpointInfoView_Btn_Changelineup"; //去选择队伍
    /// <summary>
    /// Change lineup and start are the only keys for the checkpoint info view.
    /// </summary>
    public const string UICheckpointInfoView_Btn_StartCheckpoint = "UICheckpointInfoView_Btn_StartCheckpoint"; //开始副本
}
