/*
 * Sends gameplay analytics through the Umeng SDK. Start hands the app key and channel to the SDK;
 * GA and Analytics calls then report levels, sign-in and purchases, and a set of builders send
 * named events. Each builder reuses its own static dictionary, clears it, fills fields shared by
 * most events (device id, channel, user id, timestamp, IP) plus its own arguments as text, and
 * sends it under an id from UmengeventId. One piece of state links two calls: SetLoginEvent stores
 * Time.time, and SetGameDuration later turns the time elapsed since then into text with
 * GetTimeFormat. Everything is static, so all callers share the same dictionaries and login
 * baseline.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Umeng;

/// <summary>
/// Holds the event ids that UmengAnalytics passes as the first argument to Analytics.Event. The
/// fields are static and writable, so assigning one at runtime changes the id that every later
/// event of that kind is sent under. guideEvent is a prefix rather than a full id, because
/// GuideEvent appends the step number to it.
/// </summary>
public class UmengeventId
{
	public static string guideEvent = "battleguide_";
	public static string startguide = "startguide";
	public static string finishguide = "finishguide";
	public static string systemstep;
	public static string login = "login";
	public static string logout = "logout";
	public static string gameduration = "gameduration";
	public static string recharge = "recharge";
	public static string consumegem = "consumegem";
	public static string consumegold = "consumegold";
	public static string activitygemoutput = "activitygemoutput";
	public static string taskgemoutput = "taskgemoutput";
	public static string mailgemoutput = "mailgemoutput";
	public static string luckydrawgemoutput = "luckydrawgemoutput";
	public static string gembuygoldoutput = "gembuygoldoutput";
	public static string activitygoldoutput = "activitygoldoutput";
	public static string taskgoldoutput = "taskgoldoutput";
	public static string signingoldoutput = "signingoldoutput";
	public static string mailgoldoutput = "mailgoldoutput";
	public static string luckydrawgoldoutput = "luckydrawgoldoutput";
	public static string taskexpoutput = "taskexpoutput";
	public static string luckydrawGoodsOutput = "luckydrawGoodsOutput";
	public static string buymaterial = "buymaterial";
	public static string othermaterial = "othermaterial";
	public static string buyfashion = "buyfashion";
	public static string otherfashion = "otherfashion";
	public static string goodsconsume = "goodsconsume";
	public static string taskparticipation = "taskparticipation";
	public static string activityparticipation = "activityparticipation";
	public static string strengthenpartici = "strengthenpartici";
	public static string decoratepartici = "decoratepartici";
	public static string pvppartici = "pvppartici";
	public static string getgem = "getgem";
	public static string getgold = "getgold";
}

public class UmengAnalytics
{

	/// <summary>
	/// Session start in seconds of Unity's Time.time. SetLoginEvent is the only method that writes
	/// it, and SetGameDuration reads it. It starts at 0, so a duration sent with no earlier login
	/// is measured from the start of the game.
	/// </summary>
	static float gamedurationtime;
	/// <summary>
	/// GetChannelId returns this value unchanged, so the channel given to the SDK in Start and the
	/// channelid field in the payloads come from this one field.
	/// </summary>
	static string channelId = "App Store";
	/// <summary>
	/// Passed to the SDK in Start together with channelId and used nowhere else in this class.
	/// </summary>
	static string appkey = "YOUR_UMENG_APP_KEY";
	/// <summary>
	/// Hands the app key and channel to the SDK, then turns on SDK logging and encrypted logs. The
	/// event methods below send through the same Analytics class that this sets up.
	/// </summary>
	public static void Start()
	{
		Analytics.StartWithAppKeyAndChannelId(appkey, channelId);
		Analytics.SetLogEnabled(true);
		Analytics.SetLogEncryptEnabled(true);
	}

	/// <summary>
	/// Builds the timestamp text used in most payloads. It takes the current stamp from
	/// TimeStampManager.GetTimeStamp(true) and passes it through NormalizeTimpstamp0, so its format
	/// is set there, not here.
	/// </summary>
	static public string GetTimeStamp()
	{

		return TimeStampManager.NormalizeTimpstamp0(TimeStampManager.GetTimeStamp(true));
	}

	/// <summary>
	/// Unity's per-device identifier. It is written as deviceInfo in every payload this class
	/// fills, including events that also carry a user id.
	/// </summary>
	static public string GetDeviceInfo()
	{

		return SystemInfo.deviceUniqueIdentifier;
	}

	/// <summary>
	/// Returns the same channel value that Start passed to the SDK, so payload and SDK setup agree.
	/// </summary>
	static public string GetChannelId()
	{
		return channelId;
	}

	/// <summary>
	/// Returns the address reported by Unity's legacy Network.player. The value is stored under
	/// loginIp, rechargeip or ipmac depending on the event.
	/// </summary>
	static public string GetMacIp()
	{

		return Network.player.ipAddress;
	}

	/// <summary>
	/// Maps Application.internetReachability to a text label: WiFi for the local area network and
	/// one label for carrier data. The no-network label is returned both for NotReachable and for
	/// any value not matched above, which is why the final return repeats the first branch.
	/// </summary>
	static public string GetNetworkmode()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return "没有网络";

		}
		else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			return "WiFi";

		}
		else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			return "移动网络";
		}

		return "没有网络";
	}

	/// <summary>
	/// Reads the id from the game's current client player, so CoreGame.Instance and its
	/// ClientPlayerInstance have to be set whenever a builder that calls this runs. SetLoginEvent
	/// instead takes the id as an argument.
	/// </summary>
	static public string GetUserId()
	{

		return CoreGame.Instance.ClientPlayerInstance.playerID.ToString();
	}

	/// <summary>
	/// Passes the level through unchanged. Unlike the event builders below, it fills no dictionary.
	/// </summary>
	static public void SetUserLevel(int level)
	{

		GA.SetUserLevel(level);

	}
	/// <summary>
	/// userId 通常为用户在您系统中的唯一标识ID( 若设备无法获取或无userID用户系统,则以device_id 代替userId参数)
	/// 例如:禁用了 UDID 访问,
	/// </summary>
	/// <param name="userId">User identifier.</param>
	static public void ProfileSignIn(string userId)
	{

		GA.ProfileSignIn(userId);
	}
	/// <summary>
	///用户退出后调用此方法,该方法将统计玩家账号相关数据,用户行为及游戏结束。
	///为配合GA分析，建议注销账号时调用
	/// </summary>
	static public void ProfileSignOff()
	{

		GA.ProfileSignOff();
	}

	/// <summary>
	/// 用于统计购买虚拟币数额及花费
	/// item：玩家所消耗虚拟币类型  amoun：虚拟币数额 price：花费
	/// </summary>
	static public void Buy(string item, int amount, double price)
	{

		// The arguments reach GA.Buy unchanged. price is a double here, while the event builders
		// below record amounts as int text.
		GA.Buy(item, amount, price);
	}

	/// <summary>
	/// 用于统计玩家使用虚拟币的数额及所消耗道具
	/// item：消耗道具ID amount：数额 price：消费虚拟币数额
	/// </summary>
	static public void Use(string item, int amount, double price)
	{

		// Forwarded unchanged, like Buy. No dictionary or shared field is touched.
		GA.Use(item, amount, price);
	}



	#region 新手引导统计
	/// <summary>
	/// Reused across calls instead of building a new dictionary per event. GuideEvent creates it on
	/// first use and clears it on later calls, so no key from an earlier step stays in the next
	/// payload. Each builder below repeats this create-or-clear step on its own field.
	/// </summary>
	static Dictionary<string, string> guideEventDic;
	/// <summary>
	/// 战斗新手引导步骤
	/// </summary>
	/// <param name="step">Step.</param>
	static public void GuideEvent(int step)
	{
		if (null == guideEventDic)
		{
			guideEventDic = new Dictionary<string, string>();
		}
		else
		{

			guideEventDic.Clear();
		}

		// platform is a fixed text here and in the other three guide payloads; it is not read from
		// the runtime platform.
		guideEventDic["platform"] = "Android";
		guideEventDic["deviceInfo"] = GetDeviceInfo();
		guideEventDic["timestamp"] = GetTimeStamp();
		guideEventDic["channelid"] = GetChannelId();
		guideEventDic["guidestep"] = step.ToString();

		// The step is part of the event id, so each step is a separate event. For example, step 5
		// is sent as battleguide_5, and guidestep holds the same 5 as a payload field.
		Analytics.Event(UmengeventId.guideEvent + step, guideEventDic);
	}
	/// <summary>
	/// A separate dictionary for the guide-start event, so a call here does not clear the one
	/// GuideEvent is using.
	/// </summary>
	static Dictionary<string, string> startGuideDic;
	/// <summary>
	/// 开始新手引
	/// </summary>
	static public void OnStartGuide()
	{
		if (null == startGuideDic)
		{
			startGuideDic = new Dictionary<string, string>();
		}
		else
		{

			startGuideDic.Clear();
		}

		startGuideDic["platform"] = "Android";
		startGuideDic["deviceInfo"] = GetDeviceInfo();
		startGuideDic["timestamp"] = GetTimeStamp();
		startGuideDic["channelid"] = GetChannelId();

		Analytics.Event(UmengeventId.startguide, startGuideDic);
	}
	/// <summary>
	/// A separate dictionary again, so guide start and finish payloads never share an instance.
	/// </summary>
	static Dictionary<string, string> finishGuideDic;

	/// <summary>
	/// 完成新手引导
	/// </summary>
	static public void OnFinishGuide()
	{
		if (null == finishGuideDic)
		{
			finishGuideDic = new Dictionary<string, string>();
		}
		else
		{

			finishGuideDic.Clear();
		}

		finishGuideDic["platform"] = "Android";
		finishGuideDic["deviceInfo"] = GetDeviceInfo();
		finishGuideDic["timestamp"] = GetTimeStamp();
		finishGuideDic["channelid"] = GetChannelId();

		// Carries the same four fields as OnStartGuide. The two events differ only in the
		// startguide and finishguide ids.
		Analytics.Event(UmengeventId.finishguide, finishGuideDic);
	}

	/// <summary>
	/// 系统的新手引导步骤
	/// </summary>
	static Dictionary<string, string> systemGuideDic;
	/// <summary>
	/// Sends one event per system guide step, named systemstep_ plus the step, and stores the child
	/// step in a key name rather than a value. For example, step 3 and childStep 2 send event
	/// systemstep_3 with key childstep_2 set to the same text childstep_2, together with the common
	/// fields, the current user id and the level.
	/// </summary>
	static public void SetSystemGuideEvent(int step, int childStep, int userlevel)
	{
		if (null == systemGuideDic)
		{
			systemGuideDic = new Dictionary<string, string>();
		}
		else
		{

			systemGuideDic.Clear();
		}

		systemGuideDic["platform"] = "Android";
		systemGuideDic["deviceInfo"] = GetDeviceInfo();
		systemGuideDic["timestamp"] = GetTimeStamp();
		systemGuideDic["channelid"] = GetChannelId();
		systemGuideDic["userId"] = GetUserId();
		systemGuideDic["userlevel"] = userlevel.ToString();
		// The dictionary was cleared above, so only the current child step's key is present.
		// Earlier child steps of the same step are not carried over.
		systemGuideDic["childstep_" + childStep] = "childstep_" + childStep;

		Analytics.Event("systemstep_" + step, systemGuideDic);
	}
	#endregion


	#region 登陆登出统计

	/// <summary>
	/// Dictionary for the login event. It has no platform field, unlike the guide payloads.
	/// </summary>
	static Dictionary<string, string> loginEventDic;
	/// <summary>
	/// 登陆事件
	/// </summary>

	static public void SetLoginEvent(int userId, int userlevel, int gem, int gold, int friend)
	{
		if (null == loginEventDic)
		{
			loginEventDic = new Dictionary<string, string>();
		}
		else
		{

			loginEventDic.Clear();
		}
		// Sets the baseline for SetGameDuration. Each login call resets it, so the next duration
		// is measured from the most recent login.
		gamedurationtime = Time.time;
		loginEventDic["deviceInfo"] = GetDeviceInfo();
		loginEventDic["timestamp"] = GetTimeStamp();
		loginEventDic["channelid"] = GetChannelId();
		// Uses the userId argument rather than GetUserId, so this event does not read the game's
		// player instance.
		loginEventDic["userId"] = userId.ToString();
		loginEventDic["userlevel"] = userlevel.ToString();
		loginEventDic["gem"] = gem.ToString();
		loginEventDic["gold"] = gold.ToString();
		loginEventDic["friend"] = friend.ToString();
		// The address and the network label are sampled at the moment of the call, like the other
		// fields.
		loginEventDic["loginIp"] = GetMacIp();
		loginEventDic["network"] = GetNetworkmode();

		Analytics.Event(UmengeventId.login, loginEventDic);
	}
	/// <summary>
	/// Dictionary for the logout event. It holds the same keys as the login payload.
	/// </summary>
	static Dictionary<string, string> LogoutEventDic;
	/// <summary>
	/// 退出事件
	/// </summary>
	static public void SetLogout(int userlevel, int gem, int gold, int friend)
	{
		if (null == LogoutEventDic)
		{
			LogoutEventDic = new Dictionary<string, string>();
		}
		else
		{

			LogoutEventDic.Clear();
		}

		LogoutEventDic["deviceInfo"] = GetDeviceInfo();
		LogoutEventDic["timestamp"] = GetTimeStamp();
		LogoutEventDic["channelid"] = GetChannelId();
		// Unlike login, the id is read from the current player, so that player instance has to
		// still exist when logout is reported.
		LogoutEventDic["userId"] = GetUserId();
		LogoutEventDic["userlevel"] = userlevel.ToString();
		LogoutEventDic["gem"] = gem.ToString();
		LogoutEventDic["gold"] = gold.ToString();
		LogoutEventDic["friend"] = friend.ToString();
		LogoutEventDic["loginIp"] = GetMacIp();
		LogoutEventDic["network"] = GetNetworkmode();

		// Logout leaves gamedurationtime as it was, so a later SetGameDuration still measures from
		// the last login.
		Analytics.Event(UmengeventId.logout, LogoutEventDic);
	}

	/// <summary>
	/// Dictionary for the session length event.
	/// </summary>
	static Dictionary<string, string> gameDurationDic;
	/// <summary>
	/// 游戏时长事件
	/// </summary>
	static public void SetGameDuration()
	{
		if (null == gameDurationDic)
		{
			gameDurationDic = new Dictionary<string, string>();
		}
		else
		{

			gameDurationDic.Clear();
		}
		// Whole seconds since the last SetLoginEvent, because the cast truncates the float
		// difference. For example, a login at 12.4 and now 140.0 gives 127.6, which is sent as
		// 127.
		int times = (int)(Time.time - gamedurationtime);

		gameDurationDic["deviceInfo"] = GetDeviceInfo();
		gameDurationDic["timestamp"] = GetTimeStamp();
		gameDurationDic["channelid"] = GetChannelId();
		gameDurationDic["userId"] = GetUserId();
		// Sent as formatted text, not as a number, so a session shorter than one second produces
		// an empty string here.
		gameDurationDic["duration"] = GetTimeFormat(times);
		gameDurationDic["loginIp"] = GetMacIp();
		gameDurationDic["network"] = GetNetworkmode();

		Analytics.Event(UmengeventId.gameduration, gameDurationDic);
	}

	/// <summary>
	/// 将秒数转成时间格式
	/// </summary>
	static string GetTimeFormat(int time)
	{
		// Builds hour, minute and second parts in that order and leaves out each part that is
		// zero. Because it starts empty, a time of 0 returns an empty string.
		string timeformat = string.Empty;
		int hour = time / 3600;

		if (hour > 0)
		{
			timeformat = string.Format("{0}小时", hour);
		}

		// For example, 3725 gives hour 1, then minute 3725 % 3600 = 125 and 125 / 60 = 2, then
		// seconds 3725 % 60 = 5, so all three parts appear. 3605 gives hour 1, minute 0 and
		// seconds 5, so the minute part is left out.
		int minute = time % 3600 / 60;
		if (minute > 0)
		{

			timeformat += string.Format("{0}分钟", minute);
		}
		// time % 60 is the remainder left after hours and minutes, because 3600 is a multiple of
		// 60.
		int seconds = time % 60;
		if (seconds > 0)
		{
			timeformat += string.Format("{0}秒", seconds);
		}

		return timeformat;
	}

	#endregion



	#region 充值及消费统计
	/// <summary>
	/// Dictionary for recharge events. numbers, itemname and pathway are stored as given, while
	/// mode and money are ints written as decimal text.
	/// </summary>
	static Dictionary<string, string> RechargeEventDic;
	/// <summary>
	/// 充值统计
	/// </summary>
	static public void SetRechargeEvent(int mode, int money, string numbers, string itemname, string pathway)
	{
		if (null == RechargeEventDic)
		{
			RechargeEventDic = new Dictionary<string, string>();
		}
		else
		{

			RechargeEventDic.Clear();
		}

		RechargeEventDic["deviceInfo"] = GetDeviceInfo();
		RechargeEventDic["channelid"] = GetChannelId();
		RechargeEventDic["userId"] = GetUserId();
		RechargeEventDic["mode"] = mode.ToString();
		RechargeEventDic["money"] = money.ToString();
		RechargeEventDic["numbers"] = numbers;
		RechargeEventDic["timestamp"] = GetTimeStamp();
		RechargeEventDic["itemname"] = itemname;
		// The address key here is rechargeip, while the consumption and output events below use
		// ipmac.
		RechargeEventDic["rechargeip"] = GetMacIp();
		RechargeEventDic["pathway"] = pathway;

		Analytics.Event(UmengeventId.recharge, RechargeEventDic);
	}
	/// <summary>
	/// Dictionary for gem spending events.
	/// </summary>
	static Dictionary<string, string> gemConsumeDic;
	/// <summary>
	/// 钻石消费
	/// </summary>
	static public void SetGemConsume(string itemname, int price, int num)
	{
		if (null == gemConsumeDic)
		{
			gemConsumeDic = new Dictionary<string, string>();
		}
		else
		{

			gemConsumeDic.Clear();
		}

		gemConsumeDic["deviceInfo"] = GetDeviceInfo();
		gemConsumeDic["channelid"] = GetChannelId();
		gemConsumeDic["userId"] = GetUserId();
		// ToString is called on itemname, so it has to be non-null or this line throws.
		gemConsumeDic["itemname"] = itemname.ToString();
		gemConsumeDic["itemprice"] = price.ToString();
		gemConsumeDic["itemnum"] = num.ToString();
		// sumprice is worked out here as unit price times count; for example, price 30 and num 4
		// give 120. itemprice and itemnum keep the inputs.
		gemConsumeDic["sumprice"] = (price * num).ToString();
		gemConsumeDic["timestamp"] = GetTimeStamp();
		gemConsumeDic["ipmac"] = GetMacIp();

		Analytics.Event(UmengeventId.consumegem, gemConsumeDic);
	}

	/// <summary>
	/// Dictionary for gold spending events. It uses the same fields and sumprice rule as
	/// SetGemConsume.
	/// </summary>
	static Dictionary<string, string> goldConsumeDic;
	/// <summary>
	/// 金币消费
	/// </summary>
	static public void SetGoldConsume(string itemname, int price, int num)
	{
		if (null == goldConsumeDic)
		{
			goldConsumeDic = new Dictionary<string, string>();
		}
		else
		{

			goldConsumeDic.Clear();
		}

		goldConsumeDic["deviceInfo"] = GetDeviceInfo();
		goldConsumeDic["channelid"] = GetChannelId();
		goldConsumeDic["userId"] = GetUserId();
		goldConsumeDic["itemname"] = itemname.ToString();
		goldConsumeDic["itemprice"] = price.ToString();
		goldConsumeDic["itemnum"] = num.ToString();
		// Same product as in SetGemConsume; only the consumegold event id at the end differs.
		goldConsumeDic["sumprice"] = (price * num).ToString();
		goldConsumeDic["timestamp"] = GetTimeStamp();
		goldConsumeDic["ipmac"] = GetMacIp();

		Analytics.Event(UmengeventId.consumegold, goldConsumeDic);
	}
	#endregion

	#region 货币产出统计

	/// <summary>
	/// Dictionary for gems from activities. outputmode is stored without a ToString call, unlike
	/// the other string arguments in this method.
	/// </summary>
	static Dictionary<string, string> activityGemOutputDic;
	/// <summary>
	/// obtainmode活动钻石产出统计
	/// </summary>
	static public void SetActivityGemOutput(string activityname, string itemname, int itemnum, string outputmode)
	{
		if (null == activityGemOutputDic)
		{
			activityGemOutputDic = new Dictionary<string, string>();
		}
		else
		{

			activityGemOutputDic.Clear();
		}
		activityGemOutputDic["deviceInfo"] = GetDeviceInfo();
		activityGemOutputDic["channelid"] = GetChannelId();
		activityGemOutputDic["userId"] = GetUserId();
		activityGemOutputDic["activityname"] = activityname.ToString();
		activityGemOutputDic["itemname"] = itemname.ToString();
		activityGemOutputDic["itemnum"] = itemnum.ToString();
		activityGemOutputDic["timestamp"] = GetTimeStamp();
		activityGemOutputDic["ipmac"] = GetMacIp();
		activityGemOutputDic["outputmode"] = outputmode;
		Analytics.Event(UmengeventId.activitygemoutput, activityGemOutputDic);
	}

	/// <summary>
	/// Dictionary for gems from tasks. It records the task's type, name and state together with the
	/// gem count.
	/// </summary>
	static Dictionary<string, string> taskGemOutputDic;
	/// <summary>
	/// 成就/VIP赠送钻石产出统计
	/// </summary>
	static public void SetTaskGemOutput(string tasktype, string taskname, string taskstate, int gemnum, string outputtype)
	{
		if (null == taskGemOutputDic)
		{
			taskGemOutputDic = new Dictionary<string, string>();
		}
		else
		{

			taskGemOutputDic.Clear();
		}

		taskGemOutputDic["deviceInfo"] = GetDeviceInfo();
		taskGemOutputDic["channelid"] = GetChannelId();
		taskGemOutputDic["userId"] = GetUserId();
		taskGemOutputDic["tasktype"] = tasktype.ToString();
		taskGemOutputDic["taskname"] = taskname.ToString();
		taskGemOutputDic["taskstate"] = taskstate.ToString();
		taskGemOutputDic["gemnum"] = gemnum.ToString();
		taskGemOutputDic["timestamp"] = GetTimeStamp();
		taskGemOutputDic["ipmac"] = GetMacIp();
		// outputtype is stored as passed; every other string argument here goes through ToString
		// first.
		taskGemOutputDic["outputtype"] = outputtype;

		Analytics.Event(UmengeventId.taskgemoutput, taskGemOutputDic);
	}

	/// <summary>
	/// 邮件附件钻石产出统计
	/// </summary>
	static Dictionary<string, string> mailGemOutputDic;
	/// <summary>
	/// Records the mail's theme, the attached item and its count, and the gem count as separate
	/// fields, sent under mailgemoutput.
	/// </summary>
	static public void SetMailGemOutput(string mailtheme, string itemname, int itemnum, int gemnum, string outputtype)
	{
		if (null == mailGemOutputDic)
		{
			mailGemOutputDic = new Dictionary<string, string>();
		}
		else
		{

			mailGemOutputDic.Clear();
		}
		mailGemOutputDic["deviceInfo"] = GetDeviceInfo();
		mailGemOutputDic["channelid"] = GetChannelId();
		mailGemOutputDic["userId"] = GetUserId();
		mailGemOutputDic["mailtheme"] = mailtheme.ToString();
		mailGemOutputDic["itemname"] = itemname.ToString();
		mailGemOutputDic["itemnum"] = itemnum.ToString();
		mailGemOutputDic["gemnum"] = gemnum.ToString();
		mailGemOutputDic["timestamp"] = GetTimeStamp();
		mailGemOutputDic["ipmac"] = GetMacIp();
		mailGemOutputDic["outputtype"] = outputtype;

		Analytics.Event(UmengeventId.mailgemoutput, mailGemOutputDic);
	}

	/// <summary>
	/// 抽奖钻石产出统计
	/// </summary>
	static Dictionary<string, string> luckydrawGemOutputDic;
	/// <summary>
	/// luckycount is sent beside itemnum. Here outputtype also goes through ToString, so unlike in
	/// the neighbouring methods it has to be non-null.
	/// </summary>
	static public void SetLuckydrawGemOutput(string itemname, int itemnum, int luckycount, string outputtype)
	{
		if (null == luckydrawGemOutputDic)
		{
			luckydrawGemOutputDic = new Dictionary<string, string>();
		}
		else
		{

			luckydrawGemOutputDic.Clear();
		}
		luckydrawGemOutputDic["deviceInfo"] = GetDeviceInfo();
		luckydrawGemOutputDic["channelid"] = GetChannelId();
		luckydrawGemOutputDic["userId"] = GetUserId();
		luckydrawGemOutputDic["itemname"] = itemname.ToString();
		luckydrawGemOutputDic["itemnum"] = itemnum.ToString();
		luckydrawGemOutputDic["luckycount"] = luckycount.ToString();
		luckydrawGemOutputDic["outputtype"] = outputtype.ToString();
		luckydrawGemOutputDic["timestamp"] = GetTimeStamp();
		luckydrawGemOutputDic["ipmac"] = GetMacIp();

		Analytics.Event(UmengeventId.luckydrawgemoutput, luckydrawGemOutputDic);
	}

	/// <summary>
	/// 钻石购买金币产出统计
	/// </summary>
	static Dictionary<string, string> gemBuyGoldOutputDic;
	/// <summary>
	/// Records both sides of the exchange in one event: gems spent in gemnum and gold gained in
	/// goldnum.
	/// </summary>
	static public void SetGemBuyGoldOutput(int gemnum, int goldnum, string outputtype)
	{
		if (null == gemBuyGoldOutputDic)
		{
			gemBuyGoldOutputDic = new Dictionary<string, string>();
		}
		else
		{

			gemBuyGoldOutputDic.Clear();
		}
		gemBuyGoldOutputDic["deviceInfo"] = GetDeviceInfo();
		gemBuyGoldOutputDic["channelid"] = GetChannelId();
		gemBuyGoldOutputDic["userId"] = GetUserId();
		gemBuyGoldOutputDic["gemnum"] = gemnum.ToString();
		gemBuyGoldOutputDic["goldnum"] = goldnum.ToString();
		gemBuyGoldOutputDic["timestamp"] = GetTimeStamp();
		gemBuyGoldOutputDic["ipmac"] = GetMacIp();
		gemBuyGoldOutputDic["outputtype"] = outputtype;

		Analytics.Event(UmengeventId.gembuygoldoutput, gemBuyGoldOutputDic);
	}

	/// <summary>
	/// 活动金币产出统计
	/// </summary>
	static Dictionary<string, string> activityGoldOutputDic;
	/// <summary>
	/// The smallest output payload: the common fields plus the activity name and the gold amount,
	/// with no output type.
	/// </summary>
	static public void SetActivityGoldOutput(string activityname, int goldnum)
	{
		if (null == activityGoldOutputDic)
		{
			activityGoldOutputDic = new Dictionary<string, string>();
		}
		else
		{

			activityGoldOutputDic.Clear();
		}
		activityGoldOutputDic["deviceInfo"] = GetDeviceInfo();
		activityGoldOutputDic["channelid"] = GetChannelId();
		activityGoldOutputDic["userId"] = GetUserId();
		activityGoldOutputDic["activityname"] = activityname.ToString();
		activityGoldOutputDic["goldnum"] = goldnum.ToString();
		activityGoldOutputDic["timestamp"] = GetTimeStamp();
		activityGoldOutputDic["ipmac"] = GetMacIp();

		Analytics.Event(UmengeventId.activitygoldoutput, activityGoldOutputDic);
	}
	/// <summary>
	/// 成就/VIP金币产出统计
	/// </summary>
	static Dictionary<string, string> taskGoldOutputDic;
	/// <summary>
	/// Like SetTaskGemOutput but with no task state or output type, and with the amount stored as
	/// goldnum.
	/// </summary>
	static public void SetTaskGoldOutput(string tasktype, string taskname, int goldnum)
	{
		if (null == taskGoldOutputDic)
		{
			taskGoldOutputDic = new Dictionary<string, string>();
		}
		else
		{

			taskGoldOutputDic.Clear();
		}
		taskGoldOutputDic["deviceInfo"] = GetDeviceInfo();
		taskGoldOutputDic["channelid"] = GetChannelId();
		taskGoldOutputDic["userId"] = GetUserId();
		taskGoldOutputDic["tasktype"] = tasktype.ToString();
		taskGoldOutputDic["taskname"] = taskname.ToString();
		taskGoldOutputDic["goldnum"] = goldnum.ToString();
		taskGoldOutputDic["timestamp"] = GetTimeStamp();
		taskGoldOutputDic["ipmac"] = GetMacIp();

		Analytics.Event(UmengeventId.taskgoldoutput, taskGoldOutputDic);
	}

	/// <summary>
	/// 签到金币产出统计
	/// </summary>
	static Dictionary<string, string> signInGoldOutputDic;
	/// <summary>
	/// Key names are taken exactly as written, including the mixed-case signInstate.
	/// </summary>
	static public void SetSignInGoldOutput(string outputtype, string signInstate, int goldnum)
	{
		if (null == signInGoldOutputDic)
		{
			signInGoldOutputDic = new Dictionary<string, string>();
		}
		else
		{

			signInGoldOutputDic.Clear();
		}
		signInGoldOutputDic["deviceInfo"] = GetDeviceInfo();
		signInGoldOutputDic["channelid"] = GetChannelId();
		signInGoldOutputDic["userId"] = GetUserId();
		signInGoldOutputDic["outputtype"] = outputtype.ToString();
		signInGoldOutputDic["signInstate"] = signInstate.ToString();
		signInGoldOutputDic["goldnum"] = goldnum.ToString();
		signInGoldOutputDic["timestamp"] = GetTimeStamp();
		signInGoldOutputDic["ipmac"] = GetMacIp();

		Analytics.Event(UmengeventId.signingoldoutput, signInGoldOutputDic);
	}

	/// <summary>
	/// 邮件附件金币产出统计
	/// </summary>
	static Dictionary<string, string> mailGoldOutputDic;
	/// <summary>
	/// Same keys as SetMailGemOutput with goldnum in place of gemnum, sent under mailgoldoutput.
	/// </summary>
	static public void SetMailGoldOutput(string mailtheme, string itemname, int itemnum, int goldnum, string outputtype)
	{
		if (null == mailGoldOutputDic)
		{
			mailGoldOutputDic = new Dictionary<string, string>();
		}
		else
		{

			mailGoldOutputDic.Clear();
		}
		mailGoldOutputDic["deviceInfo"] = GetDeviceInfo();
		mailGoldOutputDic["channelid"] = GetChannelId();
		mailGoldOutputDic["userId"] = GetUserId();
		mailGoldOutputDic["mailtheme"] = mailtheme.ToString();
		mailGoldOutputDic["itemname"] = itemname.ToString();
		mailGoldOutputDic["itemnum"] = itemnum.ToString();
		mailGoldOutputDic["goldnum"] = goldnum.ToString();
		mailGoldOutputDic["timestamp"] = GetTimeStamp();
		mailGoldOutputDic["ipmac"] = GetMacIp();
		mailGoldOutputDic["outputtype"] = outputtype.ToString();

		Analytics.Event(UmengeventId.mailgoldoutput, mailGoldOutputDic);
	}

	/// <summary>
	/// 抽奖金币产出统计  创建抽奖道具掉落
	/// </summary>
	static Dictionary<string, string> luckydrawGoldOutputDic;
	/// <summary>
	/// The draw count is stored under luckynum here, while SetLuckydrawGemOutput uses the key
	/// luckycount.
	/// </summary>
	static public void SetLuckydrawGoldOutput(string itemname, int itemnum, int goldnum, int luckynum)
	{
		if (null == luckydrawGoldOutputDic)
		{
			luckydrawGoldOutputDic = new Dictionary<string, string>();
		}
		else
		{

			luckydrawGoldOutputDic.Clear();
		}

		luckydrawGoldOutputDic["deviceInfo"] = GetDeviceInfo();
		luckydrawGoldOutputDic["channelid"] = GetChannelId();
		luckydrawGoldOutputDic["userId"] = GetUserId();
		luckydrawGoldOutputDic["itemname"] = itemname.ToString();
		luckydrawGoldOutputDic["itemnum"] = itemnum.ToString();
		luckydrawGoldOutputDic["goldnum"] = goldnum.ToString();
		luckydrawGoldOutputDic["timestamp"] = GetTimeStamp();
		luckydrawGoldOutputDic["ipmac"] = GetMacIp();
		luckydrawGoldOutputDic["luckynum"] = luckynum.ToString();


		Analytics.Event(UmengeventId.luckydrawgoldoutput, luckydrawGoldOutputDic);
	}
	/// <summary>
	/// 成就/VIP经验产出统计
	/// </summary>
	static Dictionary<string, string> taskExpOutputDic;
	/// <summary>
	/// Same task fields as SetTaskGemOutput, with expnum for the amount and no output type.
	/// </summary>
	static public void SetTaskExpOutput(string tasktype, string taskname, string taskstate, int expnum)
	{
		if (null == taskExpOutputDic)
		{
			taskExpOutputDic = new Dictionary<string, string>();
		}
		else
		{

			taskExpOutputDic.Clear();
		}
		taskExpOutputDic["deviceInfo"] = GetDeviceInfo();
		taskExpOutputDic["channelid"] = GetChannelId();
		taskExpOutputDic["userId"] = GetUserId();
		taskExpOutputDic["tasktype"] = tasktype.ToString();
		taskExpOutputDic["taskname"] = taskname.ToString();
		taskExpOutputDic["taskstate"] = taskstate.ToString();
		taskExpOutputDic["expnum"] = expnum.ToString();
		taskExpOutputDic["timestamp"] = GetTimeStamp();
		taskExpOutputDic["ipmac"] = GetMacIp();


		Analytics.Event(UmengeventId.taskexpoutput, taskExpOutputDic);
	}

	/// <summary>
	/// 抽奖道具产出统计
	/// </summary>
	static Dictionary<string, string> luckydrawGoodsOutputDic;
	/// <summary>
	/// Lottery item output. It records the item, its count and luckynum, with no currency amount.
	/// </summary>
	static public void SetLuckydrawGoodsOutput(string itemname, int itemnum, int luckynum)
	{
		if (null == luckydrawGoodsOutputDic)
		{
			luckydrawGoodsOutputDic = new Dictionary<string, string>();
		}
		else
		{

			luckydrawGoodsOutputDic.Clear();
		}

		luckydrawGoodsOutputDic["deviceInfo"] = GetDeviceInfo();
		luckydrawGoodsOutputDic["channelid"] = GetChannelId();
		luckydrawGoodsOutputDic["userId"] = GetUserId();
		luckydrawGoodsOutputDic["itemname"] = itemname.ToString();
		luckydrawGoodsOutputDic["itemnum"] = itemnum.ToString();
		luckydrawGoodsOutputDic["timestamp"] = GetTimeStamp();
		luckydrawGoodsOutputDic["ipmac"] = GetMacIp();
		luckydrawGoodsOutputDic["luckynum"] = luckynum.ToString();

		Analytics.Event(UmengeventId.luckydrawGoodsOutput, luckydrawGoodsOutputDic);
	}

	#endregion



	#region 材料统计

	/// <summary>
	/// Dictionary for material purchases. It uses the same payload shape as Setbuyfashion but is
	/// sent under buymaterial.
	/// </summary>
	static Dictionary<string, string> buymaterialDic;
	/// <summary>
	/// 购买材料统计
	/// </summary>
	static public void Setbuymaterial(string buytype, string itemname, int itemnum, int currencynum)
	{
		if (null == buymaterialDic)
		{
			buymaterialDic = new Dictionary<string, string>();
		}
		else
		{

			buymaterialDic.Clear();
		}
		buymaterialDic["deviceInfo"] = GetDeviceInfo();
		buymaterialDic["channelid"] = GetChannelId();
		buymaterialDic["userId"] = GetUserId();
		buymaterialDic["buytype"] = buytype.ToString();
		buymaterialDic["itemname"] = itemname.ToString();
		buymaterialDic["itemnum"] = itemnum.ToString();
		buymaterialDic["currencynum"] = currencynum.ToString();
		buymaterialDic["timestamp"] = GetTimeStamp();
		buymaterialDic["ipmac"] = GetMacIp();
		Analytics.Event(UmengeventId.buymaterial, buymaterialDic);
	}

	/// <summary>
	/// 宝箱等其他材料统计
	/// </summary>
	static Dictionary<string, string> othermaterialDic;
	/// <summary>
	/// Materials obtained other than by buying. The source is stored as outputtype, with no
	/// currency amount.
	/// </summary>
	static public void SetOthermaterial(string outputtype, string itemname, int itemnum)
	{
		if (null == othermaterialDic)
		{
			othermaterialDic = new Dictionary<string, string>();
		}
		else
		{

			othermaterialDic.Clear();
		}
		othermaterialDic["deviceInfo"] = GetDeviceInfo();
		othermaterialDic["channelid"] = GetChannelId();
		othermaterialDic["userId"] = GetUserId();
		othermaterialDic["outputtype"] = outputtype.ToString();
		othermaterialDic["itemname"] = itemname.ToString();
		othermaterialDic["itemnum"] = itemnum.ToString();
		othermaterialDic["timestamp"] = GetTimeStamp();
		othermaterialDic["ipmac"] = GetMacIp();
		Analytics.Event(UmengeventId.othermaterial, othermaterialDic);
	}

	#endregion


	#region 时装及角色

	/// <summary>
	/// Dictionary for fashion purchases, with the same keys as Setbuymaterial.
	/// </summary>
	static Dictionary<string, string> buyfashionDic;
	/// <summary>
	/// 购买时装统计
	/// </summary>
	static public void Setbuyfashion(string buytype, string itemname, int itemnum, int currencynum)
	{
		if (null == buyfashionDic)
		{
			buyfashionDic = new Dictionary<string, string>();
		}
		else
		{

			buyfashionDic.Clear();
		}
		buyfashionDic["deviceInfo"] = GetDeviceInfo();
		buyfashionDic["channelid"] = GetChannelId();
		buyfashionDic["userId"] = GetUserId();
		buyfashionDic["buytype"] = buytype.ToString();
		buyfashionDic["itemname"] = itemname.ToString();
		buyfashionDic["itemnum"] = itemnum.ToString();
		buyfashionDic["currencynum"] = currencynum.ToString();
		buyfashionDic["timestamp"] = GetTimeStamp();
		buyfashionDic["ipmac"] = GetMacIp();

		Analytics.Event(UmengeventId.buyfashion, buyfashionDic);
	}
	/// <summary>
	/// 其它时装道具产出统计
	/// </summary>
	static Dictionary<string, string> otherfashionDic;
	/// <summary>
	/// itemnum arrives as a string here, unlike the int counts of the material methods, and is
	/// stored as that text.
	/// </summary>
	static public void SetOtherfashionEvent(string outputtype, string itemname, string itemnum)
	{
		if (null == otherfashionDic)
		{
			otherfashionDic = new Dictionary<string, string>();
		}
		else
		{

			otherfashionDic.Clear();
		}
		otherfashionDic["deviceInfo"] = GetDeviceInfo();
		otherfashionDic["channelid"] = GetChannelId();
		otherfashionDic["userId"] = GetUserId();
		otherfashionDic["outputtype"] = outputtype.ToString();
		otherfashionDic["itemname"] = itemname.ToString();
		otherfashionDic["itemnum"] = itemnum.ToString();
		otherfashionDic["timestamp"] = GetTimeStamp();
		otherfashionDic["ipmac"] = GetMacIp();

		Analytics.Event(UmengeventId.otherfashion, otherfashionDic);
	}

	/// <summary>
	/// Dictionary for item consumption. It records the currency type and amount beside the item,
	/// and itemnum is again text.
	/// </summary>
	static Dictionary<string, string> goodsconsumeDic;
	/// <summary>
	///  时装兑换 消耗道具统计
	/// </summary>
	static public void SetGoodsconsume(string outputtype, string itemname, string itemnum, string currencytype, int currencynum)
	{
		if (null == goodsconsumeDic)
		{
			goodsconsumeDic = new Dictionary<string, string>();
		}
		else
		{

			goodsconsumeDic.Clear();
		}

		goodsconsumeDic["deviceInfo"] = GetDeviceInfo();
		goodsconsumeDic["channelid"] = GetChannelId();
		goodsconsumeDic["userId"] = GetUserId();
		goodsconsumeDic["outputtype"] = outputtype.ToString();
		goodsconsumeDic["itemname"] = itemname.ToString();
		goodsconsumeDic["itemnum"] = itemnum.ToString();
		goodsconsumeDic["timestamp"] = GetTimeStamp();
		goodsconsumeDic["ipmac"] = GetMacIp();
		goodsconsumeDic["currencytype"] = currencytype.ToString();
		goodsconsumeDic["currencynum"] = currencynum.ToString();

		Analytics.Event(UmengeventId.goodsconsume, goodsconsumeDic);
	}


	#endregion


	#region 系统活动及玩家参与统计

	/// <summary>
	/// This payload has no timestamp or address field; only the common ids, the type and the
	/// participation count are sent.
	/// </summary>
	static Dictionary<string, string> taskparticipationDic;
	/// <summary>
	/// 成就/VIP参与统计
	/// </summary>
	static public void SetTaskParticipation(string type, int partinum)
	{
		if (null == taskparticipationDic)
		{
			taskparticipationDic = new Dictionary<string, string>();
		}
		else
		{

			taskparticipationDic.Clear();
		}
		taskparticipationDic["deviceInfo"] = GetDeviceInfo();
		taskparticipationDic["channelid"] = GetChannelId();
		taskparticipationDic["userId"] = GetUserId();
		taskparticipationDic["type"] = type.ToString();
		taskparticipationDic["partinum"] = partinum.ToString();
		Analytics.Event(UmengeventId.taskparticipation, taskparticipationDic);
	}

	/// <summary>
	/// Also has no timestamp or address, and here partinum is passed as a string rather than an
	/// int.
	/// </summary>
	static Dictionary<string, string> activityParticipationDic;
	/// <summary>
	///系统活动统计
	/// </summary>
	static public void SetActivityParticipation(string type, string activityname, string partinum)
	{
		if (null == activityParticipationDic)
		{
			activityParticipationDic = new Dictionary<string, string>();
		}
		else
		{

			activityParticipationDic.Clear();
		}
		activityParticipationDic["deviceInfo"] = GetDeviceInfo();
		activityParticipationDic["channelid"] = GetChannelId();
		activityParticipationDic["userId"] = GetUserId();
		activityParticipationDic["type"] = type.ToString();
		activityParticipationDic["activityname"] = activityname.ToString();
		activityParticipationDic["partinum"] = partinum.ToString();
		Analytics.Event(UmengeventId.activityparticipation, activityParticipationDic);
	}
	/// <summary>
	/// Has a timestamp but no address field. All three arguments are strings and go through
	/// ToString.
	/// </summary>
	static Dictionary<string, string> strengthenParticiDic;
	/// <summary>
	/// 强化精练参与统计
	/// </summary>
	static public void SetStrengthenPartici(string type, string itemname, string itemnum)
	{
		if (null == strengthenParticiDic)
		{
			strengthenParticiDic = new Dictionary<string, string>();
		}
		else
		{

			strengthenParticiDic.Clear();
		}

		strengthenParticiDic["deviceInfo"] = GetDeviceInfo();
		strengthenParticiDic["channelid"] = GetChannelId();
		strengthenParticiDic["userId"] = GetUserId();
		strengthenParticiDic["type"] = type.ToString();
		strengthenParticiDic["itemname"] = itemname.ToString();
		strengthenParticiDic["itemnum"] = itemnum.ToString();
		strengthenParticiDic["timestamp"] = GetTimeStamp();
		Analytics.Event(UmengeventId.strengthenpartici, strengthenParticiDic);
	}

	/// <summary>
	/// Same shape as SetStrengthenPartici except that itemnum is an int written as decimal text.
	/// </summary>
	static Dictionary<string, string> decorateParticiDic;
	/// <summary>
	/// 宝石镶嵌拆除参与统计
	/// </summary>
	static public void SetDecoratePartici(string decoratename, string itemname, int itemnum)
	{
		if (null == decorateParticiDic)
		{
			decorateParticiDic = new Dictionary<string, string>();
		}
		else
		{

			decorateParticiDic.Clear();
		}
		decorateParticiDic["deviceInfo"] = GetDeviceInfo();
		decorateParticiDic["channelid"] = GetChannelId();
		decorateParticiDic["userId"] = GetUserId();
		decorateParticiDic["decoratename"] = decoratename.ToString();
		decorateParticiDic["itemname"] = itemname.ToString();
		decorateParticiDic["itemnum"] = itemnum.ToString();
		decorateParticiDic["timestamp"] = GetTimeStamp();
		Analytics.Event(UmengeventId.decoratepartici, decorateParticiDic);
	}
	/// <summary>
	/// No timestamp or address. successorfail is stored as passed text, while pvpcount and rank are
	/// ints written as decimal text.
	/// </summary>
	static Dictionary<string, string> pvpParticiDic;
	/// <summary>
	/// PVP系统参与统计
	/// </summary>
	static public void SetPvpPartici(string pvpmodel, int pvpcount, string successorfail, int rank)
	{
		if (null == pvpParticiDic)
		{
			pvpParticiDic = new Dictionary<string, string>();
		}
		else
		{

			pvpParticiDic.Clear();
		}
		pvpParticiDic["deviceInfo"] = GetDeviceInfo();
		pvpParticiDic["channelid"] = GetChannelId();
		pvpParticiDic["userId"] = GetUserId();
		pvpParticiDic["pvpmodel"] = pvpmodel.ToString();
		pvpParticiDic["pvpcount"] = pvpcount.ToString();
		pvpParticiDic["successorfail"] = successorfail.ToString();
		pvpParticiDic["rank"] = rank.ToString();
		Analytics.Event(UmengeventId.pvppartici, pvpParticiDic);
	}

	static Dictionary<string, string> getGemDic;
	/// <summary>
	/// 活动类获得钻石
	/// </summary>
	/// <param name="label">Label.</param>
	/// <param name="num">Number.</param>
	static public void GetGem(string label, int num)
	{
	}

	static Dictionary<string, string> getGoldDic;
	/// <summary>
	/// 活动类获得金币
	/// </summary>
	/// <param name="label">Label.</param>
	/// <param name="num">Number.</param>
	static public void GetGold(string label, int num)
	{
	}

	#endregion

}
