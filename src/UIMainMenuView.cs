/*
 * Runs the main menu window: clicks on its buttons become named dispatcher events, setters fill in
 * player name, portrait sprite, rank and trophy count, and an experience bar animates toward the
 * player's current experience. OnUpdate ticks MainMenuCtrl on each call and then advances the bar.
 * The bar divides by _maxExp, which SetLevel reads from the level table, and it starts from
 * GlobalDataMgr's _BeForeExp, which the animation later brings up to date. ShowReddot turns a bit
 * mask into red-dot badges. OnDeblocking shows or hides lock overlays by level and guide step.
 * ShowGroundMsg, ShowGroundObj and HideShowMsgObj drive a scrolling message strip.
 */
using UnityEngine;
using System;

/// <summary>
/// Overrides the UIWindowViewBase hooks OnGetBtnClick, OnStart, OnUpdate, OnOpen and
/// BeforeOnDestroy.
/// </summary>
public class UIMainMenuView : UIWindowViewBase
{
    #region field



    /// <summary>
    /// OnGetBtnClick tells these button objects apart by GameObject name alone, so each clickable
    /// button needs a name that no other button here uses.
    /// </summary>
    [SerializeField]
    GameObject cmdokbtn;
    [SerializeField]
    public GameObject setupbtn;
    [SerializeField]
    GameObject achievementbtn;
    [SerializeField]
    public GameObject rankinglistbtn;
    [SerializeField]
    public GameObject carparkbton;
    [SerializeField]
    public GameObject endlessmodebtn;
    [SerializeField]
    public GameObject timedmodebtn;
    [SerializeField]
    public GameObject entertainmentbtn;//娱乐模式
    [SerializeField]
    public GameObject copybtn;
    [SerializeField]
    public GameObject friendbtn;
    [SerializeField]
    GameObject mailbtn;
    [SerializeField]
    GameObject carexchangebtn;
    [SerializeField]
    public GameObject partsshopbtn;
    [SerializeField]
    GameObject luckybtn;
    [SerializeField]
    public GameObject myCarbtn;
    [SerializeField]
    public GameObject MaterialsMallbtn;
    [SerializeField]
    GameObject headportrait;
    [SerializeField]
    UISprite headportraitheadSprite;
    [SerializeField]
    UILabel lblplayername;
    [SerializeField]
    UISprite dangrading;
    [SerializeField]
    UILabel Lb_dangrading;
    [SerializeField]
    UISprite cup;
    [SerializeField]
    UILabel lblcupnum;
    /// <summary>
    /// Gets drag events, wired in OnStart, that go to MainMenuCtrl's car model manager; a click on
    /// it also raises its own dispatcher event.
    /// </summary>
    [SerializeField]
    GameObject DragCarModel;

    [SerializeField]
    UILabel _lblLevel;
    [SerializeField]
    UILabel _lblexp;
    /// <summary>
    /// The bar's value is experience divided by _maxExp. SetLevel sets it from the last shown
    /// experience, and UpdateExpSlider then moves it toward the current experience.
    /// </summary>
    [SerializeField]
    UISlider _sliderExp;
    /// <summary>
    /// Active only while the bar is moving: it is hidden in OnStart and again when the bar reaches
    /// its target.
    /// </summary>
    [SerializeField]
    GameObject _objExpEffect;
    [SerializeField]
    UILabel _lbl_cmd;

    [SerializeField]
    GameObject _GroundMsgObj;
    [SerializeField]
    UILabel _lblGroundMsg;
    /// <summary>
    /// ShowGroundMsg turns this on and HideShowMsgObj turns it off; _GroundMsgObj holds the label
    /// that is tweened.
    /// </summary>
    [SerializeField]
    GameObject _objShowMSg;

    public GameObject CarModelRoot;

    public GameObject exptipbtn;
    public GameObject timedmodetipbtn;
    public GameObject endlessmodetipbtn;
    public GameObject badgetipbtn;
    public GameObject shouchongbtn;
    public GameObject daysigninbtn;
    public GameObject welfarebtn;

