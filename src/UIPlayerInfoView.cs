/*
 * Shows one player's profile statistics from an stMiniPlayerInfo record and, when the record
 * belongs to the local player, the rename and change-head controls. Button clicks arrive in
 * OnGetBtnClick and leave as named UIDispatcher events; code listening for them calls back into
 * DealReName, SetPlayerName, SetRandomNameLbl and the panel toggles. _RoleName is the state they
 * share: InitData and SetPlayerName set it, and SetReNameObjActive copies it into the edit label
 * whenever the rename panel opens or closes. OnAwake wires the close areas, OnStart registers with
 * the guidance manager, and teardown resets PlayerInfoCtrl's data.
 */
using ZalviTix;
using UnityEngine;

/// <summary>
/// UI玩家信息查看视图
/// </summary>
public class UIPlayerInfoView : UIWindowViewBase
{
    /// <summary>
    /// Season and battle statistic labels; InitData fills each one only when it is assigned, so any
    /// of them can be left empty in the prefab.
    /// </summary>
    [SerializeField] private UILabel _lblThisSeasonScore;
    [SerializeField] private UILabel _lblHighSeasonScore;
    [SerializeField] private UILabel _lblTopOneCount;
    [SerializeField] private UILabel _lblSingleLevelKillCount;
    [SerializeField] private UILabel _lblTitleKillCount;
    [SerializeField] private UILabel _lblJoinBattleCount;
    //这里是头像图片
    [SerializeField] public UITexture _spIcon;
    //这个是新的头像替换
    [SerializeField] public UISprite tex_touxiang;

    [SerializeField] private UILabel _lblPlayerName;
    [SerializeField] public GameObject _objIconLst;
    [SerializeField] public UIGrid _iconGrid;
    [SerializeField] public UIScrollView _HeadScrollView;
    /// <summary>
    /// Edit label of the rename panel: SetReNameObjActive resets it, SetRandomNameLbl overwrites
    /// it, and DealReName sends its text as the new name.
    /// </summary>
    [SerializeField] private UILabel _lblrename;
    [SerializeField] private GameObject _objReName;
    [SerializeField] private UIButton _btnReNameOK;
    [SerializeField] private UIButton _btnOpenRename;
    [SerializeField] private UIButton _btnChangHead;
    [SerializeField] private UIButton _btnRandonName;

    [SerializeField] private GameObject _objRenameClick;
    [SerializeField] private GameObject _objReIconClick;
    [SerializeField] private GameObject _btnCannelReName;
    [SerializeField] private GameObject _btnCannelReIcon;

    [SerializeField] private GameObject btn_left;
    [SerializeField] private GameObject btn_right;

    [SerializeField] private UILabel _lblLevel;
    [SerializeField] private UILabel _lblAddCount;
	[SerializeField] private UILabel _lblAccount;
    [SerializeField] private UILabel _renameprice;

    [SerializeField] private GameObject _renamesprite;
    public Animation renameanimation;
    public Animation reheadanimation;
    /// <summary>
    /// Last name shown in _lblPlayerName, kept so the rename edit label can be restored to it each
    /// time the panel is toggled.
    /// </summary>
    private string _RoleName;
    /// <summary>
    /// Head icon id of the shown player; InitData sets it before any label check, so it is updated
    /// even when labels are missing.
    /// </summary>
    public int _RoleHeadIconID;

    /// <summary>
    /// Achievement counters. Each object must have a direct child named num carrying a UILabel,
    /// because InitData looks it up with transform.Find and calls GetComponent on the result
    /// without a null check.
    /// </summary>
    [SerializeField] private GameObject allCheShenJiangLin;
    [SerializeField] private GameObject allTianXiaWuShuang;
    [SerializeField] private GameObject all5Kill;
    [SerializeField] private GameObject all4Kill;
    [SerializeField] private GameObject all3Kill;
    [SerializeField] private GameObject allMVP;
    [SerializeField] private GameObject allZNK;
    [SerializeField] private GameObject allZGL;

