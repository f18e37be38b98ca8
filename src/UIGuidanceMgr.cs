/*
 * Runs a scripted tutorial battle through a lazily created singleton. OnEnterGuide builds the
 * player's car data, enters battle and loads the guide scene, and OnStartGuide then creates the
 * guidance UI and registers the step 1 target. Progress is kept in a numeric step counter.
 * UpdateGuidanceStep raises it, loads that step's GuidanceConfig and schedules OnShowCurrGuidance,
 * which the per-frame Update calls after a delay to apply that step's button and car-control
 * locks, show a dialog or pointer, and prefetch the next step. Gameplay callbacks such as
 * collisions, skill hits, deaths, gem pickups and reaching a marker advance the step only when it
 * equals the value they test. The static StopGuidance flag gates Update and most callbacks, and
 * ResetData clears the shared state when a run starts and when it ends.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalviTix;

using UnityEngine.SceneManagement;
using System;



/// <summary>
/// Not a MonoBehaviour, so nothing calls Update on its own; a host object must call Update every
/// frame, and UI and gameplay code must call the public callbacks.
/// </summary>
public class UIGuidanceMgr
{
    /// <summary>
    /// Starts true, so Update and the guarded callbacks do nothing until OnEnterGuide clears it.
    /// OnOverGuidanceToMain sets it back to true when the tutorial ends.
    /// </summary>
    public static bool StopGuidance = true;


    private static UIGuidanceMgr instance;
    /// <summary>
    /// The instance is created on first read and kept from then on. A new run reuses it and clears
    /// it with ResetData instead of replacing it.
    /// </summary>
    public static UIGuidanceMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIGuidanceMgr();

            }
            return instance;
        }
    }


    /// <summary>
    /// Only OnEnterGuide sets this, and ResetData leaves it alone, so it stays true after the
    /// tutorial ends.
    /// </summary>
    public bool balreadyLogin;  //是否已经登录了
    /// <summary>
    /// 保存UI物体
    /// </summary>
    private Dictionary<UIASSETS_ID, MonoBehaviour> m_WindowViewDic = new Dictionary<UIASSETS_ID, MonoBehaviour>();

    /// <summary>
    /// Stays 0 until the first UpdateGuidanceStep. That method increments before it looks up the
    /// config, so the first step shown is 1. Once it reaches 14, the scripted steps are over and
    /// only OnTargetDie still tests it.
    /// </summary>
    public short step = 0;
    private GuidanceConfig m_CurrConfig;
    /// <summary>
    /// 是否需要执行下一步
    /// </summary>
    private bool bNextGuidance;
    /// <summary>
    /// 是否已经开始了
    /// </summary>
    private bool bAreadyBegin;
    /// <summary>
    /// Target object for step + 1. Update resolves it from m_NextConfig by reflection and registers
    /// it before that step becomes current.
    /// </summary>
    private GameObject m_NextStepObj;
    private GuidanceConfig m_NextConfig;

    /// <summary>
    /// Marker spawned from effect 202. While it exists, Update advances the step once the player's
    /// car comes within 4 units of it.
    /// </summary>
    private GameObject GuidanceTargetObj;

    public UIGuidanceView m_UIGuidanceView;

    /// <summary>
    /// One-shot flag for SetOwnCarCurrMP. OnEnterGuide sets it, and SetOwnCarCurrMP clears it after
    /// the first call that has an owner car.
    /// </summary>
    private bool bSetCurrMP;
    public GameObject m_GuidanceObj;
    private GameObject CurrGuidanceObj;

    public static int isnew = 0;
    /// <summary>
    /// Table keys passed to BumperCarAttributeManager: m_carId for the player's car and
    /// m_enemycarId for every AI car.
    /// </summary>
    private int m_carId = 14;
    private int m_enemycarId = 11;
    private CarBehaviour m_CarBehaviourAI;
    private CarBehaviour m_CarBehaviourOwner;
    private GameObject TransparencyWall;
    private GameObject effect_xinshou_jiantou02;
    /// <summary>
    /// Player ids of the final AI batch from CreateAICarData. OnTargetDie removes each dead id, and
    /// an empty list starts the ending.
    /// </summary>
    List<int> userIdLst;
    /// <summary>
    /// Time at which OnOverGuidance shows the closing panel; it is only read while bOverGuidance is
    /// true.
    /// </summary>
    private float _OverGuidance;
    private bool bOverGuidance;
    private int _aiuserId;
    private bool bBattleAI;
    private List<CarBehaviour> battleLstAI = new List<CarBehaviour>();
    private float _showguidancetime;  //以第4步为例，第3步执行完毕，延时到第4步再执行
    /// <summary>
    /// One-shot flag: the first Update that finds the battle view hides the touch-mode explanation
    /// and the easy-touch root, then clears it.
    /// </summary>
    private bool bRankinglistPanelItem = true;
    /// <summary>
    /// Counts gems sent to GuideMessage. OnRefreshGemstone sets it to 8, and each
    /// OnRefreshRedBlueGemstone adds 16.
    /// </summary>
    private int _GemstoneCount;
    /// <summary>
    /// Earliest time the next UpdateGuidanceStep may advance; used to drop repeated triggers.
    /// </summary>
    private float _steptime;
    private bool bCreateOnlyOneAI;
    private float _setdatatime;
    /// <summary>
    /// Resource name of the most recently requested effect. Each CreateGuidedMissileEffect call
    /// overwrites it, and OnReachTargetObj unloads the bundle under whatever name it holds then.
    /// </summary>
    private string effect_name = string.Empty;
    /// <summary>
    /// Index of the next entry in targetPositions, raised once for each step marker spawned.
    /// </summary>
    private int pointindex = 0;
    /// <summary>
    /// Makes OnCarBack schedule the step 5 advance only once per run.
    /// </summary>
    private bool bStepSix = true;
    private GameObject effect_xinshou_parent;
    /// <summary>
    /// Pairs a target object with a child step. GetObj matches on childstep, and RegisterGuidance
    /// always stores 0.
    /// </summary>
    public struct GuidanceStep
    {
        public short childstep;
        public GameObject obj;

        public GuidanceStep(GameObject _obj, short _childstep = 0)
        {
            this.childstep = _childstep;
            this.obj = _obj;
        }
    }
    //注册新手引导对象
    private Dictionary<int, List<GuidanceStep>> stepDic = new Dictionary<int, List<GuidanceStep>>();



    /// <summary>
    /// Local positions under TransparencyWall, used in order for each effect 202 marker.
    /// </summary>
    private Vector3[] targetPositions = new Vector3[]
    {
        new Vector3(34f,0f,34f),new Vector3(52f,0f,26f),new Vector3(28f,0f,32f)
    };
    //出生点
    private Vector3 birthPoint = new Vector3(16f, 0f, 34f);
    /// <summary>
    /// Object the arrow trail points at. While it is null, the trail is hidden.
    /// </summary>
    private GameObject _guidanceTarget = null;

    //在屏幕上不可见时，引导小箭头位置
    private Vector3 PointPos = new Vector3(-500, -80f);
    /// <summary>
    /// When bCarBack is set, Update advances the step once Time.time passes _CarBackTime.
    /// </summary>
    private bool bCarBack;
    private float _CarBackTime;



    /// <summary>
    /// Set on the frame the owner car is first captured, so Update locks car control and sets MP
    /// exactly once after that.
    /// </summary>
    private bool bCarOperationMgr;

    /// <summary>
    /// Resource ids that OnRefreshData and OnRefreshRedBlueData assign to gems: redGemstoneId and
    /// blueGemstoneId.
    /// </summary>
    private int redGemstoneId = 101;
    private int blueGemstoneId = 102;
    /// <summary>
    /// Armed by SetRefreshGem. Update fires OnRefreshRedBlueGemstone once Time.time passes
    /// _RefreshTime.
    /// </summary>
    private bool bRefreshGem;
    private float _RefreshTime;

    /// <summary>
    /// Armed by OnRefreshRedBlueGemstone. OnRefreshGemLater unlocks car control 0.2 s after the
    /// gems are sent.
    /// </summary>
    private bool bRefreshGemLater;
    private float _RefreshGemLaterTime;

    /// <summary>
    /// Gem id to resource id, filled by OnRefreshRedBlueData. OnRandomRefreshGem reads it so a
    /// respawned gem keeps its color.
    /// </summary>
    private Dictionary<int, int> m_StoneDic = new Dictionary<int, int>();


    /// <summary>
    /// Level reported by OnGemstoneExpFinish at step 10, used by UpdateSkillUpgradequeue at step
    /// 11.
    /// </summary>
    private int _SkillLevel = 0;
    /// <summary>
    /// One gem object and one single-slot array, reused by every OnRandomRefreshGem call.
    /// </summary>
    private gemstonedata randomdata = null;
    private gemstonedata[] randomdatas;
    /// <summary>
    /// Eight slots filled by OnRefreshData.
    /// </summary>
    private gemstonedata[] _gemstonedatas = new gemstonedata[8];
    /// <summary>
    /// When true, the next OnEatBlueGemstone advances the step once.
    /// </summary>
    private bool bEatBlueGemstone;

    /// <summary>
    /// Clears object references, timers and one-shot flags, and empties stepDic and
    /// m_WindowViewDic. It does not touch step, bAreadyBegin or bSetCurrMP; OnEnterGuide sets those
    /// itself after calling this.
    /// </summary>
    private void ResetData()
    {
        this.m_CurrConfig = null;
        this.m_NextStepObj = null;
        this.m_NextConfig = null;
        this.GuidanceTargetObj = null;
        this.CurrGuidanceObj = null;

        this.m_CarBehaviourAI = null;
        this.m_CarBehaviourOwner = null;
        this.TransparencyWall = null;
        this.effect_xinshou_jiantou02 = null;

        this.userIdLst = null;
        this.bBattleAI = false;
        this.m_UIGuidanceView = null;
        this.m_GuidanceObj = null;
        this.bOverGuidance = false;
        this._OverGuidance = 0;
        this._showguidancetime = 0;
        this._GemstoneCount = 0;
        this._steptime = 0f;
        this.bCreateOnlyOneAI = false;
        this.bRankinglistPanelItem = true;
        this._setdatatime = 0;
        this.pointindex = 0;
        this.effect_name = string.Empty;
        this.effect_xinshou_parent = null;
        this._guidanceTarget = null;
        this.bCarBack = false;
        this.bEatBlueGemstone = false;
        this.bStepSix = true;
        this.bCarOperationMgr = false;
        this.bRefreshGem = false;
        this._RefreshTime = 0;
        this._SkillLevel = 0;
        this.randomdata = null;
        this.randomdatas = null;

        this.stepDic.Clear();
        this.m_WindowViewDic.Clear();
    }

    /// <summary>
    /// Builds eight blue gems in two rows of four. Example: i = 0 gives x = -8 + 0 + 30 = 22 and z
    /// = 35; i = 5 gives x = -8 + 4 + 30 = 26 and z = 21. Each row spans x = 22, 26, 30, 34.
    /// </summary>
    private void OnRefreshData()
    {
        for (int i = 0; i < _gemstonedatas.Length; i++)
        {
            gemstonedata gemdata = new gemstonedata();
            gemdata.id = i + 1;
            gemdata.resourceid = blueGemstoneId; //蓝色魔石
            if (i < 4)
            {
                gemdata.pos_z = 35;
            }
            else
            {
                gemdata.pos_z = 21;
            }
            // i % 4 picks the column, and each column is 4 units apart.
            gemdata.pos_x = -8 + (i % 4) * 4 + 30;
            gemdata.pos_y = CommonDefines._carposition_y;
            _gemstonedatas[i] = gemdata;
        }
    }

    /// <summary>
    /// Fills the array it is given in place and returns it. Ids start at 100, even indexes are red
    /// and odd ones are blue, and each color is recorded in m_StoneDic.
    /// </summary>
    private gemstonedata[] OnRefreshRedBlueData(gemstonedata[] gemstonedatas)
    {
        for (int i = 0; i < gemstonedatas.Length; i++)
        {
            gemstonedata gemdata = new gemstonedata();
            gemdata.id = i + 100;
            if (i % 2 == 0)
            {
                gemdata.resourceid = redGemstoneId;//红色魔石
            }
            else
            {
                gemdata.resourceid = blueGemstoneId;//蓝色魔石
            }

            // Rows of four: i 0–3 sit at z = 15, and the formula gives 22 for i 4–7, 29 for i 8–11
            // and 36 for i 12–15.
            if (i < 4)
            {
                gemdata.pos_z = 15;
            }
            else
            {
                gemdata.pos_z = 7 * (i / 4 - 1) + 22;
            }

            // Overwriting keeps the most recent color when the same id is refreshed again.
            if (m_StoneDic.ContainsKey(gemdata.id))
            {
                m_StoneDic[gemdata.id] = gemdata.resourceid;
            }
            else
            {
                m_StoneDic.Add(gemdata.id, gemdata.resourceid);
            }

            // Columns sit at x = 50, 54, 58 and 62.
            gemdata.pos_x = (i % 4) * 4 + 50;
            gemdata.pos_y = CommonDefines._carposition_y;
            gemstonedatas[i] = gemdata;
        }
        return gemstonedatas;
    }

    /// <summary>
    /// Arms bEatBlueGemstone first, so the next OnEatBlueGemstone advances the step, then sends the
    /// eight blue gems from OnRefreshData.
    /// </summary>
    private void OnRefreshGemstone()
    {
        this.bEatBlueGemstone = true;
        this.OnRefreshData();
        this._GemstoneCount = _gemstonedatas.Length;
        GuideMessage.Instance.RefreshGemstone(_gemstonedatas);
    }







    # region 引导初始化
    //角色登陆成功，开始引导
    public void OnEnterGuide()
    {
        // Once per login: a relogin from the empty scene (UISceneEmptyCtrl) clears balreadyLogin.
        if (this.balreadyLogin)
        {
            // Ignores repeated calls while balreadyLogin is set.
            return;
        }
        // Set before any other work, so a call made during the setup below returns at once.
        this.balreadyLogin = true;


        // ResetData runs before the fields below are set, so these values are not cleared again.
        this.ResetData();
        this.step = 0;
        this.bAreadyBegin = false;
        this.bSetCurrMP = true;
        // Clearing this starts Update and the callbacks.
        StopGuidance = false;
        this.bStepSix = true;
        // Blocks touch input until a step's target carries a TouchZone or CloseAllGuidanceView
        // releases it.
        TouchZone.bStopTouch = true;


        //引导模式的战斗类型
        CoreGame.Instance.GameMode = battletype.BATTLETYPE_GUIDEMODE;
        // Battle setup runs after GameMode is set to guide mode.
        CreateGuideData();
    }

    /// <summary>
    /// Applies the car and role to the client player before its battle data is built.
    /// </summary>
    private void SetClientPlayer(int carId, int roleId)
    {
        CoreGame.Instance.ClientPlayerInstance.SetCarID(carId);
        CoreGame.Instance.ClientPlayerInstance.SetRoleID(roleId);

    }

    /// <summary>
    /// The order matters: the map id is set before EnterBattle, the car data is initialised after
    /// entering, and the scene load callback then calls StartLoadBattleResource to initialise the
    /// game logic.
    /// </summary>
    private void CreateGuideData()
    {
        BumperCarAttribute itemOwner = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(m_carId);
        this.SetClientPlayer(carId: m_carId, roleId: itemOwner.role);
        battledata[] battledataloc = new battledata[1];

        // Team 1 with ai 0 at (16, 34) and angle 110, the same point and angle that step 6 uses to
        // put the car back.
        battledataloc[0] = GetBattledata(itemOwner, CoreGame.Instance.ClientPlayerInstance.playerID, m_carId, 1, 0, 16, 34, 110);

        // Set before EnterBattle and passed to the scene load, which reads the same value.
        CoreGame.Instance.MapID = 100005;
        CoreGame.Instance.EnterBattle();
        CoreGame.Instance.GameLogicInstance.InitCarData(battledataloc);
        SceneMgr.Instance.LoadToGuidanceScene(CoreGame.Instance.MapID, new SceneMgr.SceneFinishCallBack(this.loadGuideSceneFinishCallBack), new ParamData(battledataloc));
    }


    //创建AI假人
    private void CreateAICarData(int count)
    {
        // Builds count AI cars with ids 100001, 100002 and so on on team 0 with ai 1. Example for
        // count 2: positions (35, 28) and (37, 30). The ids go into a fresh userIdLst.
        BumperCarAttribute item = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(m_enemycarId);
        battledata[] AIbattledataloc = new battledata[count];
        userIdLst = new List<int>();
        for (int i = 0; i < AIbattledataloc.Length; i++)
        {
            AIbattledataloc[i] = GetBattledata(item, 100000 + (i + 1), m_enemycarId, 0, 1, 35 + i * 2, 28 + i * 2, 0);
            userIdLst.Add(AIbattledataloc[i].playerid);
        }
        CoreGame.Instance.GameLogicInstance.AppendCarData(AIbattledataloc);
    }

    /// <summary>
    /// Builds one AI car with id 100000, outside the batch range from CreateAICarData. Its id is
    /// kept in _aiuserId so Update can fetch its behaviour later.
    /// </summary>
    private void CreateOnlyOneAICarData()
    {
        BumperCarAttribute item = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(m_enemycarId);
        battledata[] AIbattledataloc = new battledata[1];
        AIbattledataloc[0] = GetBattledata(item, 100000, m_enemycarId, 0, 1, 31.06f, 28.52f, -70);
        this._aiuserId = AIbattledataloc[0].playerid;
        CoreGame.Instance.GameLogicInstance.AppendCarData(AIbattledataloc);
    }

    /// <summary>
    /// Copies role, HP, MP and speed from the attribute row, sets fixed ranges and cooldown, and
    /// sets ownerid to the client player for every car.
    /// </summary>
    private battledata GetBattledata(BumperCarAttribute attribute, int playerId, int carId, int team, int ai, float pos_x, float pos_z, int angle)
    {
        string text = "   ";
        battledata result = new battledata();
        result.playerid = playerId;
        result.carid = carId;
        result.team = team;
        result.ai = ai;

        result.username = text;
        // The length is taken from the string, so it always matches the name.
        result.usernamelength = (uint)result.username.Length;
        result.pos_x = pos_x;
        result.pos_z = pos_z;
        result.angle = angle;
        result.ownerid = CoreGame.Instance.ClientPlayerInstance.playerID;
        result.roleid = attribute.role;
        result.maxhp = attribute.baseHP;
        result.maxmp = attribute.baseMP;
        result.speed = (int)attribute.baseVel;
        // These four values are the same for every car, whatever its attribute row says.
        result.SprintRange = 20;
        result.BulletHurtRange = 6;
        result.SkillAttackRange = 8;
        result.SkillCDTime = 6f;
        string skils = attribute.skills;
        // Reads at most 12 comma-separated ints and zero-fills the rest. Example: "5,7" gives [5,
        // 7, 0, …, 0]. Entries past the twelfth are dropped, and int.Parse throws on any entry
        // that is not a number.
        string[] array = skils.Split(',');
        int[] skills_0 = new int[12];
        for (int i = 0; i < skills_0.Length; i++)
        {
            if (i < array.Length)
            {
                int num = int.Parse(array[i]);
                skills_0[i] = num;
            }
            else
            {
                skills_0[i] = 0;
            }
        }
        result.skills = skills_0;
        return result;
    }


    /// <summary>
    /// Scene load callback; it ignores the param and starts the battle logic.
    /// </summary>
    private void loadGuideSceneFinishCallBack(ParamData _paramData)
    {
        this.StartLoadBattleResource();
    }

    public void StartLoadBattleResource()
    {
        // bAreadyBegin ensures GameLogicInstance.Init runs once per run; OnEnterGuide resets it.
        if (!this.bAreadyBegin)
        {
            CoreGame.Instance.GameLogicInstance.Init();
        }
        this.bAreadyBegin = true;
    }
    #endregion

    #region 开始引导
    /// <summary>
    /// Does nothing once the view exists. ResetData nulls m_GuidanceObj, so each run builds the
    /// view once. The view must be opened before registration, because step 1's target is its
    /// ConfirmBtn.
    /// </summary>
    public void OnStartGuide(Transform Container_Center)
    {
        if (this.m_GuidanceObj == null)
        {
            // Parent for the step markers that LoadCarAssetCallBack spawns.
            this.TransparencyWall = (UnityEngine.Object.Instantiate(Resources.Load("OtherPrefabs/TransparencyWall")) as GameObject);


            this.OpenUIGuidanceView(Container_Center);
            //注冊窗口
            Instance.OnRegisterWindowView(UIASSETS_ID.UIGuidanceView, this.m_UIGuidanceView);
            //注册委托
            this.m_UIGuidanceView.OnConfirmCallBack = new Action<GameObject>(this.OnConfirmCallBack);
            this.OnRegisterGuidanceObj();
            // Moves from step 0 to step 1. ResetData zeroed _steptime, so the debounce does not
            // block this call.
            this.UpdateGuidanceStep(CurrGuidanceObj, 0, true);
            //在空中创建一个起始点
            this.CreateGuidedMissileEffect(203);

            //友盟统计
            UmengAnalytics.OnStartGuide();
        }
    }

    /// <summary>
    /// Instantiates the prefab under the given container with identity local transform and caches
    /// its UIGuidanceView component.
    /// </summary>
    private void OpenUIGuidanceView(Transform Container_Center)
    {
        GameObject winObj = UnityEngine.Object.Instantiate(Resources.Load("UI/UIGuidanceView")) as GameObject;
        this.m_GuidanceObj = winObj;

        this.m_GuidanceObj.transform.parent = Container_Center;
        this.m_GuidanceObj.transform.localPosition = Vector3.zero;
        this.m_GuidanceObj.transform.localRotation = Quaternion.identity;
        this.m_GuidanceObj.transform.localScale = Vector3.one;

        this.m_UIGuidanceView = winObj.GetComponent<UIGuidanceView>();
    }

    /// <summary>
    /// Hides every guidance panel, turns the battle buttons and both operate sides back on,
    /// releases touch input, and unlocks the owner car if one is held.
    /// </summary>
    private void CloseAllGuidanceView()
    {
        if (this.effect_xinshou_parent != null)
        {
            // Removes the arrow trail together with all its children.
            UnityEngine.Object.Destroy(this.effect_xinshou_parent);
        }

        this.m_UIGuidanceView.SetDialogBox(false, 0);
        this.m_UIGuidanceView.SetPointTo(false);
        this.m_UIGuidanceView.SetOperateExplain(false);
        this.m_UIGuidanceView.Setshade(false);

        UISingleton<BattleCtrl>.Instance.SetBtnMomentMove(true);
        UISingleton<BattleCtrl>.Instance.SetBtnSpecialSkill(true);
        UISingleton<BattleCtrl>.Instance.SetBtnBackOff(true);
        this.m_UIGuidanceView.SetLeftOperate(true);
        this.m_UIGuidanceView.SetRightOperate(true);

        TouchZone.bStopTouch = false;

        if (this.m_CarBehaviourOwner != null)
        {
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(true);
        }
    }

    /// <summary>
    /// Nulling m_CarBehaviourAI while bCreateOnlyOneAI is true makes Update fetch the step 7 AI by
    /// _aiuserId again and re-run SetAIBaseCarData, which re-marks it with effect 201. The two new
    /// cars fill userIdLst for the ending check.
    /// </summary>
    private void OnStartBattleToAI()
    {
        this.m_CarBehaviourAI = null;
        this.bCreateOnlyOneAI = true;
        this.CreateAICarData(2);

        this.CloseAllGuidanceView();
    }

    # endregion


    # region 执行引导

    /// <summary>
    /// 下一步引导
    /// </summary>
    /// <param name="previousObj">当前正在执行的对象</param>
    /// <param name="_showtime">延迟执行时间</param>
    /// <param name="immediately">是否需要将当前正在执行完毕的对象闭合</param>
    private void UpdateGuidanceStep(GameObject previousObj = null, float _showtime = 0, bool immediately = true)
    {
        // Drops calls made within 0.5 s of the last advance. Example: an advance at t = 10.0 sets
        // _steptime to 10.5, so a second trigger at 10.3 returns without changing step.
        if (Time.time < _steptime)
        {
            return;
        }
        _steptime = Time.time + 0.5f;

        // The step rises before the config lookup, so a missing config still leaves step on the
        // new value.
        this.step++;
        GuidanceConfig item = SingletonTable<GuidanceConfigManager>.Instance.GetItem(this.step);
        // A missing config or step 14 ends the scripted part. Step stays at 14, which OnTargetDie
        // tests.
        if (null == item || this.step == 14)
        {
            //引导结束，引导不需要的UI关闭掉
            //当点击最后一个引导物体，如果引导物体是按钮，该认为点击后，代码确认不执行任何操作
            //比如新手选车界面的界面导航---》选车界面中，开启按钮响应，当时也不执行任何处理

            OnStartBattleToAI();
            return;
        }

        // Undoes SetPointToPosition. The finished target goes back to GuidanceParent's parent,
        // which was its own original parent, and GuidanceParent and PointTo return to UIRoot.
        if (previousObj != null)
        {
            //将上一个完成的物体闭合
            previousObj.transform.parent = this.m_UIGuidanceView.GuidanceParent.parent;
            this.m_UIGuidanceView.GuidanceParent.parent = this.m_UIGuidanceView.UIRoot.transform;
            this.m_UIGuidanceView.PointTo.transform.parent = this.m_UIGuidanceView.UIRoot.transform;
            // Disabling and re-enabling runs OnDisable and OnEnable on the object's components
            // after the reparent.
            previousObj.SetActive(false);
            previousObj.SetActive(true);
        }

        Debug.LogError("UIGuidanceMgr:  step = " + this.step);
        this.m_CurrConfig = item;

        // Display is deferred. Update calls OnShowCurrGuidance once Time.time passes this value,
        // and the call order is m_CurrConfig first, then the flag.
        _showguidancetime = Time.time + _showtime;
        this.bNextGuidance = true;
    }


    private void OnShowCurrGuidance(GuidanceConfig config)
    {
        // Cleared first so Update shows each step only once.
        this.bNextGuidance = false;
        _guidanceTarget = null;

        UmengAnalytics.GuideEvent(this.step);
        if (this.step == 2)
        {
            // Step 2 sets a guidance velocity on the player's car. This needs the owner car
            // already captured by Update.
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetGuidanceVelocity(7, 10f);
        }
        // Step 3 starts the game, unlocks control, forces touch operation and spawns the first
        // step marker; reaching it advances via OnReachTargetObj.
        if (this.step == 3)
        {
            CoreGame.Instance.GameLogicInstance.SetGameBegin(true);
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(true);
            this.m_UIGuidanceView.SetLeftOperate(true);
            this.m_UIGuidanceView.SetRightOperate(true);
            this.SetTouchMode();
            this.CreateGuidanceTargetObj();
        }

        // Step 4 spawns the next marker from targetPositions.
        if (this.step == 4)
        {
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(true);
            this.m_UIGuidanceView.SetLeftOperate(true);
            this.m_UIGuidanceView.SetRightOperate(true);
            this.CreateGuidanceTargetObj();
        }
        // Step 5 enables the back-off button; OnCarBack drives the advance.
        if (this.step == 5)
        {
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(true);
            this.m_UIGuidanceView.OnStopFlicker();
            UISingleton<BattleCtrl>.Instance.SetBtnBackOff(true);
        }
        // Step 6 locks control, clears both reverse flags and puts the car back at birthPoint
        // facing 110, its spawn point.
        if (this.step == 6)
        {
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(false);
            CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.SetGuideStartReverse(false);
            CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.SetBackCarReverse(false);
            this.m_UIGuidanceView.SetLeftOperate(false);
            this.m_UIGuidanceView.SetRightOperate(false);
            UISingleton<BattleCtrl>.Instance.SetBtnBackOff(false);

            this.m_CarBehaviourOwner.SetGuideObjPosition(this.birthPoint, 110f);
            this.m_CarBehaviourOwner.m_CarOwner.OnGuideUse(this.birthPoint, 110f);
        }
        // Step 7 refills HP and MP to their maximum, sets hurt 100, and spawns the single AI if
        // none is held. A collision made with a normal attack advances this step.
        if (this.step == 7)
        {
            this.m_UIGuidanceView.SetLeftOperate(true);
            this.m_UIGuidanceView.SetRightOperate(true);
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(false);
            GuideMessage.Instance.SetHurtValue(100);

            CarEventLogic car = CoreGame.Instance.GameLogicInstance.GetCar(this.m_CarBehaviourOwner.playerId);
            CoreGame.Instance.GameLogicInstance.UpdateCarLiftData(this.m_CarBehaviourOwner.playerId, car.CarData.maxhp, car.CarData.maxmp, 0);
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetRecoverNormalData();

            UISingleton<BattleCtrl>.Instance.SetBtnMomentMove(true);

            if (this.m_CarBehaviourAI == null)
            {
                this.bCreateOnlyOneAI = true;
                this.CreateOnlyOneAICarData();
            }
        }


        // Step 8 sets hurt 500. A skill hit on another car or a death advances it.
        if (this.step == 8)
        {
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(false);
            GuideMessage.Instance.SetHurtValue(500);
            UISingleton<BattleCtrl>.Instance.SetTouchMoment(false);
            UISingleton<BattleCtrl>.Instance.SetBtnSpecialSkill(true);
        }

        if (this.step == 9)
        {
            this.m_UIGuidanceView.SetLeftOperate(false);
            this.m_UIGuidanceView.SetRightOperate(false);
            UISingleton<BattleCtrl>.Instance.SetTouchMoment(true);
            UISingleton<BattleCtrl>.Instance.SetBtnMomentMove(false);
            UISingleton<BattleCtrl>.Instance.SetBtnSpecialSkill(false);
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(false);
        }

        // Step 10 shows the experience UI and schedules the red and blue gem wave 0.8 s later.
        // OnGemstoneExpFinish advances it.
        if (this.step == 10)
        {
            this.m_UIGuidanceView.SetLeftOperate(true);
            this.m_UIGuidanceView.SetRightOperate(true);
            UISingleton<BattleCtrl>.Instance.SetBtnMomentMove(true);
            UISingleton<BattleCtrl>.Instance.SetBtnSpecialSkill(true);
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(false);
            UISingleton<BattleCtrl>.Instance.SetExpObjGameObject(true);
            UISingleton<BattleCtrl>.Instance.SetBtnBackOff(true);
            this.SetRefreshGem();
        }

        if (this.step == 11)
        {
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(false);
        }


        // Step 12 shows the passive skill widget. OnReleaseSkillsFinish advances it.
        if (this.step == 12)
        {
            this.m_UIGuidanceView.SetPassiveSkillWidget(true);
            UISingleton<BattleCtrl>.Instance.SetTouchMoment(false);
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(false);
        }

        // Step 13 locks every button and both operate sides.
        if (this.step == 13)
        {
            this.m_UIGuidanceView.SetLeftOperate(false);
            this.m_UIGuidanceView.SetRightOperate(false);
            this.m_UIGuidanceView.SetPassiveSkillWidget(false);

            UISingleton<BattleCtrl>.Instance.SetTouchMoment(true);
            UISingleton<BattleCtrl>.Instance.SetBtnMomentMove(false);
            UISingleton<BattleCtrl>.Instance.SetBtnSpecialSkill(false);
            UISingleton<BattleCtrl>.Instance.SetBtnBackOff(false);
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(false);
        }
        // Always zero here, so the pointer lands exactly on the target's local position.
        Vector3 Offset = Vector3.zero;
        if (config != null)
        {
            // GuidanceType 1 shows the dialog and image panel, 2 shows explanation text with the
            // pointer, and any other value shows the text without the pointer.
            if (config.GuidanceType == 1)
            {
                ExplainImgGuidance(config);
            }
            else if (config.GuidanceType == 2)
            {
                //文字指示
                PointToGuidance(config, true);
            }
            else
            {
                PointToGuidance(config, false);
            }
        }

        // Update registered the target under this step number earlier with childstep 0. When no
        // target was registered, the pointer is hidden.
        GameObject newguideobj = GetGuideObj(this.step, 0);
        if (newguideobj != null)
        {
            // Touch input is allowed only when the target itself is a TouchZone.
            if (newguideobj.GetComponent<TouchZone>() != null)
            {
                TouchZone.bStopTouch = false;
            }
            else
            {
                TouchZone.bStopTouch = true;

            }

            this.CurrGuidanceObj = newguideobj;

            this.SetPointToPosition(newguideobj, Offset);
        }
        else
        {
            CurrGuidanceObj = null;
            //说明该操作没有绑定任何物体，直接跳过
            this.SetPointTo(false);
        }

        // Runs after the target is set, so step 11 hides the explanation and queues the skill
        // upgrade using the level saved at step 10.
        if (this.step == 11)
        {
            this.m_UIGuidanceView.SetOperateExplain(false);
            this.UpdateSkillUpgradequeue();
        }

        // Prefetches step + 1. Nulling m_NextStepObj lets Update resolve and register its target.
        this.m_NextConfig = SingletonTable<GuidanceConfigManager>.Instance.GetItem((this.step + 1));
        this.m_NextStepObj = null;
    }
    #endregion


    #region Update逻辑

    public void Update()
    {
        // Checked before anything else, so a stopped tutorial does no per-frame work.
        if (StopGuidance)
        {
            return;
        }
        if (CoreGame.Instance.GameLogicInstance == null)
        {
            return;
        }

        this.OnOverGuidance();
        this.SetEffect_xinshou_jiantou02(_guidanceTarget);
        if (this.bRefreshGem && Time.time > this._RefreshTime)
        {
            this.OnRefreshRedBlueGemstone();
        }
        this.OnRefreshGemLater();

        // Shows the pending step once its delay has passed.
        if (this.bNextGuidance && Time.time > _showguidancetime)
        {
            this.OnShowCurrGuidance(m_CurrConfig);
        }
        // Resolves the next step's target from its config while no target is held yet. A failed
        // lookup is retried on every frame.
        if (this.m_NextStepObj == null && this.m_NextConfig != null && this.m_NextConfig.UIButton != null && this.m_NextConfig.UIButton != string.Empty && this.m_NextConfig.UIButton != string.Empty)
        {
            // The joystick entry is never resolved, so that step gets no target and its pointer is
            // hidden.
            if (this.m_NextConfig.UIButton == "ETCJoystick")
            {
                //虚拟摇杆先忽略
                this.m_NextStepObj = null;
            }
            else
            {
                this.m_NextStepObj = this.GetTarget((UIASSETS_ID)this.m_NextConfig.UISystem, this.m_NextConfig.UIButton);
            }

            if (this.m_NextStepObj != null)
            {
                // Registered under step + 1 before that step becomes current. Clearing
                // m_NextConfig stops the lookup from repeating.
                RegisterGuidance((short)(this.step + 1), m_NextStepObj, -1);
                this.m_NextConfig = null;
            }
        }
        // Captures the owner car's behaviour on the first frame it exists.
        if (CoreGame.Instance.GameLogicInstance.CarOwner != null && this.m_CarBehaviourOwner == null)
        {
            this.m_CarBehaviourOwner = CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour;
            bCarOperationMgr = true;
        }
        // Runs once, on the first frame the operation manager exists: it locks the car and sets
        // the starting MP.
        if (this.bCarOperationMgr && this.m_CarBehaviourOwner != null && this.m_CarBehaviourOwner.m_CarOperationMgr != null)
        {
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(false);

            this.SetOwnCarCurrMP(); 
            bCarOperationMgr = false;
        }



        if (this.bCarBack && Time.time > _CarBackTime)
        {
            this.UpdateGuidanceStep(CurrGuidanceObj, 0.2f, true);
            bCarBack = false;
        }


        // Example: a car at (30, 0, 32) and a marker at (34, 0, 34) are about 4.47 apart, so
        // nothing happens until the distance falls below 4.
        if (this.m_CarBehaviourOwner != null && this.GuidanceTargetObj != null)
        {
            float dis = Vector3.Distance(this.m_CarBehaviourOwner.CarGameObj.transform.position, this.GuidanceTargetObj.transform.position);
            if (dis < 4f)
            {
                // OnReachTargetObj destroys and nulls the marker, so this fires once for each
                // marker.
                this.OnReachTargetObj();
            }
        }

        //初始化单个AI的数据
        if (m_CarBehaviourAI == null && bCreateOnlyOneAI)
        {
            // Re-armed on every frame while the behaviour is still null, so the 0.4 s delay counts
            // from the frame it is found.
            _setdatatime = Time.time + 0.4f;

            m_CarBehaviourAI = CoreGame.Instance.GameLogicInstance.GetCar(_aiuserId).m_CarBehaviour;
        }

        // Keeps the AI locked on every frame until the delay passes, then marks it.
        if (this.m_CarBehaviourAI != null && bCreateOnlyOneAI && m_CarBehaviourAI.m_CarOperationMgr != null)
        {
            //设置单个AI数据
            this.SetAIBaseCarData();
        }

        //创建多个AI的数据
        this.SetAIMoreCarData();


        // Runs once, after the battle view has appeared.
        if (UISingleton<BattleCtrl>.Instance.m_UIBattleView != null && bRankinglistPanelItem)
        {
            UISingleton<BattleCtrl>.Instance.SetTouchModeExplain(false);
            this.SetNewEasyTouchRoot(false);
            this.bRankinglistPanelItem = false;
        }
    }



    #endregion

    #region 刷新魔石
    /// <summary>
    /// Sets a 0.8 s delay before the red and blue wave.
    /// </summary>
    private void SetRefreshGem()
    {
        this.bRefreshGem = true;
        _RefreshTime = Time.time + 0.8f;
    }

    private void OnRefreshRedBlueGemstone()
    {
        // Sixteen gems, laid out by OnRefreshRedBlueData.
        gemstonedata[] gemdatas = new gemstonedata[16];
        _GemstoneCount += gemdatas.Length;
        GuideMessage.Instance.RefreshGemstone(OnRefreshRedBlueData(gemdatas));
        this.bRefreshGem = false;
        this.bRefreshGemLater = true;
        this._RefreshGemLaterTime = Time.time + 0.2f;
    }

    private void OnRefreshGemLater()
    {
        if (this.bRefreshGemLater && Time.time > this._RefreshGemLaterTime)
        {
            // Unlocks the player's car 0.2 s after the wave, so it stays still while the gems
            // appear.
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(true);
            this.bRefreshGemLater = false;
        }
    }

    /// <summary>
    /// Respawns one gem at a random spot: integer x in [0, 60) and z in [0, 38). An id not found in
    /// m_StoneDic keeps the resourceid left from the previous call, because the same object is
    /// reused.
    /// </summary>
    public void OnRandomRefreshGem(int stoneid)
    {
        if (this.randomdata == null)
        {
            this.randomdata = new gemstonedata();
            this.randomdatas = new gemstonedata[1];
        }

        this.randomdata.id = stoneid;

        if (m_StoneDic.ContainsKey(stoneid))
        {
            this.randomdata.resourceid = m_StoneDic[stoneid];
        }
        this.randomdata.pos_x = UnityEngine.Random.Range(0, 60);
        this.randomdata.pos_y = CommonDefines._carposition_y;
        this.randomdata.pos_z = UnityEngine.Random.Range(0, 38);
        this.randomdatas[0] = this.randomdata;
        GuideMessage.Instance.RefreshGemstone(this.randomdatas);
    }
    #endregion

    #region 设置AI数据
    /// <summary>
    /// Keeps the AI locked. After _setdatatime it becomes the arrow target, gets effect 201
    /// attached, and clears bCreateOnlyOneAI so this stops.
    /// </summary>
    private void SetAIBaseCarData()
    {
        this.m_CarBehaviourAI.m_CarOperationMgr.SetCanOperation(false);
        if (Time.time > _setdatatime)
        {
            _guidanceTarget = m_CarBehaviourAI.CarGameObj;
            CreateGuidedMissileEffect(201);
            this.bCreateOnlyOneAI = false;
        }
    }

    /// <summary>
    /// Until every id in userIdLst has a ready behaviour, it collects new ones into battleLstAI.
    /// Once the counts match, it sets each car's guidance velocity and hurt 200 once and sets
    /// bBattleAI.
    /// </summary>
    private void SetAIMoreCarData()
    {
        if (this.bBattleAI)
        {
            return;
        }

        if (this.userIdLst == null)
        {
            return;
        }

        if (this.userIdLst.Count == this.battleLstAI.Count)
        {
            for (int i = 0; i < this.battleLstAI.Count; i++)
            {
                this.battleLstAI[i].m_CarOperationMgr.SetGuidanceVelocity(5, 10f);
            }
            this.bBattleAI = true;

            GuideMessage.Instance.SetHurtValue(200);
        }
        else
        {
            for (int i = 0; i < this.userIdLst.Count; i++)
            {
                CarBehaviour car = CoreGame.Instance.GameLogicInstance.GetCar(userIdLst[i]).m_CarBehaviour;
                if (car != null && car.m_CarOperationMgr != null)
                {
                    // Skips cars already collected on earlier frames, so each id is added once.
                    if (!this.contain(userIdLst[i]))
                    {
                        this.battleLstAI.Add(car);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Linear search of battleLstAI by playerId.
    /// </summary>
    private bool contain(int playerId)
    {
        for (int i = 0; i < this.battleLstAI.Count; i++)
        {
            if (playerId == this.battleLstAI[i].playerId)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region 引导步骤会调与回调
    private void OnReachTargetObj()
    {
        if (StopGuidance)
        {
            return;
        }
        // The step is advanced before the marker is destroyed, while CurrGuidanceObj still points
        // at the current target.
        this.UpdateGuidanceStep(CurrGuidanceObj, 0.5f, true);

        UnityEngine.Object.Destroy(this.GuidanceTargetObj);

        // Unloads the bundle named by effect_name. Any later effect request will have replaced
        // that name.
        AssetInfoMgr.Instance.DeleteAssetBundle(effect_name, true);

        GuidanceTargetObj = null;
    }
    /// <summary>
    /// 引导完成回调
    /// </summary>
    /// <param name="obj"></param>
    public void OnReceiveClickEvent(GameObject obj)
    {
        this.OnGuidanceClickEvent(obj);
    }

    /// <summary>
    /// 侧重回调
    /// </summary>
    /// <param name="obj"></param>
    public void OnConfirmCallBack(GameObject obj)
    {
    }

    /// <summary>
    /// Only acts at step 5, and only once per run thanks to bStepSix. Update advances the step 1 s
    /// later with a 0.2 s delay.
    /// </summary>
    public void OnCarBack()
    {
        if (StopGuidance)
        {
            return;
        }
        if (this.step == 5)
        {
            if (bStepSix)
            {
                bCarBack = true;
                _CarBackTime = Time.time + 1.0f;
                bStepSix = false;
            }
        }
    }

    /// <summary>
    /// At step 10 it saves the reached level for step 11 and advances.
    /// </summary>
    public void OnGemstoneExpFinish(int level)
    {
        if (StopGuidance)
        {
            return;
        }
        if (this.step == 10)
        {
            this._SkillLevel = level;
            this.UpdateGuidanceStep(CurrGuidanceObj, 0.5f, true);
        }
    }

    /// <summary>
    /// Queues the upgrade choices for the level saved at step 10 and plays the upgrade effect on
    /// the player's car.
    /// </summary>
    private void UpdateSkillUpgradequeue()
    {
        if (StopGuidance)
        {
            return;
        }
        int[] lvupskills = new int[] { 901, 902, 903 };
        SkillUpgradequeue.Instance.AddOpenUpgrade(this._SkillLevel, lvupskills);//冲刺、加速、位移
        CoreGame.Instance.GameLogicInstance.PlayupgradeEffect(CoreGame.Instance.ClientPlayerInstance.playerID);

    }



    /// <summary>
    /// Every level-up after step 11 queues the same upgrade choices for the new level.
    /// </summary>
    public void UpdateSkillUpgrade(int level)
    {
        if (StopGuidance)
        {
            return;
        }
        if (this.step > 11)
        {
            int[] lvupskills = new int[] { 901, 902, 903 };
            SkillUpgradequeue.Instance.AddOpenUpgrade(level, lvupskills);//技能升级
            CoreGame.Instance.GameLogicInstance.PlayupgradeEffect(CoreGame.Instance.ClientPlayerInstance.playerID);
        }


    }

    /// <summary>
    /// Advances from step 11 once the upgrade is done.
    /// </summary>
    public void OnSkillUpgradeFinish()
    {
        if (StopGuidance)
        {
            return;
        }
        if (this.step == 11)
        {
            this.UpdateGuidanceStep(CurrGuidanceObj, 0.5f, true);
        }
    }

    /// <summary>
    /// Advances from step 12 after a 2 s delay.
    /// </summary>
    public void OnReleaseSkillsFinish()
    {
        if (StopGuidance)
        {
            return;
        }
        if (this.step == 12)
        {
            this.UpdateGuidanceStep(CurrGuidanceObj, 2.0f, true);
        }
    }



    /// <summary>
    /// 碰撞汽车的回调
    /// </summary>
    /// <param name="other">Other.</param>
    public void OnBeforeCollisionEnter(Collision collision)
    {
        if (StopGuidance)
        {
            return;
        }
        // Only collisions with objects carrying CarEvent count.
        CarEvent carEvent = collision.transform.GetComponent<CarEvent>();
        if (carEvent != null)
        {
            if (this.step == 7)
            {
                // At step 7 only a collision during a normal attack counts.
                if (!this.m_CarBehaviourOwner.m_CarOperationMgr.bNormalAttack)
                {
                    return;
                }
                // The current target must be registered under the current step for this to
                // advance.
                bool exec = this.ExecuteGuidanceStep(CurrGuidanceObj);
                if (exec)
                {
                    if (CurrGuidanceObj.GetComponent<TouchZone>() != null)
                    {
                        TouchZone.bStopTouch = false;
                    }
                    this.UpdateGuidanceStep(CurrGuidanceObj, 0.2f, true);
                }
            }
        }
    }

    public void OnSkillBeAttack(ZalviTix.s2c_syn_beattack msg)
    {
        if (StopGuidance)
        {
            return;
        }
        // Hits on the player's own car are ignored; only hits on other cars count.
        if (msg.userid == CoreGame.Instance.ClientPlayerInstance.playerID)
        {
            //自己被攻击
            return;
        }
        // Whichever event reaches step 8 first, a hit here or a death in OnTargetDie, advances it
        // immediately. The later event then sees step 9.
        if (this.step == 8)
        {
            bool exec = this.ExecuteGuidanceStep(CurrGuidanceObj);
            if (exec)
            {
                if (CurrGuidanceObj.GetComponent<TouchZone>() != null)
                {
                    TouchZone.bStopTouch = false;
                }
                this.UpdateGuidanceStep(CurrGuidanceObj, 0.2f, true);
            }
        }
    }
    //目标死亡
    public void OnTargetDie(int userid)
    {
        // After step 14, once the final ids are all removed, the ending panel is scheduled for 3 s
        // later.
        if (StopGuidance)
        {
            return;
        }
        //最后一批AI检测，减1，为0，结束引导
        if (this.step == 14 && this.userIdLst != null)
        {
            // Unknown ids are ignored, so a death reported twice removes an id only once.
            if (this.userIdLst.Contains(userid))
            {
                this.userIdLst.Remove(userid);
            }
            if (this.userIdLst.Count == 0)
            {
                this.bOverGuidance = true;
                this._OverGuidance = Time.time + 3f;
            }
        }

        if (this.step == 8)
        {
            // Step 8 can also advance on a death, here with a 2 s delay.
            this.UpdateGuidanceStep(CurrGuidanceObj, 2f, true);

        }

    }


    /// <summary>
    /// Runs once when due. It locks the car, shows the config keyed 99 as an image dialog, and
    /// replaces the confirm button's click handler with OnOverGuidanceToMain.
    /// </summary>
    private void OnOverGuidance()
    {
        if (this.bOverGuidance && Time.time > this._OverGuidance)
        {
            UISingleton<BattleCtrl>.Instance.SetBtnMomentMove(false);
            UISingleton<BattleCtrl>.Instance.SetBtnSpecialSkill(false);
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(false);
            GuidanceConfig OverItem = SingletonTable<GuidanceConfigManager>.Instance.GetItem(99);

            this.ExplainImgGuidance(OverItem);
            UIEventListener.Get(this.m_UIGuidanceView.ConfirmBtn).onClick = OnOverGuidanceToMain;
            this.bOverGuidance = false;

        }
    }
    public void OnOverGuidanceToMain(GameObject obj)
    {
        // Set first, so Update and the guarded callbacks return early from here on.
        StopGuidance = true;

        //友盟统计
        UmengAnalytics.OnFinishGuide();
        CoreGame.Instance.ExitBattle(CoreGame.Instance.GameLogicInstance.CarOwner.CarData.playerid);

        // Runs last, because ExitBattle above still reads CarOwner from the game logic.
        this.ResetData();
    }

    /// <summary>
    /// Unlocks car control when the skill button is pressed at steps 7, 8 and 12, the steps that
    /// wait for a skill or attack.
    /// </summary>
    public void OnClickSkillBtn()
    {
        if (StopGuidance)
        {
            return;
        }
        if (this.step == 7)
        {
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(true);
        }

        if (this.step == 8)
        {
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(true);
        }

        if (this.step == 12)
        {
            this.m_CarBehaviourOwner.m_CarOperationMgr.SetCanOperation(true);
        }
    }

    public void OnDetectionMp()
    {
    }

    public void OnSprintFinish()
    {
    }

    /// <summary>
    /// Advances once after OnRefreshGemstone has armed the flag.
    /// </summary>
    public void OnEatBlueGemstone()
    {
        if (this.bEatBlueGemstone)
        {
            this.UpdateGuidanceStep(CurrGuidanceObj, 0.5f, true);
            this.bEatBlueGemstone = false;
        }
    }

    #endregion

    #region 操作锁定
    /// <summary>
    /// 通过引导阶段获取出其对应的gameobj数据
    /// </summary>
    /// <returns>The guide object.</returns>
    /// <param name="step">Step.</param>
    private GameObject GetGuideObj(int step, int childstep)
    {
        // Returns null when the step has no registered targets.
        GameObject _objstep = null;

        if (stepDic.ContainsKey(step))
        {
            List<GuidanceStep> lst = this.stepDic[step];
            _objstep = GetObj(lst, childstep);
        }
        return _objstep;
    }

    /// <summary>
    /// Scans the whole list, so the last entry with a matching child step wins.
    /// </summary>
    private GameObject GetObj(List<GuidanceStep> lst, int _childstep)
    {
        GameObject obj = null;
        for (int i = 0; i < lst.Count; i++)
        {
            if (lst[i].childstep == _childstep)
            {
                obj = lst[i].obj;
            }
        }
        return obj;
    }

    /// <summary>
    /// Lists every step whose targets include the object. An object listed twice under one step
    /// appears twice.
    /// </summary>
    private List<int> GetStepsByObj(GameObject _obj)
    {
        List<int> lst = new List<int>();
        foreach (KeyValuePair<int, List<GuidanceStep>> kvp in this.stepDic)
        {
            int _step = kvp.Key;
            List<GuidanceStep> lst_tmp = kvp.Value;
            for (int i = 0; i < lst_tmp.Count; i++)
            {
                GameObject obj = lst_tmp[i].obj;
                if (_obj == obj)
                {
                    lst.Add(_step);
                }
            }
        }
        return lst;
    }

    /// <summary>
    /// True only if the object is registered under the current step.
    /// </summary>
    private bool ExecuteGuidanceStep(GameObject _obj)
    {
        bool isexecute = false;
        List<int> lstStep = this.GetStepsByObj(_obj);
        for (int i = 0; i < lstStep.Count; i++)
        {
            if (lstStep[i] == this.step)
            {
                isexecute = true;
                break;
            }
        }
        return isexecute;
    }

    #endregion

    public void OnGuidanceClickEvent(GameObject _obj)
    {
        // Clicks on the move joystick are ignored.
        if (UISingleton<BattleCtrl>.Instance.updateMoveJoystick != null && _obj == UISingleton<BattleCtrl>.Instance.updateMoveJoystick.gameObject)
        {
            //取消虚拟方向盘
            return;
        }
        bool flagFind = false;
        // Small delay, so the next step shows on a following frame.
        float checktime = 0.02f;
        foreach (KeyValuePair<int, List<GuidanceStep>> kvp in this.stepDic)
        {
            int _step = kvp.Key;
            if (_step == this.step)
            {
                // Dictionary keys are unique, so at most one entry matches; the flag stops the
                // loop once it is handled.
                if (flagFind)
                {
                    break;
                }
                List<GuidanceStep> lst = kvp.Value;
                for (int i = 0; i < lst.Count; i++)
                {
                    GameObject _obj0 = lst[i].obj;
                    if (_obj == _obj0)
                    {
                        // TouchZone targets advance through gameplay callbacks, not clicks.
                        if (_obj0.GetComponent<TouchZone>() == null)
                        {
                            this.UpdateGuidanceStep(_obj, checktime, true);

                        }
                        flagFind = true;
                        break;
                    }
                }
            }
        }
    }







    /// <summary>
    /// 注冊窗口
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="WindowView">Window view.</param>
    public void OnRegisterWindowView(UIASSETS_ID type, MonoBehaviour WindowView)
    {
        // Windows opened while the tutorial is stopped are not recorded.
        if (StopGuidance)
        {
            return;
        }
        // The first view wins. A later one replaces it only after the stored one compares equal to
        // null, which Unity also reports for a destroyed object.
        if (!this.m_WindowViewDic.ContainsKey(type))
        {
            this.m_WindowViewDic.Add(type, WindowView);
        }
        else if (this.m_WindowViewDic[type] == null)
        {
            this.m_WindowViewDic[type] = WindowView;
        }
        //战斗界面中，引导窗口打开以后，将需要屏蔽的按钮屏蔽
        if (type == UIASSETS_ID.UIBattlepanel)
        {
            // Turning these off keeps the player on the guided path until CloseAllGuidanceView or
            // a step turns them back on.
            UISingleton<BattleCtrl>.Instance.SetBtnSpecialSkill(false);
            UISingleton<BattleCtrl>.Instance.SetBtnMomentMove(false);
            UISingleton<BattleCtrl>.Instance.SetBtnBackOff(false);
            UISingleton<BattleCtrl>.Instance.SetBtnQuitBureau(false);
            UISingleton<BattleCtrl>.Instance.SetExpObjGameObject(false);
        }
    }



    #region UI引导界面显示内容
    /// <summary>
    /// 设置指向UI目标
    /// </summary>
    /// <param name="CurrGuideObj"></param>
    private void SetPointToPosition(GameObject CurrGuideObj, Vector3 Offset)
    {
        // Places GuidanceParent under the target's parent with identity local transform, then
        // moves the target and PointTo under it. The target's local position is therefore
        // unchanged and can place the pointer directly. UpdateGuidanceStep undoes this.
        if (CurrGuideObj != null)
        {
            Transform tempParent = CurrGuideObj.transform.parent;//创建个临时变量保存下父节点
            this.m_UIGuidanceView.GuidanceParent.parent = tempParent;
            this.m_UIGuidanceView.GuidanceParent.localPosition = Vector3.zero;
            this.m_UIGuidanceView.GuidanceParent.localRotation = Quaternion.identity;
            this.m_UIGuidanceView.GuidanceParent.localScale = Vector3.one;
            CurrGuideObj.transform.parent = this.m_UIGuidanceView.GuidanceParent;
            this.m_UIGuidanceView.PointTo.transform.parent = this.m_UIGuidanceView.GuidanceParent;
            this.m_UIGuidanceView.SetPointToPosition(CurrGuideObj.transform.localPosition + Offset);
        }
        else
        {
            // With no target, the pointer goes to PointPos under UIRoot.
            this.m_UIGuidanceView.GuidanceParent.parent = this.m_UIGuidanceView.UIRoot.transform;
            this.m_UIGuidanceView.PointTo.transform.parent = this.m_UIGuidanceView.UIRoot.transform;
            this.m_UIGuidanceView.SetPointToPosition(PointPos + Offset);

        }

        // Disable then enable, so the components refresh after the reparent.
        this.m_UIGuidanceView.GuidanceParent.gameObject.SetActive(false);
        this.m_UIGuidanceView.GuidanceParent.gameObject.SetActive(true);
    }

    //图片指示
    private void ExplainImgGuidance(GuidanceConfig config)
    {
        // The step chooses the dialog style: style 1 for steps 3, 8 and 15, style 2 for all the
        // others.
        if (this.step == 1 || this.step == 19)
        {
            //开场剧情
            this.m_UIGuidanceView.SetDialogBox(true, 2);
            this.m_UIGuidanceView.SetIconDialog2(this.step);
        }
        else if (this.step == 3 || this.step == 8 || this.step == 15)
        {
            this.m_UIGuidanceView.SetDialogBox(true, 1);
            this.m_UIGuidanceView.SetIconDialog1(this.step);
        }
        else
        {
            this.m_UIGuidanceView.SetDialogBox(true, 2);
            this.m_UIGuidanceView.SetIconDialog2(this.step);
        }
        // A dialog step hides the pointer and explanation and shows the shade.
        this.m_UIGuidanceView.SetOperateExplain(false);
        this.m_UIGuidanceView.SetPointTo(false);
        this.m_UIGuidanceView.Setshade(true);

        this.m_UIGuidanceView.SetlblDialog(config.Dialog);
        this.m_UIGuidanceView.SetExplainImg(config.ExplainImg);

    }

    //文字指示
    private void PointToGuidance(GuidanceConfig config, bool bPointTo = true)
    {
        // Switches to pointer mode before setting the text.
        SetPointToGuidance(bPointTo);
        this.m_UIGuidanceView.SetlblExplain(config.Dialog);
    }


    private void SetPointToGuidance(bool bPointTo = true)
    {
        // The opposite of ExplainImgGuidance: no dialog and no shade, explanation shown, pointer
        // as requested.
        this.m_UIGuidanceView.SetDialogBox(false, 0);
        this.m_UIGuidanceView.Setshade(false);
        this.m_UIGuidanceView.SetOperateExplain(true);
        this.m_UIGuidanceView.SetPointTo(bPointTo);
    }

    //单独指示
    private void SetPointTo(bool bPointTo)
    {
        this.m_UIGuidanceView.SetPointTo(bPointTo);
    }
    #endregion


    /// <summary>
    /// 当步骤1完毕，执行这里标志着点击ui按钮2次全部完毕
    /// </summary>
    public void OnRegisterGuidanceObj()
    {
        // Step 1's target is the guidance view's confirm button.
        this.RegisterGuidance(1, this.m_UIGuidanceView.ConfirmBtn);
    }

    /// <summary>
    /// 事件注冊
    /// </summary>
    private void RegisterGuidance(short _step, GameObject obj, int childindex = -1)
    {
        // Nothing is registered while the tutorial is stopped.
        if (StopGuidance)
        {
            return;
        }
        // Always wraps the object with childstep 0; childindex is passed on as the click index.
        this.RegisterGuidance(_step, new GuidanceStep(obj, 0), childindex);
    }

    private void RegisterGuidance(short _step, GuidanceStep _GuidanceStep, int index = -1)
    {
        // At most one listener per object. Its callback and child index are set only when it is
        // first added, so later registrations of the same object keep them.
        if (_GuidanceStep.obj.GetComponent<UIGuidanceMonitorClick>() == null)
        {
            UIGuidanceMonitorClick guidanceClick = _GuidanceStep.obj.AddComponent<UIGuidanceMonitorClick>();
            guidanceClick.OnClickCallBack = new Action<GameObject>(this.OnReceiveClickEvent);
            if (index != -1)
            {
                guidanceClick.SetChildClick(index);
            }
        }

        // Appends without a duplicate check, so a step can hold the same object more than once.
        if (this.stepDic.ContainsKey(_step))
        {
            this.stepDic[_step].Add(_GuidanceStep);
        }
        else
        {
            List<GuidanceStep> lst = new List<GuidanceStep>();
            lst.Add(_GuidanceStep);
            this.stepDic.Add(_step, lst);
        }
    }




    /// <summary>
    /// 获取目标对象
    /// </summary>
    /// <returns>The target.</returns>
    /// <param name="_UIASSETS_ID">UIASSETS_I d.</param>
    /// <param name="name">Name.</param>
    private GameObject GetTarget(UIASSETS_ID _UIASSETS_ID, string name)
    {
        // A null or empty name returns null without a lookup.
        if (name == null || name == string.Empty || name == string.Empty)
        {
            return null;
        }
        // The name must match a public instance field of type GameObject on the registered view.
        // If there is no such field, GetField returns null and GetValue throws; a field of another
        // type makes the cast throw.
        if (m_WindowViewDic.ContainsKey(_UIASSETS_ID))
        {
            System.Type t = m_WindowViewDic[_UIASSETS_ID].GetType();
            System.Reflection.FieldInfo field = t.GetField(name);
            object value = field.GetValue(m_WindowViewDic[_UIASSETS_ID]);
            GameObject obj = (GameObject)value;
            return obj;
        }
        return null;
    }

    #region 引导创建 “魔石”
    private void CreateGuidanceTargetObj()
    {
        // Effect 202 is the step marker handled in LoadCarAssetCallBack.
        this.CreateGuidedMissileEffect(202);
    }
    #endregion

    #region 引导驾驶动画效果



    private void CreateGuidedMissileEffect(int effectId)
    {
        // If the id is missing from the table, the previous effect_name is loaded again.
        EffectData effectData = SingletonTable<EffectDataManager>.Instance.GetItem(effectId);

        if (effectData != null)
        {
            effect_name = effectData.ResourceName;
        }
        // Loading is asynchronous. The effect id travels in ParamData so the callback knows which
        // effect it has.
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, effect_name, new LoadAssetCallBack(this.LoadCarAssetCallBack), new ParamData(effectId));
    }

    private void LoadCarAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        // A failed load is ignored.
        if (null == asset)
        {
            return;
        }
        int iParam = param.iParam;
        if (iParam == 202)
        {
            this.GuidanceTargetObj = (UnityEngine.Object.Instantiate(asset) as GameObject);
            this.GuidanceTargetObj.transform.parent = this.TransparencyWall.transform;

            Vector3 newVec = m_CarBehaviourOwner.CarGameObj.transform.forward + (m_CarBehaviourOwner.CarGameObj.transform.right * pointindex);

            float x = m_CarBehaviourOwner.CarGameObj.transform.position.x + newVec.x * 6f;
            float z = m_CarBehaviourOwner.CarGameObj.transform.position.z + newVec.z * 6f;

            // Markers past the last entry of targetPositions keep their default local position.
            if (pointindex < this.targetPositions.Length)
            {
                Vector3 vec = this.targetPositions[pointindex];

                this.GuidanceTargetObj.transform.localPosition = vec;
            }

            // The arrow trail now points at the new marker.
            _guidanceTarget = GuidanceTargetObj;

            this.pointindex++;
        }
        else if (iParam == 201)
        {
            // Effect 201 is attached to the single AI car with identity local transform.
            GameObject obj = UnityEngine.Object.Instantiate(asset) as GameObject;
            obj.transform.parent = this.m_CarBehaviourAI.CarGameObj.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;

        }
        else if (iParam == 203)
        {
            // Effect 203 becomes the template for the arrow trail.
            this.effect_xinshou_jiantou02 = UnityEngine.Object.Instantiate(asset) as GameObject;
            this.SetEffect_xinshou_jiantou02();
        }
    }

    private void SetEffect_xinshou_jiantou02()
    {
        // The parent is created once, at the origin with identity rotation, so local and world
        // offsets match while the trail is built.
        if (this.effect_xinshou_parent == null)
        {
            this.effect_xinshou_parent = new GameObject("effect_xinshou_parent");
            this.effect_xinshou_parent.transform.position = Vector3.zero;
            this.effect_xinshou_parent.transform.rotation = Quaternion.identity;
        }
        // Twenty copies spaced one unit apart along the parent's back axis and raised 0.1.
        // Example: i = 3 sits at local (0, 0.1, -3).
        for (int i = 0; i < 20; i++)
        {
            GameObject jiantou = UnityEngine.Object.Instantiate<GameObject>(this.effect_xinshou_jiantou02);
            jiantou.SetActive(true);
            jiantou.transform.parent = this.effect_xinshou_parent.transform;
            jiantou.transform.localPosition = -this.effect_xinshou_parent.transform.forward * i + new Vector3(0, 0.1f, 0);
            jiantou.transform.localRotation = Quaternion.identity;
        }
        // Hidden until a target exists.
        this.effect_xinshou_parent.SetActive(false);
    }

    private void SetEffect_xinshou_jiantou02(GameObject guidanceTarget)
    {

        // With no target, the trail is hidden and nothing else runs.
        if (this._guidanceTarget == null)
        {
            if (this.effect_xinshou_parent != null && this.effect_xinshou_parent.activeInHierarchy)
            {
                this.effect_xinshou_parent.SetActive(false);
            }
            return;
        }
        float className = Vector3.Distance(guidanceTarget.transform.position, this.m_CarBehaviourOwner.CarGameObj.transform.position);

        Vector3 huansuanVector3 = guidanceTarget.transform.position - this.m_CarBehaviourOwner.CarGameObj.transform.position;
        huansuanVector3.Normalize();
        int parentTransFormChildCount = (int)className;

        // The parent's forward axis points from the car toward the target, so its children, which
        // sit along the back axis, extend from the target toward the car.
        Quaternion quaternion = Quaternion.FromToRotation(Vector3.forward, huansuanVector3);

        if (this.effect_xinshou_parent != null)
        {
            if (!this.effect_xinshou_parent.activeInHierarchy)
            {
                this.effect_xinshou_parent.SetActive(true);
            }

            // The trail starts at the target.
            this.effect_xinshou_parent.transform.position = guidanceTarget.transform.position;
            this.effect_xinshou_parent.transform.rotation = quaternion;

            for (int i = 0; i < this.effect_xinshou_parent.transform.childCount; i++)
            {
                GameObject childGameObject = this.effect_xinshou_parent.transform.GetChild(i).gameObject;
                float childDis = Vector3.Distance(childGameObject.transform.position, guidanceTarget.transform.position);
                // Arrows farther from the target than the car is are hidden. Example: with the car
                // 7.5 units away, arrows 0 to 7 show and arrows 8 to 19 are hidden.
                if (childDis > className)
                {
                    if (childGameObject.activeInHierarchy)
                    {
                        childGameObject.SetActive(false);
                    }
                }
                else
                {
                    if (!childGameObject.activeInHierarchy)
                    {
                        childGameObject.SetActive(true);
                    }
                }
            }
        }
    }

    #endregion


    #region 设置引导模式
    /// <summary>
    /// Forces touch operation, saves operation pattern 0 in PlayerPrefs, and reapplies the
    /// operating mode.
    /// </summary>
    private void SetTouchMode()
    {
        UISingleton<BattleCtrl>.Instance.SetTouchModeExplain(false);
        PlayerPrefs.SetInt("Prefs_OperationPattern", 0);
        CoreGame.Instance.ClientPlayerInstance.SetOperationType(OperationType.Touch);
        UISingleton<BattleCtrl>.Instance.SetOperatingMode();
    }


    private void SetNewEasyTouchRoot(bool active)
    {
        UISingleton<BattleCtrl>.Instance.SetNewEasyTouchRoot(active);
    }




    /// <summary>
    /// Runs once per run: it sets the owner car's HP to its maximum and MP to 0, and step 7 later
    /// refills MP. It needs m_CarBehaviourOwner to be set already, which Update guarantees.
    /// </summary>
    public void SetOwnCarCurrMP()
    {
        if (StopGuidance)
        {
            return;
        }
        if (CoreGame.Instance.GameLogicInstance.CarOwner != null && this.bSetCurrMP)
        {
            CarEventLogic a = CoreGame.Instance.GameLogicInstance.GetCar(this.m_CarBehaviourOwner.playerId);

            CoreGame.Instance.GameLogicInstance.UpdateCarLiftData(this.m_CarBehaviourOwner.playerId, a.CarData.maxhp, 0, 0);

            
            this.bSetCurrMP = false;
        }
    }
    #endregion

}