    public Animation _Animation;

    /// <summary>
    /// Experience needed for the current level, read in SetLevel from the row for the current
    /// level; it stays 0 until such a row has been found.
    /// </summary>
    int _maxExp;

    #region 锁定和解锁UI

    /// <summary>
    /// Lock overlays sit over their buttons. OnDeblocking toggles some of them, and OnClickLockBtn
    /// gives each one a click that shows a message id.
    /// </summary>
    [SerializeField]
    GameObject endlessmodeLock;
    [SerializeField]
    GameObject entertainmentbLock;
    [SerializeField]
    GameObject copybLock;
    [SerializeField]
    GameObject carparkLock;
    [SerializeField]
    GameObject myCarLock;

    [SerializeField]
    GameObject MaterialsMallLock;

    [SerializeField]
    GameObject rankinglistLock;
    [SerializeField]
    GameObject partsshopLock;
    [SerializeField]
    GameObject daysigninLock;

    #endregion

    /// <summary>
    /// Taken from Time.realtimeSinceStartup, so the stamp is not affected by Time.timeScale.
    /// </summary>
    float _showGroundMsgTime;


    #endregion



    #region MonoMethod

    /// <summary>
    /// Compares the clicked object's name, ignoring case, with each button in turn and dispatches
    /// "UIMainMenuView_" plus that button's field name for the first match. A null field is
    /// skipped, and a name that matches no button raises nothing.
    /// </summary>
    protected override void OnGetBtnClick(GameObject go)
    {
        if ((null != cmdokbtn) && go.name.Equals(cmdokbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_cmd_ok");
        }
        else if ((null != shouchongbtn) && go.name.Equals(shouchongbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_shouchongbtn");
        }
        else if ((null != welfarebtn) && go.name.Equals(welfarebtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_welfarebtn");
        }
        else if ((null != daysigninbtn) && go.name.Equals(daysigninbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_daysigninbtn");
        }
        else if ((null != setupbtn) && go.name.Equals(setupbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_setupbtn");
        }
        else if ((null != friendbtn) && go.name.Equals(friendbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_friendbtn");
        }
        else if ((null != achievementbtn) && go.name.Equals(achievementbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_achievementbtn");
        }
        else if ((null != rankinglistbtn) && go.name.Equals(rankinglistbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_rankinglistbtn");
        }
        else if ((null != carparkbton) && go.name.Equals(carparkbton.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_carparkbton");
        }
        else if ((null != endlessmodebtn) && go.name.Equals(endlessmodebtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_endlessmodebtn");
        }
        else if ((null != timedmodebtn) && go.name.Equals(timedmodebtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_timedmodebtn");
        }
        else if ((null != headportrait) && go.name.Equals(headportrait.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_headportrait");
        }
        else if ((null != entertainmentbtn) && go.name.Equals(entertainmentbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_entertainmentbtn");
        }
        else if ((null != copybtn) && go.name.Equals(copybtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_copybtn");
        }
        else if ((null != DragCarModel) && go.name.Equals(DragCarModel.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_DragCarModel");
        }
        else if ((null != carexchangebtn) && go.name.Equals(carexchangebtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_carexchangebtn");
        }
        else if ((null != partsshopbtn) && go.name.Equals(partsshopbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_partsshopbtn");
        }
        else if ((null != luckybtn) && go.name.Equals(luckybtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_luckybtn");
        }
        else if ((null != myCarbtn) && go.name.Equals(myCarbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_myCarbtn");
        }
        else if ((null != mailbtn) && go.name.Equals(mailbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_mailbtn");
        }
        else if ((null != exptipbtn) && go.name.Equals(exptipbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_exptipbtn");
        }
        else if ((null != timedmodetipbtn) && go.name.Equals(timedmodetipbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_timedmodetipbtn");
        }
        else if ((null != endlessmodetipbtn) && go.name.Equals(endlessmodetipbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_endlessmodetipbtn");
        }
        else if ((null != badgetipbtn) && go.name.Equals(badgetipbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_badgetipbtn");
        }
        else if ((null != MaterialsMallbtn) && go.name.Equals(MaterialsMallbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMainMenuView_MaterialsMallbtn");
        }
    }

    protected override void OnStart()
    {
        base.OnStart();
        // Registers this view with the guidance manager under UIMainMenuView, then opens the
        // guidance view in the scene's center container.
        UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UIMainMenuView, this);
        UISystemGuidanceMgr.Instance.OpenUIGuidanceView(UISceneViewBase.Insance.Container_Center);

        // Drag deltas on the car model go to OnDragCarModel, not through the click dispatcher.
        UIEventListener.Get(this.DragCarModel).onDrag = OnDragCarModel;


        // 显示经验特效
        _objExpEffect.SetActive(false);



    }
    /// <summary>
    /// Passes the dragged object and its delta, unchanged, to MainMenuCtrl's car model manager.
    /// </summary>
    void OnDragCarModel(GameObject go, Vector2 delta)
    {
        UISingleton<MainMenuCtrl>.Instance.m_UIMainCarModelMgr.OnDragCarModel(go, delta);
    }
    /// <summary>
    /// MainMenuCtrl is ticked first, then the experience bar and the message strip are advanced.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
        UISingleton<MainMenuCtrl>.Instance.Update();

        //更新经验条
        UpdateExpSlider();


        // 更新显示ObjMsg;
        UpdateGroundMsg();

    }
    /// <summary>
    /// Reads reddotcount as bit flags: a set bit adds a red dot to its button and a clear bit
    /// removes it. Both 0x0001 and 0x0002 map to the achievement button, so either one shows its
    /// dot. Example: 0x0014 sets 0x0004 and 0x0010, which adds dots to the ranking list and mail
    /// buttons and removes all the others.
    /// </summary>
    public void ShowReddot(int reddotcount)
    {
        if ((reddotcount & 0x0003) != 0)
        {
            UIRedDotPromptMgr.AddRedDot(achievementbtn);
        }
        else
        {
            UIRedDotPromptMgr.RemoveRedDot(achievementbtn);
        }
        if ((reddotcount & 0x0004) != 0)
        {
            UIRedDotPromptMgr.AddRedDot(rankinglistbtn);
        }
        else
        {
            UIRedDotPromptMgr.RemoveRedDot(rankinglistbtn);
        }
        if ((reddotcount & 0x0008) != 0)
        {
            UIRedDotPromptMgr.AddRedDot(friendbtn);
        }
        else
        {
            UIRedDotPromptMgr.RemoveRedDot(friendbtn);
        }
        if ((reddotcount & 0x0010) != 0)
        {
            UIRedDotPromptMgr.AddRedDot(mailbtn);
        }
        else
        {
            UIRedDotPromptMgr.RemoveRedDot(mailbtn);
        }
        if ((reddotcount & 0x0020) != 0)
        {
            UIRedDotPromptMgr.AddRedDot(carparkbton);
        }
        else
        {
            UIRedDotPromptMgr.RemoveRedDot(carparkbton);
        }
        if ((reddotcount & 0x0080) != 0)
        {
            UIRedDotPromptMgr.AddRedDot(shouchongbtn);
        }
        else
        {
            UIRedDotPromptMgr.RemoveRedDot(shouchongbtn);
        }
        if ((reddotcount & 0x0100) != 0)
        {
            UIRedDotPromptMgr.AddRedDot(daysigninbtn);
        }
        else
        {
            UIRedDotPromptMgr.RemoveRedDot(daysigninbtn);
        }


        // The materials mall dot is checked in order. 0x0040 needs level 4 and guide step 4; only
        // when 0x0040 is clear does 0x0200 apply, and it needs level 5 and step 6. If a bit is set
        // but the player is below its bar, the dot is neither added nor removed and keeps its
        // earlier state.
        if ((reddotcount & 0x0040) != 0)
        {

            if (CoreGame.Instance.ClientPlayerInstance.level >= 4 && CoreGame.Instance.ClientPlayerInstance.guidestep >= 4 && CoreGame.Instance.ClientPlayerInstance.level >= 4)
            {
                UIRedDotPromptMgr.AddRedDot(MaterialsMallbtn);
            }

        }
        else if ((reddotcount & 0x0200) != 0)
        {
            if (CoreGame.Instance.ClientPlayerInstance.level >= 5 && CoreGame.Instance.ClientPlayerInstance.guidestep >= 6 && CoreGame.Instance.ClientPlayerInstance.level >= 4)
            {
                UIRedDotPromptMgr.AddRedDot(MaterialsMallbtn);
            }

        }
        else
        {
            UIRedDotPromptMgr.RemoveRedDot(MaterialsMallbtn);
        }
    }
    public void SetLb_dangrading(string str)
    {
        this.Lb_dangrading.text = str;
    }
    public void Setdangrading(string str)
    {
        this.dangrading.spriteName = str;
    }

    public void Setlblcupnum(string str)
    {
        this.lblcupnum.text = str;
    }

    /// <summary>
    /// The portrait is set by sprite name; Setheadportrait, which takes a texture, has an empty
    /// body.
    /// </summary>
    public void SetheadportraitheadSprite(string name)
    {
        this.headportraitheadSprite.spriteName = name;
    }
    public void Setheadportrait(Texture _texture)
    {
    }
    public void Setlblplayername(string str)
    {
        this.lblplayername.text = str;
    }
    /// <summary>
    /// Calls MainMenuCtrl.BeforeOnDestroy after the base class has run its own teardown.
    /// </summary>
    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();

        UISingleton<MainMenuCtrl>.Instance.BeforeOnDestroy();

    }
    #endregion
    /// <summary>
    ///  设置等级
    /// </summary>
    public void SetLevel()
    {
        // The level label is written before the experience widgets are checked, so a view without
        // an experience bar still shows the level.
        if (null == _lblLevel) return;
        _lblLevel.text = CoreGame.Instance.ClientPlayerInstance.level.ToString();

        if (null == _lblexp || null == _sliderExp) return;
        // Looks up the row for the current level; if there is no row, _maxExp, the experience text
        // and the bar are all left as they were.
        UserLevelData data = SingletonTable<UserLevelConfigManager>.Instance.GetItem(CoreGame.Instance.ClientPlayerInstance.level);
        if (data != null)
        {
            _maxExp = data.exp;
            // At level 50 and above, experience that has reached the level's requirement shows as
            // an infinity sign. In every other case the text is a fraction such as "120 / 300".
            if (CoreGame.Instance.ClientPlayerInstance.level >= 50)
            {
                if (CoreGame.Instance.ClientPlayerInstance.exp < _maxExp)
                {
                    _lblexp.text = CoreGame.Instance.ClientPlayerInstance.exp.ToString() + " / " + _maxExp;//  经验条显示的数量
                }
                else
                {
                    _lblexp.text = "∞";//  经验条显示的数量
                }
            }

            else
            {
                _lblexp.text = CoreGame.Instance.ClientPlayerInstance.exp.ToString() + " / " + _maxExp;//  经验条显示的数量
            }

            // The bar starts from _BeForeExp, the experience last shown, not from the current
            // value, so that UpdateExpSlider can animate the gain. Example: _BeForeExp 100 with
            // _maxExp 400 starts the bar at 0.25.
            _sliderExp.value = (float)GlobalDataMgr.Instance._BeForeExp / (float)_maxExp;//经验条显示的界面
        }
    }
    /// <summary>
    /// 更新经验条
    /// </summary>
    public void UpdateExpSlider()
    {
        //是否增加了经验
        if (CoreGame.Instance.ClientPlayerInstance.exp != GlobalDataMgr.Instance._BeForeExp)
        {
            // Each step is ten times the pending gain per second, as a share of _maxExp.
            // _BeForeExp stays fixed until the bar finishes, so the speed stays constant. Example:
            // _BeForeExp 100, exp 300 and _maxExp 400 give 5 per second, so the bar goes from 0.25
            // to 0.75 in 0.1 seconds.
            _sliderExp.value += Time.deltaTime * 10 * ((float)CoreGame.Instance.ClientPlayerInstance.exp - (float)GlobalDataMgr.Instance._BeForeExp) / (float)_maxExp;

            if (!_objExpEffect.activeSelf)
                _objExpEffect.SetActive(true);

            float endValue = (float)CoreGame.Instance.ClientPlayerInstance.exp / (float)_maxExp;
            // Once the bar reaches or passes the target it snaps to it, and _BeForeExp catches up
            // to exp. After that, the outer test fails on later calls and the animation stops.
            if (_sliderExp.value >= endValue)
            {
                _sliderExp.value = endValue;
                GlobalDataMgr.Instance._BeForeExp = CoreGame.Instance.ClientPlayerInstance.exp;
                _objExpEffect.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Leaves _BeForeExp as it is, so if a gain is still pending, the next UpdateExpSlider call
    /// grows the bar from zero.
    /// </summary>
    public void ResetSlider()
    {
        _sliderExp.value = 0;
    }

    /// <summary>
    /// Returns the command label's current text.
    /// </summary>
    public string get_Cmd()
    {
        return _lbl_cmd.text;
    }
    /// <summary>
    /// Marks guidance as finished when the guidance table has no entry for the next guide step
    /// (looked up with second argument 1). The first-login flag is cleared only when guidance is
    /// finished, this is the first login, and MainMenuCtrl reports signinToday as 0.
    /// </summary>
    protected override void OnOpen()
    {
        SystemGuidance guide = SingletonTable<SystemGuidanceManager>.Instance.GetData(CoreGame.Instance.ClientPlayerInstance.guidestep + 1, 1);
        if (null != guide)
        {
            CoreGame.Instance._bFinishGuid = false;
        }
        else
        {
            CoreGame.Instance._bFinishGuid = true;
        }

        if (CoreGame.Instance._bFinishGuid && CoreGame.Instance._bFirstLogin && UISingleton<MainMenuCtrl>.Instance._info.signinToday == 0)
        {
            CoreGame.Instance._bFirstLogin = false;
        }

    }

    /// <summary>
    ///  设置锁定解锁
    /// </summary>
    /// <param name="level"></param>
    public void OnDeblocking(int level)
    {
        // Every lock and visibility change here happens only when CommonDefines.bGuidance is set;
        // otherwise the overlays keep their scene state and no lock clicks are wired.
        if (CommonDefines.bGuidance)
        {
            // A feature unlocks only when both level and guide step reach its threshold. For
            // example, the car park needs level 5 and step 5, so level 12 with step 4 still leaves
            // it locked.
            if (level < 2 || CoreGame.Instance.ClientPlayerInstance.guidestep < 2)
            {
                this.myCarLock.SetActive(true);
            }
            else
            {
                this.myCarLock.SetActive(false);
            }

            // The daily sign-in button is hidden outright rather than locked. It shows only when
            // bit 0x0002 of MainMenuCtrl's _info.validAct is set and both level and step are at
            // least 3.
            if ((UISingleton<MainMenuCtrl>.Instance._info.validAct & 0x0002) != 0)
            {
                if (level < 3 || CoreGame.Instance.ClientPlayerInstance.guidestep < 3)
                {
                    this.daysigninbtn.SetActive(false);
                }
                else
                {
                    this.daysigninbtn.SetActive(true);
                }
            }
            else
            {
                this.daysigninbtn.SetActive(false);
            }


            if (level < 4 || CoreGame.Instance.ClientPlayerInstance.guidestep < 4)
            {
                MaterialsMallLock.SetActive(true);
            }
            else
            {
                MaterialsMallLock.SetActive(false);
            }


            if (level < 5 || CoreGame.Instance.ClientPlayerInstance.guidestep < 5)
            {
                this.carparkLock.SetActive(true);
            }
            else
            {
                this.carparkLock.SetActive(false);
            }

            if (level < 6 || CoreGame.Instance.ClientPlayerInstance.guidestep < 6)
            {
                this.partsshopLock.SetActive(true);
            }
            else
            {
                this.partsshopLock.SetActive(false);
            }

            // The ranking list uses two different thresholds: level 10 and guide step 9.
            if (level < 10 || CoreGame.Instance.ClientPlayerInstance.guidestep < 9)
            {
                this.rankinglistLock.SetActive(true);
            }
            else
            {
                this.rankinglistLock.SetActive(false);
            }


            // The handlers are assigned with "=", which replaces any earlier delegate, so calling
            // this again does not stack messages.
            OnClickLockBtn();
        }

    }

    /// <summary>
    /// Gives each lock overlay a click that shows a MessageCtrl message by id. This includes the
    /// endless mode, copy and entertainment locks, whose active state this class does not change.
    /// </summary>
    void OnClickLockBtn()
    {
        UIEventListener.Get(myCarLock).onClick = go =>
        {
            UISingleton<MessageCtrl>.Instance.Show(50);
        };


        UIEventListener.Get(MaterialsMallLock).onClick = go =>
        {
            UISingleton<MessageCtrl>.Instance.Show(52);
        };
        UIEventListener.Get(carparkLock).onClick = go =>
        {
            UISingleton<MessageCtrl>.Instance.Show(53);
        };
        UIEventListener.Get(partsshopLock).onClick = go =>
        {
            UISingleton<MessageCtrl>.Instance.Show(54);
        };
        UIEventListener.Get(endlessmodeLock).onClick = go =>
        {
            UISingleton<MessageCtrl>.Instance.Show(55);
        };
        UIEventListener.Get(copybLock).onClick = go =>
        {
            UISingleton<MessageCtrl>.Instance.Show(57);
        };
        UIEventListener.Get(rankinglistLock).onClick = go =>
        {
            UISingleton<MessageCtrl>.Instance.Show(58);
        };
        UIEventListener.Get(entertainmentbLock).onClick = go =>
        {
            UISingleton<MessageCtrl>.Instance.Show(59);
        };
    }

    /// <summary>
    /// 显示跑马灯,(传入的字符串必须调用e_r_TableLocalizationAccessor.GetMessage()过)
    /// </summary>
    /// <param name="str"></param>
    public void ShowGroundMsg(string str)
    {
        // Returns before recording the time if any of the three message objects is missing.
        if (null == _GroundMsgObj || null == _lblGroundMsg || _objShowMSg == null)
        {
            return;
        }

        _showGroundMsgTime = Time.realtimeSinceStartup;

        _objShowMSg.SetActive(true);

        _lblGroundMsg.text = str;

        // Without a TweenPosition, the text is still set and shown, but it does not scroll.
        TweenPosition tweenPos = _GroundMsgObj.GetComponent<TweenPosition>();
        if (null == tweenPos)
        {
            return;
        }

        // Resetting first makes each new message scroll from the start position, even if the
        // previous one was still moving.
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();

    }


    /// <summary>
    /// 显示/隐藏 跑马灯
    /// </summary>
    /// <param name="bShow"></param>
    public void ShowGroundObj(bool bShow)
    {
        // Toggles only the scrolling object; _objShowMSg, which ShowGroundMsg turns on, is hidden
        // separately by HideShowMsgObj.
        if (null == _GroundMsgObj)
        {
            return;
        }

        _GroundMsgObj.SetActive(bShow);
    }


    /// <summary>
    /// 隐藏跑马灯
    /// </summary>
    public void HideShowMsgObj()
    {

        // A missing object, or one that is already inactive in the hierarchy, is left alone.
        if (null == _objShowMSg)
        {
            return;
        }
        if (!_objShowMSg.activeInHierarchy)
        {
            return;
        }

        _objShowMSg.SetActive(false);
    }



    /// <summary>
    /// 更新展示界面，跑马灯等
    /// </summary>
    public void UpdateGroundMsg()
    {

    }
}