    protected override void OnAwake()
    {
        base.OnAwake();
        // The click-away area and the cancel button share one handler per panel, so either one
        // simply hides that panel.
        UIEventListener.Get(_objRenameClick.gameObject).onClick = OnClickRenameClick;
        UIEventListener.Get(_objReIconClick.gameObject).onClick = OnClickReIconClick;
        UIEventListener.Get(_btnCannelReName.gameObject).onClick = OnClickRenameClick;
        UIEventListener.Get(_btnCannelReIcon.gameObject).onClick = OnClickReIconClick;
    }
    protected override void OnStart()
    {
        base.OnStart();
        UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UIPlayerInfoView, this);
    }

    void OnClickRenameClick(GameObject go)
    {
        SetReNameObjActive(false);
    }

    void OnClickReIconClick(GameObject go)
    {
        SetChangeHeadObjActive(false);
    }
    
    protected override void OnGetBtnClick(GameObject go)
    {
        // Buttons are recognised by GameObject name, compared case-insensitively; unassigned
        // fields are skipped and only the first matching branch dispatches, so the buttons need
        // distinct names. The view does no work itself here, listeners on the UIDispatcher handle
        // each event.
        base.OnGetBtnClick(go);

        if (_btnReNameOK != null && go.name.Equals(_btnReNameOK.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPlayerInfoView_renamebtn");
        }
        else if (_btnOpenRename != null && go.name.Equals(_btnOpenRename.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPlayerInfoView_changename");
        }
        else if (_btnChangHead != null && go.name.Equals(_btnChangHead.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPlayerInfoView_changehead");
        }
        else if (_btnRandonName != null && go.name.Equals(_btnRandonName.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPlayerInfoView_reheadbtn");
        }
        else if (btn_left != null && go.name.Equals(btn_left.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPlayerInfoView_btn_left");
        }
        else if (btn_right != null && go.name.Equals(btn_right.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPlayerInfoView_btn_right");
        }
    }
    /// <summary>
    /// Sends the text of the edit label as the new name. Without the edit label nothing happens.
    /// </summary>
    public void DealReName()
    {
        if (null == _lblrename)
        {
            return;
        }
        // The first rename (count 0) is free: the request goes out and the panel closes without
        // any diamond check.
        if (CoreGame.Instance.ClientPlayerInstance.changenamecount == 0)
        {
            ZalviTix.NetRequest.Send_ReName_Msg(_lblrename.text);
            SetReNameObjActive(false);
        }
        else if (CoreGame.Instance.ClientPlayerInstance.diamond < 200)
        {
            // With fewer than 200 diamonds, the amount the price label shows, no request is sent;
            // the prompt data is set before its window opens, and the rename panel stays open.
            UISingleton<PromptboxCtrl>.Instance.SetData(0, 0);
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);

        }
        else
        {
            // With enough diamonds the spend is reported to Umeng analytics as one item costing
            // 200 before the rename request is sent, then the panel closes.
            UmengAnalytics.Setbuyfashion("钻石", "改名卡", 1, 200);
            ZalviTix.NetRequest.Send_ReName_Msg(_lblrename.text);
            SetReNameObjActive(false);
        }
    }
    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
        // Tells PlayerInfoCtrl to reset its data as this view is destroyed.
        UISingleton<PlayerInfoCtrl>.Instance.ResetDataEmpty();
    }

    /// <summary>
    /// Fills the view from one player record. A null record returns at once and leaves every label
    /// and field as it was.
    /// </summary>
    public void InitData(stMiniPlayerInfo data)
    {
        if (data == null)
        {
            return;
        }
		// Stored before any label check, whereas _RoleName below is only kept when the name label
		// exists.
		_RoleHeadIconID = data.headid;

        if (null != _lblPlayerName)
        {
            _lblPlayerName.text = data.playerName;
            _RoleName = data.playerName;
        }


        if (null != _lblThisSeasonScore)
        {
            _lblThisSeasonScore.text = data.thisSeasonScore.ToString();
        }
        if (null != _lblHighSeasonScore)
        {
            _lblHighSeasonScore.text = data.maxSeasonScore.ToString();
        }
        if (null != _lblTopOneCount)
        {
            _lblTopOneCount.text = data.firstNum.ToString();
        }
        if (null != _lblSingleLevelKillCount)
        {
            _lblSingleLevelKillCount.text = data.maxKillNum.ToString();
        }
        if (null != _lblTitleKillCount)
        {
            _lblTitleKillCount.text = data.allKillNum.ToString();
        }
        if (null != _lblJoinBattleCount)
        {
            _lblJoinBattleCount.text = data.allPlayNum.ToString();
        }

        if (null != tex_touxiang)
        {
            // The sprite name comes from the head-icon table entry for headid; an id with no entry
            // leaves the current sprite in place.
            HeadIconData itemdata = SingletonTable<HeadIconManager>.Instance.GetItem(data.headid);
            if (itemdata != null)
            {
                tex_touxiang.spriteName = itemdata.resource_name_max;
            }
        }

        // Edit buttons are shown only when bUser accepts the record's userid; for any other player
        // both are hidden and the price label is left untouched.
        if (!CoreGame.Instance.ClientPlayerInstance.bUser(data.userid))
        {
            if (null != _btnChangHead)
            {
                _btnChangHead.gameObject.SetActive(false);
            }
            if (null != _btnOpenRename)
            {
                _btnOpenRename.gameObject.SetActive(false);
            }
        }
        else
        {
            if (null != _btnChangHead)
            {
                _btnChangHead.gameObject.SetActive(true);
            }
            if (null != _btnOpenRename)
            {
                _btnOpenRename.gameObject.SetActive(true);
            }

            // Price text follows the same rule as DealReName: count 0 shows the free first-rename
            // text and hides the sprite, otherwise the 200 price shows with the sprite.
            if (CoreGame.Instance.ClientPlayerInstance.changenamecount == 0)
            {
                _renameprice.text = "首次改名免费";
                _renamesprite.SetActive(false);
            }
            else
            {
                _renameprice.text = "本次改名200";
                _renamesprite.SetActive(true);
            }
        }

        if (null != _lblAccount)
        {
            // The account label shows the value GlobalFunc.ChangeUserId returns for the userid,
            // not the userid itself.
            int tacc = GlobalFunc.ChangeUserId(data.userid);
            _lblAccount.text = tacc.ToString();
        }

        if (null != _lblLevel)
        {
            _lblLevel.text = data.level.ToString();
        }

        if (null != _lblAddCount)
        {
            int level = data.level;
            // The gold bonus comes from the level table row; for example addgold 5 gives the text
            // +5%. A level with no row leaves the label as it was.
            UserLevelData itemdata = SingletonTable<UserLevelConfigManager>.Instance.GetItem(level);
            if (itemdata != null)
            {
                _lblAddCount.text = "+" + itemdata.addgold + "%";
            }
        }

        if (allCheShenJiangLin != null)
        {
            allCheShenJiangLin.transform.Find("num").GetComponent<UILabel>().text = data.allCheShenJiangLin.ToString();
        }
        if (allTianXiaWuShuang != null)
        {
            allTianXiaWuShuang.transform.Find("num").GetComponent<UILabel>().text = data.allTianXiaWuShuang.ToString();
        }
        if (all5Kill != null)
        {
            all5Kill.transform.Find("num").GetComponent<UILabel>().text = data.all5Kill.ToString();
        }
        if (all4Kill != null)
        {
            all4Kill.transform.Find("num").GetComponent<UILabel>().text = data.all4Kill.ToString();
        }
        if (all3Kill != null)
        {
            all3Kill.transform.Find("num").GetComponent<UILabel>().text = data.all3Kill.ToString();
        }
        if (allMVP != null)
        {
            allMVP.transform.Find("num").GetComponent<UILabel>().text = data.allMVP.ToString();
        }
        if (allZNK != null)
        {
            allZNK.transform.Find("num").GetComponent<UILabel>().text = data.allZNK.ToString();
        }
        if (allZGL != null)
        {
            allZGL.transform.Find("num").GetComponent<UILabel>().text = data.allZGL.ToString();
        }
    }

    /// <summary>
    /// Updates the shown name and _RoleName and refreshes the price text, since changenamecount
    /// decides between free and 200. If the name label is missing it returns first, so _RoleName is
    /// not updated either.
    /// </summary>
    public void SetPlayerName(string name)
    {
        if (null == _lblPlayerName)
        {
            return;
        }
        _lblPlayerName.text = name;
        _RoleName = name;

        if (CoreGame.Instance.ClientPlayerInstance.changenamecount == 0)
        {
            _renameprice.text = "首次改名免费";
            _renamesprite.SetActive(false);
        }
        else
        {
            _renameprice.text = "本次改名200";
            _renamesprite.SetActive(true);
        }
    }

    /// <summary>
    /// Shows or hides the rename panel and in both cases puts _RoleName back into the edit label,
    /// discarding any typed or random name. Without the panel object nothing happens.
    /// </summary>
    public void SetReNameObjActive(bool b)
    {
        if (null == _objReName)
        {
            return;
        }
        _objReName.SetActive(b);
        if (null == _lblrename)
        {
            return;
        }

        _lblrename.text = _RoleName;
    }

    public void SetChangeHeadObjActive(bool b)
    {
        if (null == _objIconLst)
        {
            return;
        }
        _objIconLst.SetActive(b);
    }

    /// <summary>
    /// Puts a supplied name into the edit label; DealReName later sends whatever that label holds.
    /// </summary>
    public void SetRandomNameLbl(string name)
    {
        if (null == _lblrename)
        {
            return;
        }
        _lblrename.text = name;
    }

    /// <summary>
    /// Asset loader callback; the loaded object is cast with as, so an asset that is not a
    /// Texture2D sets a null texture on _spIcon.
    /// </summary>
    private void LoadRoleIconCallBack(Object Assets, ParamData param)
    {
        _spIcon.mainTexture = (Assets as Texture2D);
    }

    protected override void OnOpen()
    {
    }
}
