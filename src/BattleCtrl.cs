/*
 * Sits between the battle screen view and the game logic, caching battle state pushed from
 * elsewhere (mode, team kills, rankings, career-mode car and task, buffs) and writing it into the
 * view whenever a view exists. OpenView opens the window, and GetUIWindowViewBase, its callback,
 * hooks the per-frame update and touch handlers to the view's buttons, replays any mode chosen
 * before the view existed, and refreshes ranks, score and skill icons. Touch handlers pass through
 * OnbExecute, which requires a living player car and a begun game, before driving the car's
 * operation manager. Skill buttons gate release on MP cost and then on a Time.time cooldown.
 * ResetDataEmpty drops the view and per-battle latches, and UnloadData clears the cached server
 * data.
 */
using ZalviTix;
using System.Collections.Generic;
using UnityEngine;

public class BattleCtrl : UISingleton<BattleCtrl>, ISystemCtrl
{

    /// <summary>
    /// One queued tip; its three values are handed unchanged to the view's PlayBattleTipsUI.
    /// </summary>
    public class BattleTipsData
    {
        public int param1;
        public int param2;
        public int type;

        public BattleTipsData()
        { }
    }

    /// <summary>
    /// 战斗界面
    /// </summary>
    public UIBattleView m_UIBattleView;
    /// <summary>
    /// Copied from the view in GetUIWindowViewBase.
    /// </summary>
    public UpdateMoveJoystick updateMoveJoystick;

    public bool bStartGame = false;
    float m_startCDtime;
    private bool m_startCD;
    short CDIndex;

    /// <summary>
    /// Filled from the player car's skill list in OnShowSkillIcon; entry 0 is used for the moment
    /// move and entry 1 for the special skill, and the skill handlers read its Count when their
    /// config is still null.
    /// </summary>
    public List<int> m_OwnSkills;

    /// <summary>
    /// Set by the battletype_* methods; bInitType false means the mode arrived while no view
    /// existed, so GetUIWindowViewBase must apply it. It starts true, so with no mode setter called
    /// first, no SetModel call happens when the view opens.
    /// </summary>
    battletype _battletype;
    private bool bInitType = true;




    #region BattleSkill
    /// <summary>
    /// When false, moment-move and back-off touches are ignored; the special skill button is not
    /// affected. ResetDataEmpty sets it back to true.
    /// </summary>
    private bool bTouchMoment = true;

    /// <summary>
    /// CD
    /// </summary>
    private float _WaitSpecialSkillCDTime;

    /// <summary>
    /// Special-skill cooldown length in seconds; 1.5 until a special skill config is found, then
    /// replaced by the car's SkillCDTime on each press.
    /// </summary>
    private float _SpecialSkillTime = 1.5f;
    private SkillConfig _SpecialSkillConfig;
    /// <summary>
    /// Time.time value before which the moment move counts as cooling down; 0 at start, so the
    /// first press is never blocked by it.
    /// </summary>
    private float _WaitMomentCDTime;
    /// <summary>
    /// Moment-move cooldown length; replaced by the config's cdtime on each press once the config
    /// is resolved.
    /// </summary>
    private float _MomentCDTime = 1.5f;
    private SkillConfig _MomentSkillConfig;
    #endregion

    /// <summary>
    /// True while the upgrade panel is open and its guide hint has not yet appeared; GuildUpdate
    /// only counts down while it is set.
    /// </summary>
    bool bStartGuild = false;

    /// <summary>
    /// Seconds left before the guide hint shows; reset to 5 only when the hint fires, so
    /// CloseUpgrade leaves any remaining time for the next upgrade panel.
    /// </summary>
    float intervaltimestop = 5f;

    /// <summary>
    /// Team kill totals read by RefreshTeampk; null hides the team progress effect.
    /// </summary>
    public syn_teampk Teampk;

    /// <summary>
    /// Score and kill count, shown by RefreshScoreAndKilloNum only once guidance has stopped.
    /// </summary>
    public s2c_selfbattleinfo BattleInfo;

    /// <summary>
    /// Ranking entries in display order; an entry's position plus one is its rank (see GetRank).
    /// </summary>
    List<battlerankdata> listi;

