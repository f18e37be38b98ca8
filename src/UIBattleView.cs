/*
 * Drives the in-battle HUD as a Unity window view. Each OnUpdate tick runs an optional callback
 * and the cooldown fills of the two skill buttons, hides the meteorite warning when its time is
 * up, steps the kill-announcement queue held in BattleCtrl, and polls ClientNetWork for the
 * latency readout. Controllers push state in through the many Set methods. SetModel picks which
 * panels a game mode shows and stores the mode that decides whether the match countdown coroutine
 * may start. The start countdown calls back into BattleCtrl when it reaches one, and copy-mode
 * star tasks and vehicle slots are rebuilt from server messages checked against level
 * configuration.
 */
using ZalviTix;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBattleView : UIWindowViewBase
{
    /// <summary>
    /// Button roots whose local positions SetOperatingMode switches between the joystick and touch
    /// layouts; the back-off button is only shown or hidden.
    /// </summary>
    public GameObject btnMomentMove;
    public GameObject btnSpecialSkill;
    public GameObject btnBackOff;
    //瞬移
    [SerializeField]
    private UISprite btnMomentMoveSprite;
    [SerializeField]
    private UISprite btnSpecialSkillSprite;
    /// <summary>
    /// Radial cooldown overlays. Their fillAmount runs from 1 down to 0 over a cooldown, while the
    /// matching effect objects stay hidden for that time and are shown again when it ends.
    /// </summary>
    [SerializeField]
    private UISprite MomentCDTime;
    [SerializeField]
    private UISprite SpecialSkillCDTime;
    [SerializeField]
    private GameObject MomentEffectTime;
    [SerializeField]
    private GameObject SpecialSkillEffectTime;
    [SerializeField]
    private UILabel Lb_Curkill;
    [SerializeField]
    private UILabel Lb_CurScoreNum;
    [SerializeField]
    private UILabel Lb_countdown;
    [SerializeField]
    private UILabel Lb_RedKill;
    [SerializeField]
    private UILabel Lb_blueKill;
    [SerializeField]
    private UISlider slider_red;
    [SerializeField]
    private UISlider slider_blue;
    [SerializeField]
    private GameObject FlutterRoot;
    [SerializeField]
    private UILabel lblFlutter;
    /// <summary>
    /// Holds the opening countdown. OnPlayAnimation reads a TweenAlpha and a TweenScale from this
    /// object and uses both without a null check.
    /// </summary>
    [SerializeField]
    public GameObject BattleCDRoot;
    [SerializeField]
    private UISprite spbattleCD;
    [SerializeField]
    private UISprite icongo;
    //陨石
    [SerializeField]
    private GameObject _obj_SceneTrap_Meteorite;
    //结算
    [SerializeField]
    private UILabel _lblKillContent1;
    [SerializeField]
    private UILabel _lblKillContent2;
    [SerializeField]
    private UILabel _lblKillContent3;
    [SerializeField]
    private UISprite _spKillContent;

    /// <summary>
    /// OnGetBtnClick compares clicks by GameObject name, so any clicked object with the same name,
    /// ignoring case, also sends the quit event.
    /// </summary>
    [SerializeField]
    private GameObject quitbureaubtn;
    [SerializeField]
    private UILabel MomentMoveName;
    [SerializeField]
    private UILabel SpecialSkillName;
    [SerializeField]
    private UISlider exp_slider;//经验
    // 具体等级
    [SerializeField]
    private UILabel lb_lv;// 经验
    [SerializeField]
    private GameObject expObj;
    [SerializeField]
    private GameObject team;
    [SerializeField]
    private GameObject personal;
    [SerializeField]
    private GameObject copy;
    [SerializeField]
    private GameObject RankinglistPanelItemPanel;

    [SerializeField]
    private GameObject OperateExplain;
    [SerializeField]
    private GameObject LeftRightOperate;
    public GameObject ExplainRoot;
    [SerializeField]
    private GameObject BackupOperate;
    [SerializeField]
    private UILabel lblExplain;
    [SerializeField]
    public UpdateMoveJoystick updateMoveJoystick;
    [SerializeField]
    private GameObject NewEasyTouchRoot;
    public TouchControlOperation m_TouchControlOperation;
    [SerializeField]
    public GameObject operationRoot;

    private UISprite _lblKillContentSprite;
    public List<RankinglistPanelItem> RankinglistPanelItemList;

    /// <summary>
    /// Called first in every OnUpdate tick while set. A plain field holds only one delegate, so
    /// assigning a new one replaces the old.
    /// </summary>
    public Action OnUpdateCallBack;
    public Animation CountDownAnimation;
    public GameObject battleSkill;
    public GameObject StartGuild;

    public List<BattleSkillItem> skillBattleList;
    [SerializeField]
    private UILabel lb_TeamNum;
    public GameObject Team_effect;
    public GameObject skillUpgradeObj;

    //战斗波数
    [SerializeField]
    private UILabel _lblWave;

    //瞬移初始位置
    private Vector3 TouchMomentPosition = new Vector3(400.0f, -20.0f, 0.0f);
    //技能初始位置
    private Vector3 TouchSpecialPosition = new Vector3(-400.0f, -20.0f, 0.0f);
    /// <summary>
    /// Button positions for joystick mode. The touch-mode pair above puts the two buttons at
    /// mirrored horizontal offsets of plus and minus 400.
    /// </summary>
    private Vector3 JoystickMomentPosition = new Vector3(333.0f, -240.0f, 0.0f);
    private Vector3 JoystickSpecialPosition = new Vector3(485.0f, -87.0f, 0.0f);

    public void SetExpObjGameObject(bool boo)
    {
        expObj.SetActive(boo);
    }

    public void Setlb_lv(string str)
    {
        lb_lv.text = str;
    }

    //经验
    public void Setexp_slider(float value)
    {
        this.exp_slider.value = value;
    }

    //开始显示升级列表
    public void StartOpenUpgrade(int grate,int[] intlist)
    {
        // Both rows of BattleSkillItem get the same skill ids: id i goes to entry i and to entry i
        // + 3, so skillBattleList needs at least intlist.Length + 3 items. A null array leaves
        // every item as it was.
        if (intlist != null)
        {
            for (int i = 0; i < intlist.Length; i++)
            {
                // The result is used without a null check, so every id passed in must exist in the
                // skill table.
                SkillConfig skillConfig= SingletonTable<SkillConfigManager>.Instance.GetItem(intlist[i]);

                // The fourth argument is i / 5, a stagger value; three ids give 0, 0.2 and 0.4.
                skillBattleList[i].SetStart(grate, skillConfig.icon,float.Parse(i.ToString())/5,intlist[i],skillConfig.name);
                skillBattleList[i + 3].SetStart(grate, skillConfig.icon, float.Parse(i.ToString()) / 5, intlist[i], skillConfig.name);
            }
        }
    }

    //触摸屏还是摇杆屏
    public void SetNewEasyTouchRoot(bool active)
    {
        if (active == false)
        {
            // When the joystick root is being hidden, ResetDrag is called first, while the
            // joystick is still active.
            if (updateMoveJoystick != null)
            {
                updateMoveJoystick.ResetDrag();
            }
        }
        this.SetEasyTouchRoot(active);
    }

    public void SetEasyTouchRoot(bool active)
    {
        this.NewEasyTouchRoot.SetActive(active);
    }

    public void SetTouchControlOperation(bool active)
    {
        this.m_TouchControlOperation.gameObject.SetActive(active);
    }

    public void SetOperationRoot(bool active)
    {
        operationRoot.SetActive(active);
    }

    public void SetLb_countdown(string str, int second)
    {
        Lb_countdown.text = str;
        // At 60 seconds or fewer, the label turns red and the countdown animation plays on every
        // call. Nothing in this view sets the colour back, so the label stays red once it has
        // turned.
        if (second <= 60)
        {
            Lb_countdown.color = Color.red;
            CountDownAnimation.Play();
        }
    }

    public void SetSpecialSkillName(string str)
    {
        SpecialSkillName.text = str;
    }

    //技能名称显示
    public void SetMomentMoveName(string str)
    {
        MomentMoveName.text = str;
    }

    public void SetLb_CurScoreNum(string str)
    {
        Lb_CurScoreNum.text = str;
    }

    public void SetLb_Curkill(string str)
    {
        Lb_Curkill.text = str;
    }

    public void SetLb_RedKill(string str)
    {
        Lb_RedKill.text = str;
    }

    public void SetLb_blueKill(string str)
    {
        Lb_blueKill.text = str;
    }

    public void Setslider_red(float value)
    {
        this.slider_red.value = value;
    }

    public void Setslider_blue(float value)
    {
        this.slider_blue.value = value;
    }

    public Vector3 GetSlider_red()
    {
        return this.slider_red.transform.position;
    }

    public Vector3 GetSlider_blue()
    {
        return this.slider_blue.transform.position;
    }

    public void SetbtnMomentMoveSprite(string value)
    {
        btnMomentMoveSprite.spriteName = value;
    }

    public void SetbtnSpecialSkillSprite(string value)
    {
        btnSpecialSkillSprite.spriteName = value;
    }
     

    protected override void OnGetBtnClick(GameObject go)
    {
        // Only the quit button is handled here; clicks on other objects fall through and do
        // nothing.
        if (quitbureaubtn != null && go.name.Equals(quitbureaubtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIBattleView_quitbureaubtn");
         
        }
    }

    protected override void OnStart()
    {
        base.OnStart();

        // While guidance is stopped, the touch explanation is enabled first, so SetOperatingMode
        // can show it for 10 seconds instead of the default 5.
        if (UIGuidanceMgr.StopGuidance)
        {
            this.SetTouchModeExplain(true);
            SetOperatingMode(10.0f);
        }
       
        // Both skills start ready: empty cooldown fill and ready effect shown.
        this.MomentCDTime.fillAmount = 0;
        this.MomentEffectTime.SetActive(true);

        this.SetSpecialSkillCDTimeDefault(0);
        this.SpecialSkillEffectTime.SetActive(true);
       

        // Registers this view with the guidance manager under the battle panel id.
        UIGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UIBattlepanel, this);


        // Assigning onClick replaces any handler already set on the collapse button.
        UIEventListener.Get(btn_openorclose).onClick = OpenOrColseClick;
    }

    /// <summary>
    /// Deadline in Time.time seconds for the current stage of the operation explanation; bLeftRight
    /// marks the left-right stage.
    /// </summary>
    private float _VanishTime;
    private bool bStartTouch = false;
    private bool bLeftRight = false;

    //技能及瞬移倒计时启动;
    public void OnStartOperatingMode()
    {
        // Only touch mode sets the deadline, 5 seconds from now; joystick mode leaves it
        // unchanged.
        if (CoreGame.Instance.ClientPlayerInstance.gOperationType == OperationType.Touch)
        {
            this._VanishTime = Time.time + 5.0f;
        }
    }

    public void SetOperatingMode(float time = 5)
    {
        // Joystick mode shows the joystick root, hides the touch control object and moves the
        // buttons to the joystick positions. It shows no explanation.
        if (CoreGame.Instance.ClientPlayerInstance.gOperationType == OperationType.Joystick)
        {
            bStartTouch = false;
            this.SetNewEasyTouchRoot(true);
            this.SetTouchControlOperation(false);
            this.btnMomentMove.transform.localPosition = JoystickMomentPosition;
            this.btnSpecialSkill.transform.localPosition = JoystickSpecialPosition;

           
        }
        else if (CoreGame.Instance.ClientPlayerInstance.gOperationType == OperationType.Touch)
        {
            // Touch mode hides the joystick root (resetting any drag first), shows the touch
            // control object and moves the buttons to the mirrored touch positions.
            this.SetNewEasyTouchRoot(false);
            this.SetTouchControlOperation(true);
            this.btnMomentMove.transform.localPosition = TouchMomentPosition;
            this.btnSpecialSkill.transform.localPosition = TouchSpecialPosition;

            // Has an effect only if SetTouchModeExplain(true) was called before.
            this.SetOperateExplain(time);
        }
    }
    //按钮组合操作说明
    private bool bTouchExplain = false;
    public void SetTouchModeExplain(bool active)
    {
        this.bTouchExplain = active;
    }
    private void SetOperateExplain(float time)
    {
        if (!bTouchExplain)
            return;
        this.bLeftRight = true;
        // Shows the left-right panel until Time.time + time, for example 10 seconds when called
        // from OnStart with guidance stopped.
        this._VanishTime = Time.time + time;
        this.OperateExplain.SetActive(true);
        this.ExplainRoot.SetActive(false);
        this.BackupOperate.SetActive(false);
        this.LeftRightOperate.SetActive(true);
    }
    //左右操作时间到
    private void OnWaitLeftRightVanish()
    {
        // Second stage of the explanation: swaps the left-right panel for the backup panel, starts
        // a new 5-second deadline and loads its text from guidance entry 27. If that entry is
        // missing, the label keeps its old text.
        bLeftRight = false;
        _VanishTime = Time.time + 5.0f;
        this.LeftRightOperate.SetActive(false);
        this.ExplainRoot.SetActive(true);
        this.BackupOperate.SetActive(true);
        GuidanceConfig guidanceConfig = SingletonTable<GuidanceConfigManager>.Instance.GetItem(27);
        if (guidanceConfig != null)
        {
            this.lblExplain.text = string.Format("{0}", guidanceConfig.Dialog);

        }
    }

    //所有时间到
    private void OnWaitEndVanish()
    {
        // Last stage: hides the whole explanation and clears bStartTouch.
        this.BackupOperate.SetActive(false);
        this.OperateExplain.SetActive(false);
        bStartTouch = false;
    }

    protected override void OnUpdate()
    {
        // Order of work per frame: callback, teleport cooldown, meteorite timer, skill cooldown,
        // kill-content timer, battle tip queue, latency poll.
        base.OnUpdate();

        if (this.OnUpdateCallBack != null)
        {
            this.OnUpdateCallBack();
        }

        //瞬移cd
        if (bMomentCDTime)
            this.UpdateMomentCDTime();

        this.UpdateShow();

        //技能cd
        if (this.bSpecialSkillCDTime)
            this.UpdateSpecialSkillCDTime();

        this.UpdateKillContent();

        this.UpdateBattleTips();

        this.UpdateNetWork();
    }

    private bool bMomentCDTime = false;
    private float fillAmount = 0;
    private float targetvalue = 0;
    //瞬移--接口 value:技能cd时间 
    public void SetMomentCDTime(float value)
    {
        // value is the cooldown length in seconds. It is kept both as the total and as the
        // remaining time, so the overlay starts full and the ready effect is hidden.
        this.MomentCDTime.fillAmount = 1;
        this.MomentEffectTime.SetActive(false);
        this.targetvalue = value;
        this.fillAmount = value;
        bMomentCDTime = true;
    }

    private void UpdateMomentCDTime()
    {
        // The frame that finds no time left sets it to 0, stops the ticking and shows the ready
        // effect. The fill below is then written once more as 0.
        if (fillAmount <= 0)
        {
            fillAmount = 0;
            bMomentCDTime = false;
            MomentEffectTime.SetActive(true);
        }
        else
        {
            fillAmount -= Time.deltaTime;
        }


        // The fill is the remaining fraction; with a 4-second cooldown, after 1 second it is 3 / 4
        // = 0.75.
        this.MomentCDTime.fillAmount = this.fillAmount / targetvalue;
    }

    public void SetBtnSpecialSkill(bool active)
    {
        this.btnSpecialSkill.SetActive(active);
    }
   
    public void SetBtnMomentMove(bool active)
    {
        this.btnMomentMove.SetActive(active);
    }

    public void SetBtnBackOff(bool active)
    {
        this.btnBackOff.SetActive(active);
    }
    public void SetBtnQuitBureau(bool active)
    {
        this.quitbureaubtn.SetActive(active);
    }
    public void SetSpecialSkillCDTimeDefault(int value)
    {
        // The argument is an int, so callers can set only whole fill values such as 0 (empty) or 1
        // (full).
        this.SpecialSkillCDTime.fillAmount = value;
    }

    private bool bSpecialSkillCDTime = false;
    private float SpecialSkillfillAmount = 0;
    private float SpecialSkillValue = 0;
    public void SetSpecialSkillCDTime(float value)
    {
        // Same scheme as SetMomentCDTime, using its own flag and timers so both cooldowns can run
        // at once.
        this.SpecialSkillCDTime.fillAmount = 1;
        this.SpecialSkillEffectTime.SetActive(false);
        this.SpecialSkillValue = value;
        this.SpecialSkillfillAmount = value;
        bSpecialSkillCDTime = true;
    }

    private void UpdateSpecialSkillCDTime()
    {
        if (SpecialSkillfillAmount <= 0)
        {
            SpecialSkillfillAmount = 0;
            bSpecialSkillCDTime = false;
            SpecialSkillEffectTime.SetActive(true);
        }
        else
        {
            SpecialSkillfillAmount -= Time.deltaTime;
        }


        // Example: a 10-second cooldown with 2.5 seconds left shows 0.25.
        this.SpecialSkillCDTime.fillAmount = this.SpecialSkillfillAmount / SpecialSkillValue;
    }





    //开场倒计时
    public void OnShowStartCDTime(int CDTime)
    {
        // The root is only activated here. CDTime of 0 or less changes nothing else.
        if (!BattleCDRoot.activeInHierarchy)
            BattleCDRoot.SetActive(true);

        if (CDTime > 1)
        {
            this.OnPlayAnimation();
            icongo.gameObject.SetActive(false);
            spbattleCD.gameObject.SetActive(true);

            // The number sprite is picked by offset: CDTime 3 gives "daoshu__0001", CDTime 2 gives
            // "daoshu__0000".
            spbattleCD.spriteName = string.Format("daoshu__000{0}", CDTime - 2);
        }
        else if (CDTime == 1)
        {
            // At 1 the "go" icon replaces the number, and BattleCtrl is told to set its finish
            // time and start its limit, in that order.
            this.OnPlayAnimation();

            icongo.gameObject.SetActive(true);
            spbattleCD.gameObject.SetActive(false);


            UISingleton<BattleCtrl>.Instance.SetFindshTime();
            UISingleton<BattleCtrl>.Instance.StartLimit();

        }
    }

    void OnPlayAnimation()
    {
        // Both tweens are rewound before playing, so each new number restarts the fade and scale
        // from the beginning.
        TweenAlpha ta = BattleCDRoot.GetComponent<TweenAlpha>();
        ta.ResetToBeginning();
        ta.PlayForward();
        TweenScale ts = BattleCDRoot.GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.PlayForward();
    }

    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
        // Clears the battle data in BattleCtrl when the view goes away, then asks the countdown to
        // stop.
        UISingleton<BattleCtrl>.Instance.ResetDataEmpty();

        SetCountDown(false);//关闭倒计时
    }

    //倒计时
    public void StartLimit(DateTime _TargetTime)
    {
        // The target time must be stored before SetCountDown starts the coroutine, which reads
        // TargetTime on each pass.
        TargetTime = _TargetTime;
        SetCountDown(true);
    }
    private DateTime TargetTime;
    public void SetCountDown(bool isboo)
    {
        // type1 is set by SetModel and is 0 until then. Only modes 0 and 3 run the countdown;
        // other modes ignore both start and stop.
        if (type1 == 0 || type1 == 3)
        {
            //个人
            if (isboo)
                StartCoroutine(OnCountDown());
            else
                StopCoroutine(OnCountDown());
        }
    }




    IEnumerator OnCountDown()
    {
        while (true)
        {
            // The text comes from GlobalFunc.TimeDateDiff; the whole seconds left are worked out
            // separately for the colour check.
            string residueTime = GlobalFunc.TimeDateDiff(TargetTime, System.DateTime.Now);
            // DateTime ticks are 100 ns, so dividing by 10,000,000 gives seconds, cut toward zero;
            // 25,000,000 ticks left gives 2.
            long second = (TargetTime.Ticks - System.DateTime.Now.Ticks) / 10000000;
            SetLb_countdown(residueTime, Int32.Parse(second.ToString()));

            // The label is updated before this check, so the last value shown is the one at or
            // below zero.
            if (second <= 0)
            {
                break;
            }
            // WaitForSeconds uses scaled game time, while the remaining time is worked out from
            // the system clock.
            yield return new WaitForSeconds(1);    //1秒后循环;
        }
    }

    #region 战斗陨石
    /// <summary>
    /// State for the meteorite warning: how long to show it, when it was shown (realtime), and
    /// whether the timer is armed.
    /// </summary>
    private float _Show_Meteorite_Time;
    private float _show_currect_time;
    private bool _bDeal = false;
    /// <summary>
    /// 陨石显隐
    /// </summary>
    /// <param name="bShow"></param>
    public void Set_SceneTrap_Meteorite_Visble(bool bShow, float _showTime)
    {
        if (null == _obj_SceneTrap_Meteorite)
            return;

        // The timer is armed even when bShow is false, so Hide_Meteorite will still run after
        // _showTime seconds.
        _obj_SceneTrap_Meteorite.SetActive(bShow);
        _Show_Meteorite_Time = _showTime;
        // Time.realtimeSinceStartup is used, so the timer keeps running when Time.timeScale is 0.
        _show_currect_time = Time.realtimeSinceStartup;
        _bDeal = true;
    }

    private void Hide_Meteorite()
    {
        if (null == _obj_SceneTrap_Meteorite)
            return;

        _obj_SceneTrap_Meteorite.SetActive(false);

        _bDeal = false;
        _show_currect_time = 0;
        _Show_Meteorite_Time = 0;
    }

    private void Update_Meteorite()
    {
        if (!_bDeal)
            return;

        // Example: shown at 100.0 s with _showTime 3, it is hidden on the first frame at 103.0 s
        // or later.
        if (Time.realtimeSinceStartup - _show_currect_time >= _Show_Meteorite_Time)
        {
            Hide_Meteorite();

        }
    }

    private void UpdateShow()
    {
        Update_Meteorite();
    }

    public void SetFlutter(GameObject target,int messageId)
    {
        // The root is shown and stays visible until the position tween finishes.
        FlutterRoot.SetActive(true);

        // A message id missing from the table leaves the text from the previous flutter.
        MessageInfo messageInfo = SingletonTable<MessageInfoManager>.Instance.GetItem(messageId);
        if (messageInfo !=null)
        {
            this.lblFlutter.text = string.Format("{0}", messageInfo.Message);

        }

        TweenPosition tp = lblFlutter.transform.GetComponent<TweenPosition>();
        tp.ResetToBeginning();
        tp.PlayForward();
        // OnTweenPositionFinished hides the root again when the tween ends.
        EventDelegate.Add(tp.onFinished, OnTweenPositionFinished);
    }

    void OnTweenPositionFinished()
    {
        FlutterRoot.SetActive(false);
    }
    #endregion
    #region 战斗提示

    private void OnTweenBattleTipsColorFinish()
    {
        // Only clears the flag; labels and tweens are left as they are.
        _bTickKilltime = false;
    }

   
    public void SetKillContent(string content1, string content2)
    {
        if (null == _lblKillContent1 || null == _lblKillContent2)
            return;

        if (_KillTweenAlpha != null)
        {
            _KillTweenAlpha.ResetToBeginning();
            _KillTweenAlpha.PlayForward();
        }
        _lblKillContent1.text = content1;
        _lblKillContent2.text = content2;

        // Starts a 2-second window on real time, checked by UpdateKillContent.
        _currentKillTime = Time.realtimeSinceStartup;
        _bTickKilltime = true;
    }

    private float _currentKillTime;
    private bool _bTickKilltime = false;
    private TweenAlpha _KillTweenAlpha;

    void UpdateKillContent()
    {
        if (!_bTickKilltime)
            return;

        // Example: set at 50.0 s, the flag clears on the first frame at 52.0 s or later.
        if (Time.realtimeSinceStartup - _currentKillTime >= 2)
        {
            OnTweenBattleTipsColorFinish();
        }
    }
    //当前显示时间
    private float _fShowBattleTipTimeCur = 0.0f;
    //显示提示时间
    private float _fShowBattleTipsTime = 4.0f;
    private bool _bBattleTipsShowing = false;
    //自己名字 + " 摧毁了 " + 别人名字
    void UpdateBattleTips()
	{
        // The tip queue lives in BattleCtrl and is shared with it; this view reads and removes
        // entries but never adds them.
        if (UISingleton<BattleCtrl>.Instance._battletipsLst == null ||UISingleton<BattleCtrl>.Instance._battletipsLst.Count == 0)
		{
			return;
		}
				
		// The timer runs only while the queue has entries and keeps its value between bursts.
		_fShowBattleTipTimeCur += Time.deltaTime;

		if (_fShowBattleTipTimeCur >= _fShowBattleTipsTime)
		{
			_fShowBattleTipTimeCur = 0.0f;

			// Every 4 seconds the head entry is removed, then the new head is shown. Each tip
			// shown stays at index 0 until the next tick removes it.
			ResetBattleTips();

            if (UISingleton<BattleCtrl>.Instance._battletipsLst.Count > 0)
            {
                PlayBattleTipsUI(UISingleton<BattleCtrl>.Instance._battletipsLst[0].param1, UISingleton<BattleCtrl>.Instance._battletipsLst[0].param2, UISingleton<BattleCtrl>.Instance._battletipsLst[0].type);
            }
			
		}
	}

	//隐藏所有提示
	public void ResetBattleTips()
	{
		// The first label's tween is taken from a parent object, the sprite's tween from the
		// sprite itself; neither is null-checked.
		TweenPosition _weenPosition1 = _lblKillContent1.gameObject.GetComponentInParent<TweenPosition>();
		TweenPosition _weenPosition2 = _spKillContent.GetComponent<TweenPosition>();
	

		_weenPosition1.ResetToBeginning();
		_weenPosition2.ResetToBeginning();

		_lblKillContent1.gameObject.SetActive(false);
		_lblKillContent2.gameObject.SetActive(false);
		_lblKillContent3.gameObject.SetActive(false);
		_spKillContent.gameObject.SetActive(false);

		if (UISingleton<BattleCtrl>.Instance._battletipsLst == null ||UISingleton<BattleCtrl>.Instance._battletipsLst.Count == 0)
		{
			return;
		}

        // Being public, any call also removes one queued entry, not just hides the labels.
        UISingleton<BattleCtrl>.Instance._battletipsLst.RemoveAt(0);
	}
	//播放提示UI
	public void PlayBattleTipsUI(int param1, int param2, int type)
	{
		// Leaves without changes unless all four display widgets are set.
		if (null == _lblKillContent1 || null == _lblKillContent2 || null == _lblKillContent3 || null == _spKillContent)
			return;

        // Both car ids must resolve, even for streak types that do not show the second name, or
        // nothing is shown.
        CarEventLogic c1 = CoreGame.Instance.GameLogicInstance.GetCar(param1);
        CarEventLogic c2 = CoreGame.Instance.GameLogicInstance.GetCar(param2);
        if (c1 == null || c2 == null)
            return;
        _lblKillContent1.gameObject.SetActive(true);
        _lblKillContent2.gameObject.SetActive(true);
        _lblKillContent3.gameObject.SetActive(true);
        _spKillContent.gameObject.SetActive(true);

        // Types 0–5 show killer, verb and victim: 0 without a badge, 1–5 with a different badge
        // each. Types 6–9 show a streak with a fixed vehicle count (4, 7, 10, 13). Types 10–12
        // show a shutdown, all three with the same badge.
        if (type == 0)
        {
            _lblKillContent1.text = c1.CarData.username;
            _lblKillContent2.text = "摧毁了";
            _lblKillContent3.text = c2.CarData.username;
            // Type 0 also hides the badge that was made active just above.
            _spKillContent.spriteName = "";
            _spKillContent.gameObject.SetActive(false);
        }
        else if (type == 1)
        {
         
            _lblKillContent1.text = c1.CarData.username;
            _lblKillContent2.text = "摧毁了";
            _lblKillContent3.text = c2.CarData.username;
            _spKillContent.spriteName = "team_modular19";
        }
        else if (type == 2)
        {
            _lblKillContent1.text = c1.CarData.username;
            _lblKillContent2.text = "摧毁了";
            _lblKillContent3.text = c2.CarData.username;
            _spKillContent.spriteName = "team_modular15";
        }
        else if (type == 3)
        {
            _lblKillContent1.text = c1.CarData.username;
            _lblKillContent2.text = "摧毁了";
            _lblKillContent3.text = c2.CarData.username;
            _spKillContent.spriteName = "team_modular14";
        }
        else if (type == 4)
        {
            _lblKillContent1.text = c1.CarData.username;
            _lblKillContent2.text = "摧毁了";
            _lblKillContent3.text = c2.CarData.username;
            _spKillContent.spriteName = "team_modular13";
        }
        else if (type == 5)
        {
            _lblKillContent1.text = c1.CarData.username;
            _lblKillContent2.text = "摧毁了";
            _lblKillContent3.text = c2.CarData.username;
            _spKillContent.spriteName = "team_modular10";
        }
        else if (type == 6)
        {
            _lblKillContent1.text = c1.CarData.username;
            // In streak types the third label is a fixed count, not the second car's name.
            _lblKillContent2.text = "连续摧毁了";
            _lblKillContent3.text = "4辆车";
            _spKillContent.spriteName = "team_modular20";
        }
        else if (type == 7)
        {
            _lblKillContent1.text = c1.CarData.username;
            _lblKillContent2.text = "连续摧毁了";
            _lblKillContent3.text = "7辆车";
            _spKillContent.spriteName = "team_modular17";
        }
        else if (type == 8)
        {
            _lblKillContent1.text = c1.CarData.username;
            _lblKillContent2.text = "连续摧毁了";
            _lblKillContent3.text = "10辆车";
            _spKillContent.spriteName = "team_modular18";
        }
        else if (type == 9)
        {
            _lblKillContent1.text = c1.CarData.username;
            _lblKillContent2.text = "连续摧毁了";
            _lblKillContent3.text = "13辆车";
            _spKillContent.spriteName = "team_modular16";
        }
        else if (type == 10)
        {
            _lblKillContent1.text = c1.CarData.username;
            _lblKillContent2.text = "终结了第一名";
            _lblKillContent3.text = c2.CarData.username;
            _spKillContent.spriteName = "team_modular12";
        }
        else if(type == 11)
        {
            _lblKillContent1.text = c1.CarData.username;
            _lblKillContent2.text = "终结了天下无双";
            _lblKillContent3.text = c2.CarData.username;
            _spKillContent.spriteName = "team_modular12";
        }else if (type == 12)
        {
            _lblKillContent1.text = c1.CarData.username;
            _lblKillContent2.text = "终结了车神降临";
            _lblKillContent3.text = c2.CarData.username;
            _spKillContent.spriteName = "team_modular12";
        }



		// Any other type value keeps the previous texts but still makes the widgets active and
		// restarts the slide tweens.
		TweenPosition _weenPosition1 = _lblKillContent1.gameObject.GetComponentInParent<TweenPosition>();
		TweenPosition _weenPosition2 = _spKillContent.GetComponent<TweenPosition>();


		_weenPosition1.ResetToBeginning();
		_weenPosition2.ResetToBeginning();

		_weenPosition1.PlayForward();
		_weenPosition2.PlayForward();
	}

	#endregion

	protected override void OnOpen()
    {
     
    }

    public void SetWave(int curwave, int titlewave)
    {
        // Example: curwave 2 and titlewave 5 give "第2/5波敌人".
        _lblWave.text = "第" + curwave + "/" + titlewave + "波敌人";
    }


    int type1;
    public void SetModel(int _type)
    {
        // Stored before the panels are switched; SetCountDown reads it later. Values not matched
        // below are stored but change no panel.
        type1 = _type;
        if (_type == 0)
        {
            team.SetActive(false);
            personal.SetActive(true);
            copy.SetActive(false);
            RankinglistPanelItemPanel.SetActive(true);
        }else if(_type==4)
        {
            // Mode 4 hides the team and personal panels and the latency number.
            team.SetActive(false);
            personal.SetActive(false);
            network_num.gameObject.SetActive(false);
        }
        else if (_type == 2)
        {
            // Modes 1 and 2 take the team number from parameter entry 6 and use it without a null
            // check.
            ParamsData item = SingletonTable<ParamsDataManager>.Instance.GetItem(6);
            lb_TeamNum.text = item.value.ToString();

            team.SetActive(true);
            personal.SetActive(false);
        }
        else if (_type == 1)
        {
            ParamsData item = SingletonTable<ParamsDataManager>.Instance.GetItem(6);
            lb_TeamNum.text = item.value.ToString();
            team.SetActive(true);
            personal.SetActive(false);
        }
        else if (_type == 3)
        {
            // Mode 3 shows the copy panel and wave label, and hides the ranking list and
            // experience bar.
            team.SetActive(false);
            personal.SetActive(true);
            copy.SetActive(true);
            RankinglistPanelItemPanel.SetActive(false);
            expObj.SetActive(false);

            _lblWave.gameObject.SetActive(true);
        }

    }
    #region 网络延时
    private float Networkdelay = 0;
    [SerializeField]
    private UISprite network_sp;
    [SerializeField]
    private UILabel network_num;
    private float NetworkdelayTime = 1;
    //网络更新
    private void UpdateNetWork()
    {
        // Networkdelay starts at 0, so the first frame polls at once. After that the gap is 1, 3
        // or 5 seconds, set by the last latency band.
        Networkdelay -= Time.deltaTime;
        if (Networkdelay <= 0)
        {
            Networkdelay = NetworkdelayTime;

            SetNetwork(ClientNetWork.Instance().GetnetworkDelay());
        }
    }

    private ColorType _colorType;
    public void SetNetwork(float ms1)
    {
        // The delay is read as seconds and turned into milliseconds, then held between 3 and 8000;
        // 0.25 becomes 250, and 0.001 becomes 1, raised to 3.
        int ms = (int)(ms1 * 1000);

        if (ms < 3)
        {
            ms = 3;
        }

        //把服务器那个修改暂时为8秒，客户端还拿不到8秒
        if (ms > 8000)
        {
            ms = 8000;
        }

        // The icon is updated on every poll, before any early return.
        SetNetworkIcon();
        //小于200绿色显示失效状态
        //200到300黄颜色显示危险状态
        //大于300卡顿，变红闪烁
        network_num.text = ms + "ms";
        // Bands: under 200 ms is green, 200 to 299 is yellow, 300 and over is red with a blinking
        // icon.
        if (ms < 200)
        {
            // The text is already set. When the band has not changed, colours and polling gap are
            // left as they are.
            if (_colorType == ColorType.green)
                return;

            NetworkdelayTime = 1;
            network_num.color = Color.green;
            network_sp.color = Color.green;
            _colorType = ColorType.green;
            // Turning the alpha tween off ends the red blinking, but it does not restore the
            // icon's alpha.
            network_sp.GetComponent<TweenAlpha>().enabled = false;
            
        }
        else if (200 <= ms && ms < 300)
        {
            if (_colorType == ColorType.yellow)
                return;

            NetworkdelayTime = 3;
            network_num.color = Color.yellow;
            network_sp.color = Color.yellow;
            _colorType = ColorType.yellow;
            network_sp.GetComponent<TweenAlpha>().enabled = false;
        }
        else
        {
            if (_colorType == ColorType.red)
                return;

            NetworkdelayTime = 5;
            network_num.color = Color.red;
            network_sp.color = Color.red;
            _colorType = ColorType.red;
            // Enabling the TweenAlpha makes the icon blink only in the red band.
            network_sp.GetComponent<TweenAlpha>().enabled = true;

        }
    }

    //无网络时为红色，无网模式
    //3G是红色闪动，
    //4G是绿色常量
    //5G是绿色闪动
    //Wifi是绿色常量
    private void SetNetworkIcon()
    {
        // Without a connection the sprite keeps whatever it showed last.
        if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
            //中断连线模式，无网络模式
        }
        else if (UnityEngine.Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            
            //3G到5G
            network_sp.spriteName = "zhandouyemian_yidongxinhao";
        }
        else if (UnityEngine.Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
			//Wifi
			network_sp.spriteName = "zhandouyemian_wifixinhao";
		
        }
    }
    #endregion


    [SerializeField]
    private GameObject btn_openorclose;
    [SerializeField]
    private TweenPosition _tweenPosition;
    /// <summary>
    /// bClose tracks the panel state. The first click plays the tween forward to close; the next
    /// plays it in reverse to open.
    /// </summary>
    bool bClose = false;
    public void OpenOrColseClick(GameObject go)
    {
        if (bClose == false)
        {
            bClose = true;
            // The tween is enabled before playing in case it was turned off.
            if (_tweenPosition.enabled == false)
            {
                _tweenPosition.enabled = true;
            }
            _tweenPosition.PlayForward();
        }
        else
        {
            bClose = false;
            if (_tweenPosition.enabled == false)
            {
                _tweenPosition.enabled = true;
            }
            _tweenPosition.PlayReverse();
        }
    }



    //战斗君主技能使用
    public List<UISprite> BuffSkillList;
    public List<BattleCaruseinfoItem> _BattleCaruseinfoItems;
    //使用
    public void UpdateUsingCar(s2c_cpy_using_car _cCpy)
    {
        if (_cCpy == null)
        {
            return;
        }

        // Three fixed slots map to carState1–3. State 0 hides a slot; any other value is passed to
        // the slot's Init.
        if (_cCpy.carState1 == 0)
        {
            _BattleCaruseinfoItems[0].gameObject.SetActive( false);
           
        }
        else
        {
            _BattleCaruseinfoItems[0].Init(_cCpy.carState1);
            
        }
        if (_cCpy.carState2 == 0)
        {
            _BattleCaruseinfoItems[1].gameObject.SetActive(false);

        }
        else
        {
            _BattleCaruseinfoItems[1].Init(_cCpy.carState2);

        }
        if (_cCpy.carState3 == 0)
        {
            _BattleCaruseinfoItems[2].gameObject.SetActive(false);

        }
        else
        {
            _BattleCaruseinfoItems[2].Init(_cCpy.carState3);

        }
    }


    public List<BattleStarinfoItem> starinfos;
    //战斗星星
    public void UpdateTask(s2c_cpy_task _cCpy,CopylevelInfo _copylevelInfo)
    {
        if (_copylevelInfo ==null)
        {
            return;
        }
        // Each star entry is a comma-separated "kind,target" string. The first field must parse as
        // an int; the second is needed only for kinds other than 1, 4 and 6.
        var star1 = _copylevelInfo.star1.Split(',');
        var star2 = _copylevelInfo.star2.Split(',');
        var star3 = _copylevelInfo.star3.Split(',');



        // With no server message yet, every task shows as accepted with zero progress.
        if (_cCpy ==null)
        {
            // Kinds 1, 6 and 4 are shown as one-step goals with a target of 1, whatever the
            // config's second field says.
            if ((int.Parse(star1[0]) == 1) || (int.Parse(star1[0]) == 6) || (int.Parse(star1[0]) == 4))
            {
                starinfos[0].Init(eCopyTask.eCopyTaskAccept, _copylevelInfo.dscr1, "[" + 0 + "/" + 1 + "]");
            }
            else
            {
                starinfos[0].Init(eCopyTask.eCopyTaskAccept, _copylevelInfo.dscr1, "[" + 0 + "/" + star1[1] + "]");
            }
            if ((int.Parse(star2[0]) == 1) || (int.Parse(star2[0]) == 6) || (int.Parse(star2[0]) == 4))
            {
                starinfos[1].Init(eCopyTask.eCopyTaskAccept, _copylevelInfo.dscr2, "[" + 0 + "/" + 1 + "]");
            }
            else
            {
                starinfos[1].Init(eCopyTask.eCopyTaskAccept, _copylevelInfo.dscr2, "[" + 0 + "/" + star2[1] + "]");
            }
            if ((int.Parse(star3[0]) == 1) || (int.Parse(star3[0]) == 6) || (int.Parse(star3[0]) == 4))
            {
                starinfos[2].Init(eCopyTask.eCopyTaskAccept, _copylevelInfo.dscr3, "[" + 0 + "/" + 1 + "]");
            }
            else
            {
                starinfos[2].Init(eCopyTask.eCopyTaskAccept, _copylevelInfo.dscr3, "[" + 0 + "/" + star3[1] + "]");
            }
        }
        else
        {
			


			if ((int.Parse(star1[0]) == 1) || (int.Parse(star1[0]) == 6) || (int.Parse(star1[0]) == 4))
            {
                starinfos[0].Init((eCopyTask)_cCpy.taskState1, _copylevelInfo.dscr1, "[" + _cCpy.taskValue1 + "/" + 1 + "]");
                
            }
            else
            {
				// Progress shown is capped at the target: star1 "2,5" with taskValue1 7 shows
				// "[5/5]", with 3 it shows "[3/5]". One-step kinds show the raw value and are not
				// capped.
				if (_cCpy.taskValue1 > int.Parse(star1[1]))
				{
					starinfos[0].Init((eCopyTask)_cCpy.taskState1, _copylevelInfo.dscr1, "[" + star1[1] + "/" + star1[1] + "]");
				}
				else
				{
					starinfos[0].Init((eCopyTask)_cCpy.taskState1, _copylevelInfo.dscr1, "[" + _cCpy.taskValue1 + "/" + star1[1] + "]");
				}
                



            }
            // The second and third stars follow the same rules, using their own config string,
            // description, state and value.
            if ((int.Parse(star2[0]) == 1) || (int.Parse(star2[0]) == 6) || (int.Parse(star2[0]) == 4))
            {
                starinfos[1].Init((eCopyTask)_cCpy.taskState2, _copylevelInfo.dscr2, "[" + _cCpy.taskValue2 + "/" + 1 + "]");
            }
            else
            {
				if (_cCpy.taskValue2 >  int.Parse(star2[1]))
				{
					starinfos[1].Init((eCopyTask)_cCpy.taskState2, _copylevelInfo.dscr2, "[" + star2[1] + "/" + star2[1] + "]");

				}
				else
				{
					starinfos[1].Init((eCopyTask)_cCpy.taskState2, _copylevelInfo.dscr2, "[" + _cCpy.taskValue2 + "/" + star2[1] + "]");
				}



			}
            if ((int.Parse(star3[0]) == 1) || (int.Parse(star3[0]) == 6) || (int.Parse(star3[0]) == 4))
            {
                starinfos[2].Init((eCopyTask)_cCpy.taskState3, _copylevelInfo.dscr3, "[" + _cCpy.taskValue3 + "/" + 1 + "]");
            }
            else
            {
				if (_cCpy.taskValue3 > int.Parse(star3[1]))
				{
					starinfos[2].Init((eCopyTask)_cCpy.taskState3, _copylevelInfo.dscr3, "[" + star3[1] + "/" + star3[1] + "]");
				}
				else
				{
					starinfos[2].Init((eCopyTask)_cCpy.taskState3, _copylevelInfo.dscr3, "[" + _cCpy.taskValue3 + "/" + star3[1] + "]");
				}
			}

        }
    }
    
}