    /// <summary>
    /// Registers the quit-button listener for the controller's lifetime; Dispose removes the same
    /// handler.
    /// </summary>
    public BattleCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIBattleView_quitbureaubtn", OnQuitBureau);
    }
    /// <summary>
    /// Opens the setup window with SetbOutside(false) when the battle view's quit button raises its
    /// event.
    /// </summary>
    void OnQuitBureau(object[] p)
    {
        UISingleton<SetupCtrl>.Instance.SetbOutside(false);
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UISetupView);
    }
    /// <summary>
    /// Handles one countdown tick. A positive value only shows the number and plays the count
    /// sound; zero or below also sets the game-begin flag that OnbExecute requires, switches the
    /// view into operating mode and hides the countdown root. With no view the tick is dropped
    /// entirely, including the game-begin flag.
    /// </summary>
    public void OnBattleCDTime(int cdtime)
    {
        // 显示开始倒计时
        if (m_UIBattleView == null)
        {
            return;
        }
        m_UIBattleView.OnShowStartCDTime(cdtime);
        if (cdtime <= 0)
        {
            SoundTools.PlaySound(SOUND_ID.SOUND_ID_STARTDOWN, false);
            CoreGame.Instance.GameLogicInstance.SetGameBegin(true);
            //倒计时已开始 
            m_UIBattleView.OnStartOperatingMode();
            m_UIBattleView.BattleCDRoot.SetActive(false);
        }
        else
        {
            SoundTools.PlaySound(SOUND_ID.SOUND_ID_ONETWOTHREE, false);
        }
    }

    void OnUpdate()
    {
        GuildUpdate();
    }

    /// <summary>
    /// 打开UIBattleView窗口，执行主界面跳转
    /// </summary>
    /// <param name="obj"></param>
    public void GetUIWindowViewBase(GameObject obj)
    {
        // The opened window object must carry a UIBattleView component.
        m_UIBattleView = obj.GetComponent<UIBattleView>();
        // Routes the view's per-frame callback here, which is what drives GuildUpdate.
        m_UIBattleView.OnUpdateCallBack = OnUpdate;
        updateMoveJoystick = m_UIBattleView.updateMoveJoystick;
        // While guidance is running, the new easy-touch root stays hidden.
        if (!UIGuidanceMgr.StopGuidance)
        {
            SetNewEasyTouchRoot(false);
        }
        // Replays a mode that was set before the view existed: career mode restores the cached car
        // and task, team-style modes refresh the kill bars, and limit and guide modes only set the
        // model.
        if (!bInitType)
        { 
            m_UIBattleView.SetModel((ushort)_battletype);
            if (_battletype == battletype.BATTLETYPE_CareerMode)
            {
                UpdateUsingCar(_cCpyUsingCar);
                UpdateTask(_cCpyTask);
            }
            else if (_battletype != battletype.BATTLETYPE_LIMIT && _battletype != battletype.BATTLETYPE_GUIDEMODE)
            {
                RefreshTeampk();
            }
        }

        // Touch handlers must be wired before play begins, since the skill and back-off buttons
        // have no other hookup here.
        OnETCJoystickOperation();

        bStartGame = true;
        m_UIBattleView.BattleCDRoot.SetActive(false);

        // Pushes data that may have arrived before the view opened: rankings, score and skill
        // icons.
        RefreshGridItem();
        RefreshScoreAndKilloNum();
        OnShowSkillIcon();
        
    }

    public void SetWave(int curwave, int titlewave)
    {
        if (null == m_UIBattleView)
        {
            return;
        }
        m_UIBattleView.SetWave(curwave, titlewave);
    }

    /// <summary>
    /// Each battletype_* setter follows one pattern: store the mode, and if the view is missing
    /// clear bInitType and stop so GetUIWindowViewBase applies it; otherwise set the model now.
    /// </summary>
    public void battletype_limit()
    {
        _battletype = battletype.BATTLETYPE_LIMIT;
        if (m_UIBattleView == null)
        {
            bInitType = false;
            return;
        }
        bInitType = true;
        m_UIBattleView.SetModel((ushort)_battletype);
    }

    /// <summary>
    /// Same as the other mode setters, plus an immediate team kill refresh.
    /// </summary>
    public void battletype_team()
    {
        _battletype = battletype.BATTLETYPE_TEAM;
        if (m_UIBattleView == null)
        {
            bInitType = false;
            return;
        }
        bInitType = true;
        m_UIBattleView.SetModel((ushort)_battletype);
        RefreshTeampk();
    }
    /// <summary>
    /// Same as battletype_team but with the entertainment mode value.
    /// </summary>
    public void battletype_entertainment()
    {
        _battletype = battletype.BATTLETYPE_ENTERTAINMENT;
        if (m_UIBattleView == null)
        {
            bInitType = false;
            return;
        }
        bInitType = true;
        m_UIBattleView.SetModel((ushort)_battletype);
        RefreshTeampk();
    }

    public void battletype_guidemode()
    {
        _battletype = battletype.BATTLETYPE_GUIDEMODE;
        if (m_UIBattleView == null)
        {
            bInitType = false;
            return;
        }
        bInitType = true;
        m_UIBattleView.SetModel((ushort)_battletype);
    }

    public void battletype_careermode()
    {
        _battletype = battletype.BATTLETYPE_CareerMode;
        if (m_UIBattleView == null)
        {
            bInitType = false;
            return;
        }
        bInitType = true;
        m_UIBattleView.SetModel((ushort)_battletype);
    }

    /// <summary>
    /// Reads the player's own car skills; the first entry resolves _MomentSkillConfig and names the
    /// moment button, the second names and iconifies the special button only if its config is
    /// found. An empty list leaves both buttons unchanged.
    /// </summary>
    void OnShowSkillIcon()
    {
        if (m_UIBattleView == null)
        {
            return;
        }
        CarEventLogic ownerCarEventLogic = CoreGame.Instance.GameLogicInstance.GetCar(CoreGame.Instance.ClientPlayerInstance.playerID);
        m_OwnSkills = new List<int>(ownerCarEventLogic.CarData.skills);
        if (m_OwnSkills.Count > 0)
        {
            int moveid_1 = m_OwnSkills[0];
            _MomentSkillConfig = SingletonTable<SkillConfigManager>.Instance.GetItem(moveid_1);
            m_UIBattleView.SetMomentMoveName(_MomentSkillConfig.name);
        }
        if (m_OwnSkills.Count > 1)
        {
            int moveid_2 = m_OwnSkills[1];
            SkillConfig config_moveid_2 = SingletonTable<SkillConfigManager>.Instance.GetItem(moveid_2);
            if (config_moveid_2 != null)
            {
                m_UIBattleView.SetSpecialSkillName(config_moveid_2.name);
                m_UIBattleView.SetbtnSpecialSkillSprite(config_moveid_2.icon);
            }
        }
    }

    /// <summary>
    /// Moment and special buttons fire with (position, touch) on TouchZone events; the back-off
    /// button reports its held state through a stay-press callback; rotation press and release come
    /// from the view's operation control.
    /// </summary>
    void OnETCJoystickOperation()
    {
        TouchZone etcbtn_special = m_UIBattleView.btnMomentMove.GetComponent<TouchZone>();
        etcbtn_special.OnTouchingEvent += OnMomentMove;

        TouchZone btnSpecialSkill = m_UIBattleView.btnSpecialSkill.GetComponent<TouchZone>();
        btnSpecialSkill.OnTouchingEvent += OnSpecialSkill;

        TouchControl m_ControlBackOff = m_UIBattleView.btnBackOff.GetComponent<TouchControl>();
        m_ControlBackOff.OnStayPressCallBack += OnStayPressBackOff;

        m_UIBattleView.m_TouchControlOperation.OnPressCallBack = OnPressCallBack;
        m_UIBattleView.m_TouchControlOperation.OnLeavePressRotate = OnLeavePressRotate;
    }

    /// <summary>
    /// Gate for every car control: game logic, player car and its behaviour must exist, the car
    /// must be alive, and the game must have begun through the countdown.
    /// </summary>
    bool OnbExecute()
    {
        if (CoreGame.Instance.GameLogicInstance == null)
        {
            return false;
        }
        if (CoreGame.Instance.GameLogicInstance.CarOwner == null)
        {
            return false;
        }
        if (CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour == null)
        {
            return false;
        }
        if (CoreGame.Instance.GameLogicInstance.CarOwner.m_CarDeath)
        {
            return false;
        }
        if (!CoreGame.Instance.GameLogicInstance.bGameBegin)
        {
            return false;
        }
        return true;
    }

    void OnLeavePressRotate()
    {
        CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.OnLeaveRotateCarOperation();
    }

    /// <summary>
    /// Left rotates with direction -1 and right with 1, both with the same 1 and 90 arguments, and
    /// each cancels reversing; any other state except back also cancels reversing, while back
    /// leaves it to OnStayPressBackOff.
    /// </summary>
    void OnPressCallBack(TouchControlOperation.PressState obj)
    {
        if (!OnbExecute())
        {
            return;
        }
        if (obj == TouchControlOperation.PressState.left)
        {
            CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.OnRotateCarOperation(-1, 1, 90);
            CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.SetBackCarReverse(false);
        }
        else if (obj == TouchControlOperation.PressState.right)
        {
            CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.OnRotateCarOperation(1, 1, 90);
            CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.SetBackCarReverse(false);
        }
        else if (obj != TouchControlOperation.PressState.back)
        {
            CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.SetBackCarReverse(false);
        }
    }

    public void SetTouchMoment(bool touch)
    {
        bTouchMoment = touch;
    }

    /// <summary>
    /// Unlike the moment move, this is not blocked by bTouchMoment.
    /// </summary>
    public void OnSpecialSkill(Vector3 worldPos, bool touch)
    {
        OnPlaySpecialSkill(touch);
    }

    public void OnMomentMove(Vector3 worldPos, bool touch)
    {
        if (!bTouchMoment)
        {
            return;
        }
        OnPlayMomentMove(touch);
    }

    /// <summary>
    /// True while the back button is held turns on reversing and tells guidance about it; release
    /// turns reversing off.
    /// </summary>
    void OnStayPressBackOff(bool obj)
    {
        if (!bTouchMoment)
        {
            return;
        }
        if (!OnbExecute())
        {
            return;
        }
        if (obj)
        {
            CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.SetBackCarReverse(true);
            if (!UIGuidanceMgr.StopGuidance)
            {
                UIGuidanceMgr.Instance.OnCarBack();
            }
        }
        else
        {
            CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.SetBackCarReverse(false);
        }
    }

    /// <summary>
    /// Order matters: after the gate, guidance is notified of the click even if the car cannot
    /// operate, and only a touch-down with a skill manager continues. MP is checked before
    /// cooldown, so a press without enough MP shows the not-enough notice even while cooling.
    /// </summary>
    void OnPlaySpecialSkill(bool touch)
    {
        if (!OnbExecute())
        {
            return;
        }
        UIGuidanceMgr.Instance.OnClickSkillBtn();
        if (!CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.bCarCanOperation)
        {
            return;
        }
        if (CoreGame.Instance.GameLogicInstance.CarOwner.m_CarSkillOperationMgr == null)
        {
            return;
        }
        if (touch)
        {
            // Resolved once per battle: the skill manager's second skill id is the default,
            // overridden by the car's second own skill when present; ResetDataEmpty clears it.
            if (_SpecialSkillConfig == null)
            {
                int id = CoreGame.Instance.GameLogicInstance.CarOwner.m_CarSkillOperationMgr.m_SkillId2;
                if (m_OwnSkills.Count > 1)
                {
                    id = m_OwnSkills[1];
                }
                _SpecialSkillConfig = SingletonTable<SkillConfigManager>.Instance.GetItem(id);
            }
            if (_SpecialSkillConfig != null)
            {
                if (CoreGame.Instance.GameLogicInstance.CarOwner.GetCurrMP() < _SpecialSkillConfig.costmp)
                {
                    m_UIBattleView.SetFlutter(m_UIBattleView.btnSpecialSkill, UIBATTLENOTICE.MOVENOT);
                    return;
                }
                // The cooldown length comes from car data, not the skill config.
                _SpecialSkillTime = CoreGame.Instance.GameLogicInstance.CarOwner.CarData.SkillCDTime;
            }
            if (Time.time < _WaitSpecialSkillCDTime)
            {
                m_UIBattleView.SetFlutter(m_UIBattleView.btnSpecialSkill, UIBATTLENOTICE.MOVECOOLING);
                return;
            }
            // Example: SkillCDTime 3 and a press at Time.time 10 sets the wait to 13; a press at
            // 12 shows the cooling notice, one at 13 releases again.
            _WaitSpecialSkillCDTime = Time.time + _SpecialSkillTime;
            m_UIBattleView.SetSpecialSkillCDTime(_SpecialSkillTime);
            CoreGame.Instance.GameLogicInstance.CarOwner.OnReleaseSkill();
        }
    }

    /// <summary>
    /// Mirrors OnPlaySpecialSkill for the first skill, with an extra stop while IsImpactEnd is set,
    /// the cooldown taken from the config's cdtime, and a sound after release.
    /// </summary>
    void OnPlayMomentMove(bool touch)
    {
        if (!OnbExecute())
        {
            return;
        }
        UIGuidanceMgr.Instance.OnClickSkillBtn();
        if (!CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.bCarCanOperation)
        {
            return;
        }
        if (CoreGame.Instance.GameLogicInstance.CarOwner.m_CarSkillOperationMgr == null)
        {
            return;  
        }
        if (touch)
        {
            if (CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.IsImpactEnd)
            {
                return;
            }
           
            // Default is the skill manager's first skill id, overridden by the car's first own
            // skill when present.
            if (_MomentSkillConfig == null)
            {
                int id = CoreGame.Instance.GameLogicInstance.CarOwner.m_CarSkillOperationMgr.m_SkillId1;
                if (m_OwnSkills.Count > 0)
                {
                    id = m_OwnSkills[0];
                }
                _MomentSkillConfig = SingletonTable<SkillConfigManager>.Instance.GetItem(id);
            }
            if (_MomentSkillConfig != null)
            {
                if (CoreGame.Instance.GameLogicInstance.CarOwner.GetCurrMP() < _MomentSkillConfig.costmp)
                {
                    m_UIBattleView.SetFlutter(m_UIBattleView.btnMomentMove, UIBATTLENOTICE.MOVENOT);
                    return;
                }
                _MomentCDTime = _MomentSkillConfig.cdtime;
            }
            if (Time.time < _WaitMomentCDTime)
            {
                m_UIBattleView.SetFlutter(m_UIBattleView.btnMomentMove, UIBATTLENOTICE.MOVECOOLING);
                return;
            }
            // Example: cdtime 1.5 and a press at Time.time 20 blocks presses until 21.5.
            _WaitMomentCDTime = Time.time + _MomentCDTime;
            m_UIBattleView.SetMomentCDTime(_MomentCDTime);
            CoreGame.Instance.GameLogicInstance.CarOwner.OnReleaseNormalSkill();
            BattleSoundManager.Play_AddV_Sound();
        }
    }

    /// <summary>
    /// Only this setter checks for a missing view; the button setters below call the view directly.
    /// </summary>
    public void SetNewEasyTouchRoot(bool active)
    {
        if (m_UIBattleView != null)
        {
            m_UIBattleView.SetNewEasyTouchRoot(active);
        }
    }

    public void SetBtnSpecialSkill(bool active)
    {
        m_UIBattleView.SetBtnSpecialSkill(active);
    }

    public void SetBtnMomentMove(bool active)
    {
        m_UIBattleView.SetBtnMomentMove(active);
    }

    public void SetBtnBackOff(bool active)
    {
        m_UIBattleView.SetBtnBackOff(active);
    }
    public void SetBtnQuitBureau(bool active)
    {
        m_UIBattleView.SetBtnQuitBureau(active);
    }
    public void SetExpObjGameObject(bool active)
    {
        m_UIBattleView.SetExpObjGameObject(active);
    }

    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIBattleView_quitbureaubtn", OnQuitBureau);
    }

    /// <summary>
    /// Clears the start-countdown flag, then opens the window with GetUIWindowViewBase as the
    /// callback that receives the created object.
    /// </summary>
    public void OpenView(UIASSETS_ID type)
    {
        m_startCD = false;
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    #region 战斗内容
    /// <summary>
    /// 刷新玩家等级
    /// </summary>
    public void RefreshLV()
    {
        if (m_UIBattleView == null)
            return;
        CarEventLogic ownerCarEventLogic = CoreGame.Instance.GameLogicInstance.GetCar(CoreGame.Instance.ClientPlayerInstance.playerID);
        if (ownerCarEventLogic == null)
            return;
        m_UIBattleView.Setlb_lv(ownerCarEventLogic.CarData.level.ToString());
        LevelData currLevel = SingletonTable<LevelDataManager>.Instance.GetItem(ownerCarEventLogic.CarData.level);
        // Fraction of the current level's required exp, for the slider; e.g. exp 30 against a
        // level row exp of 120 gives 0.25.
        float exp = float.Parse(ownerCarEventLogic.CarData.exp.ToString()) / float.Parse(currLevel.exp.ToString());
        m_UIBattleView.Setexp_slider(exp);
    }

    /// <summary>
    /// 显示升级界面
    /// </summary>
    /// <param name="grate"></param>
    /// <param name="intlist"></param>
    public void OpenUpgrade(int grate, int[] intlist)
    {
        if (m_UIBattleView == null || intlist == null)
        {
            return;
        }
        // Besides showing the panel, this starts the guide-hint countdown through bStartGuild.
        m_UIBattleView.StartOpenUpgrade( grate,  intlist);
        m_UIBattleView.battleSkill.gameObject.SetActive(true);
        bStartGuild = true;
    }

    /// <summary>
    /// 关闭升级界面
    /// </summary>
    public void CloseUpgrade()
    {
        if (m_UIBattleView == null)
        {
            return;
        }
        m_UIBattleView.battleSkill.gameObject.SetActive(false);
        bStartGuild = false;
        m_UIBattleView.StartGuild.SetActive(false);
    }
    
    /// <summary>
    /// 指导动画时间
    /// </summary>
    public void GuildUpdate()
    {
        // Called every frame through OnUpdate; subtracts frame time, and once the total reaches 5
        // seconds (e.g. 300 frames of 1/60 s) shows the guide hint once and stops counting.
        if (bStartGuild)
        {
            intervaltimestop = intervaltimestop - Time.deltaTime;
            if (intervaltimestop <= 0)
            {
                intervaltimestop = 5f;
                bStartGuild = false;
                m_UIBattleView.StartGuild.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 刷新战队
    /// </summary>
    public void RefreshTeampk()
    {
        if (Teampk == null)
        {
            m_UIBattleView.Team_effect.SetActive(false);
            return;
        }
        syn_teampk teamModel = Teampk;
        if (teamModel == null)
        {
            return;
        }
        if (m_UIBattleView == null)
        {
            return;
        }
        // Kill totals are divided by this table value to fill the bars; e.g. red 10 and blue 15
        // against 50 give 0.2 and 0.3.
        float killcund =  SingletonTable<ParamsDataManager>.Instance.GetItem(6).value;//获取击杀对比最大值

        m_UIBattleView.SetLb_RedKill(teamModel.redteam.teamkill.ToString());
        m_UIBattleView.Setslider_red((float)teamModel.redteam.teamkill / killcund);

        m_UIBattleView.SetLb_blueKill(teamModel.blueteam.teamkill.ToString());
        m_UIBattleView.Setslider_blue((float)teamModel.blueteam.teamkill / killcund);
        
        //红蓝进度特效
        if (teamModel.redteam.teamkill == teamModel.blueteam.teamkill)
        {
            m_UIBattleView.Team_effect.SetActive(false);
        }
        else if (teamModel.redteam.teamkill < teamModel.blueteam.teamkill)
        {
            m_UIBattleView.Team_effect.transform.position = m_UIBattleView.GetSlider_blue();
            m_UIBattleView.Team_effect.SetActive(true);
        }
        else if (teamModel.redteam.teamkill > teamModel.blueteam.teamkill)
        {
            m_UIBattleView.Team_effect.transform.position = m_UIBattleView.GetSlider_red();
            m_UIBattleView.Team_effect.SetActive(true);
        }       
    }

    public void RefreshScoreAndKilloNum()
    {
        if (m_UIBattleView == null)
        {
            return;
        }
        // Score and kills are written only after guidance has stopped.
        if (UIGuidanceMgr.StopGuidance)
        {
            if (BattleInfo != null)
            {
                m_UIBattleView.SetLb_CurScoreNum(BattleInfo.score.ToString());
                m_UIBattleView.SetLb_Curkill(BattleInfo.killcount.ToString());
            }
        }
    }

    /// <summary>
    /// 设置战斗游戏结束时排行榜数据
    /// </summary>
    /// <param name="battlerankdataList"></param>
    public void Setbattlerankdata(List<battlerankdata> battlerankdataList)
    {
        // Keeps the caller's list reference rather than a copy, and redraws at once if the view
        // exists.
        listi = battlerankdataList;
        RefreshGridItem();
    }

    /// <summary>
    /// 刷新UI界面
    /// </summary>
    public void RefreshGridItem()
    {
        if (m_UIBattleView == null)
        {
            return;
        }
        if(listi == null)
        {
            return;
        }
        // Each entry uses the view item at the same index, so the view needs at least as many
        // items as entries. Known cars are shown with the last argument 1 for the local player and
        // 0 for others, and their head bar gets the rank; an unknown car is logged and its item is
        // shown without new data.
        for (int i = 0; i < listi.Count; i++)
        {
            m_UIBattleView.RankinglistPanelItemList[i].gameObject.SetActive(true);
            if (CoreGame.Instance.GameLogicInstance.GetCar(listi[i].userid) != null)
            {
                if (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(listi[i].userid))
                {
                    m_UIBattleView.RankinglistPanelItemList[i].GetComponent<RankinglistPanelItem>().Init(CoreGame.Instance.GameLogicInstance.GetCar(listi[i].userid).CarData.username, listi[i].score, 1);
                    if (HaemalStrandManager.Instance().GetHaemalStrand(listi[i].userid) != null)
                    {
                        HaemalStrandManager.Instance().GetHaemalStrand(listi[i].userid).SetRank(GetRank(listi[i].userid));
                    }
                }
                else
                {
                    m_UIBattleView.RankinglistPanelItemList[i].GetComponent<RankinglistPanelItem>().Init(CoreGame.Instance.GameLogicInstance.GetCar(listi[i].userid).CarData.username, listi[i].score, 0);
                    if (HaemalStrandManager.Instance().GetHaemalStrand(listi[i].userid) != null)
                    {
                        HaemalStrandManager.Instance().GetHaemalStrand(listi[i].userid).SetRank(GetRank(listi[i].userid));
                    }
                }
            }
            else
            {
                ClientLog.Instance.LogError(string.Format("GlobalDataMgr.Insance.battleinitdataDic  {0}  is null", listi[i].userid));
            }
        }
        // Items beyond the entry count are hidden, so a shorter list leaves no stale rows.
        for (int i = listi.Count; i < m_UIBattleView.RankinglistPanelItemList.Count; i++)
        {
            m_UIBattleView.RankinglistPanelItemList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 战斗中切换操作模式，要获取当前玩家积分
    /// </summary>
    /// <returns></returns>
    public int GetCurScore()
    {
        // Returns the local player's score from the ranking list, or 0 when there is no list or
        // the player is not in it.
        if (listi == null)
        {
            return 0;
        }
        for (int i = 0; i < listi.Count; i++)
        {
            if (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(listi[i].userid))
            {
                return listi[i].score;
            }
        }
        return 0;
    }

    /// <summary>
    /// One-based position in the ranking list; e.g. a user at index 2 gets rank 3, and a missing
    /// user or missing list gives 0.
    /// </summary>
    public int GetRank(int userid)
    {
        if (listi == null)
        {
            return 0;
        }
        int rank = 0;
        for (int i = 0; i < listi.Count; i++)
        {
            if (listi[i].userid == userid)
            {
                rank = i + 1;
                return rank;
            }
        }
        return rank;
    }
    #endregion

    /// <summary>
    /// 地图排行榜Item
    /// </summary>

    List<GameObject> RankingListPanelObjList = new List<GameObject>();

    /// <summary>
    /// 战斗结束
    /// </summary>
    public void ResetDataEmpty()
    {
        // Battle-end reset: cleared skill configs are re-resolved on the next press, the dropped
        // view makes the null-checked methods skip UI work, and the game-over latch is released.
        // Cached server data is cleared separately by UnloadData.
        RankingListPanelObjList.Clear();
        _SpecialSkillConfig = null;
        _MomentSkillConfig = null;
        m_UIBattleView = null;
        _gameover = false;
        SetTouchMoment(true);
    }

    /// <summary>
    /// Battle length in seconds used by SetFindshTime.
    /// </summary>
    int _gameLimit;

    public int GameLimit
    {
        get { return _gameLimit; }
        set { _gameLimit = value; }
    }
    System.DateTime TargetTime;
    public void SetFindshTime()
    {
        // Wall-clock finish time; e.g. GameLimit 180 gives now plus three minutes. Must be set
        // before StartLimit passes it to the view.
        TargetTime = System.DateTime.Now.AddSeconds(GameLimit);
    }

    public void StartLimit()
    {
        m_UIBattleView.StartLimit(TargetTime);
    }

    public void Set_SceneTrap_Meteorite_Visble(bool bShow, float fTime)
    {
        if (null == m_UIBattleView)
        {
            return;
        }
        m_UIBattleView.Set_SceneTrap_Meteorite_Visble(bShow, fTime);
    }

    /// <summary>
    /// Latch set by SetOperationRoot when called with gamerover true.
    /// </summary>
    bool _gameover;

    public void SetKillContent(string content, string content2)
    {
        if (null == m_UIBattleView)
        {
            return;
        }
        m_UIBattleView.SetKillContent(content, content2);
    }

    /// <summary>
    /// The car's mode is switched only inside a battle; the view part runs whenever a view exists,
    /// with 5f as its argument.
    /// </summary>
    public void SetOperatingMode()
    {
        if (CoreGame.Instance.InBattle())
        {
            CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.
                SetOperatingMode();
        }
        if (null == m_UIBattleView)
        {
            return;
        }
        m_UIBattleView.SetOperatingMode(5f);
    }

    public void SetTouchModeExplain(bool active)
    {
        if (null == m_UIBattleView)
        {
            return;
        }
        m_UIBattleView.SetTouchModeExplain(active);
    }

    public void SetCameraAngle()
    {
        if (!CoreGame.Instance.InBattle())
        {
            return;
        }
        CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOwner.SetCameraAngle();
    }

    /// <summary>
    /// Tips are only appended here; the view is told to play the head of the list only when the new
    /// entry is the first one, so later entries wait in the list.
    /// </summary>
    public List<BattleTipsData> _battletipsLst = new List<BattleTipsData>();

    public void PlayBattleTips(int param1, int param2, int type)
    {
        BattleTipsData newdata = new BattleTipsData();
        newdata.param1 = param1;
        newdata.param2 = param2;
        newdata.type = type;
        _battletipsLst.Add(newdata);
        if (_battletipsLst.Count == 1)
        {
            m_UIBattleView.PlayBattleTipsUI(_battletipsLst[0].param1, _battletipsLst[0].param2, _battletipsLst[0].type);
        }
    }

    /// <summary>
    /// Once a call passes gamerover true, every later call is ignored until ResetDataEmpty clears
    /// the latch; e.g. (false, true) hides the root and a following (true) call does nothing.
    /// </summary>
    public void SetOperationRoot(bool active, bool gamerover = false)
    {
        if (m_UIBattleView == null)
        {
            return;
        }
        if (_gameover)
        {
            return;
        }
        _gameover = gamerover;
        m_UIBattleView.SetOperationRoot(active);
    }

    /// <summary>
    /// LevelID selects the copy-level row that UpdateTask loads lazily into _copylevelInfo.
    /// </summary>
    public int LevelID;
    CopylevelInfo _copylevelInfo;

    /// <summary>
    /// Latest career-mode car and task messages, kept so GetUIWindowViewBase can replay them to a
    /// view that opens later.
    /// </summary>
    ZalviTix.s2c_cpy_using_car _cCpyUsingCar;
    ZalviTix.s2c_cpy_task _cCpyTask;

    public void UpdateUsingCar(ZalviTix.s2c_cpy_using_car _cCpy)
    {
        _cCpyUsingCar = _cCpy;
        if (m_UIBattleView == null)
        {
            return;
        }
        m_UIBattleView.UpdateUsingCar(_cCpy);
    }

    /// <summary>
    /// The message is cached even without a view; the level info is looked up once when LevelID is
    /// nonzero and reused until UnloadData clears it.
    /// </summary>
    public void UpdateTask(ZalviTix.s2c_cpy_task _cCpy)
    {
        _cCpyTask = _cCpy;
        if (m_UIBattleView == null)
        {
            return;
        }
        if (_copylevelInfo == null && LevelID != 0)
        {
            _copylevelInfo = SingletonTable<CopylevelInfoMabager>.Instance.GetItem(LevelID);
        }
        m_UIBattleView.UpdateTask(_cCpy, _copylevelInfo);
    }

    /// <summary>
    /// Clears cached server data for the next battle; view and latches are reset by ResetDataEmpty
    /// instead.
    /// </summary>
    public void UnloadData()
    {
        listi = null;
        BattleInfo = null;
        Teampk = null;
        if (_skillConfigs != null)
        {
            _skillConfigs.Clear();
            _skillConfigs = null;
        }
        _copylevelInfo = null;
        LevelID = 0;
        _cCpyUsingCar = null;
        _cCpyTask = null;
    }


    /// <summary>
    /// Active buff skills, kept sorted by type for the buff icon row.
    /// </summary>
    private List<SkillConfig> _skillConfigs = new List<SkillConfig>();
    /// <summary>
    /// Recreates the list if UnloadData nulled it, appends, then sorts ascending by type with the
    /// nested swap loop; e.g. types 3, 1, 2 end as 1, 2, 3.
    /// </summary>
    public void AddBuffData(SkillConfig _skillConfig)
    {
        if (_skillConfigs == null)
        {
            _skillConfigs = new List<SkillConfig>();
        }
        _skillConfigs.Add(_skillConfig);
        for (int i=0;i< _skillConfigs.Count; ++i)
        {
            for (int j = 0; j < _skillConfigs.Count; ++j)
            {
                if (_skillConfigs[i].type < _skillConfigs[j].type)
                {
                    SkillConfig tempSkill = _skillConfigs[i];
                    _skillConfigs[i] = _skillConfigs[j];
                    _skillConfigs[j] = tempSkill;
                }
            }
        }
        // With fewer buffs than icon slots the first slots are filled and the rest hidden; with an
        // exact fit all are filled; with more buffs than slots the icons are left unchanged.
        if (_skillConfigs.Count < m_UIBattleView.BuffSkillList.Count)
        {
            for (int i = 0; i < _skillConfigs.Count; ++i)
            {
                m_UIBattleView.BuffSkillList[i].spriteName = _skillConfigs[i].iconxiao;
                m_UIBattleView.BuffSkillList[i].gameObject.SetActive(true);
            }
            for (int j = _skillConfigs.Count; j < m_UIBattleView.BuffSkillList.Count; ++j)
            {
                m_UIBattleView.BuffSkillList[j].gameObject.SetActive(false);
            }
        }
        else if (_skillConfigs.Count == m_UIBattleView.BuffSkillList.Count)
        {
            for (int i = 0; i < m_UIBattleView.BuffSkillList.Count; ++i)
            {
                m_UIBattleView.BuffSkillList[i].spriteName = _skillConfigs[i].iconxiao;
                m_UIBattleView.BuffSkillList[i].gameObject.SetActive(true);
            }
        }
    }
}
