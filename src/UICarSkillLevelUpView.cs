using UnityEngine;

/// <summary>
/// Window for upgrading one of a car's two skills. Each skill table row is one skill level: its
/// gold and materials ("id,count") are the cost of moving to the row named by nextlevel, and a
/// nextlevel of 0 (or a missing row) means max level. The button checks max level, then
/// materials, then gold, before it sends the request; the reply refreshes the window through
/// UICarSkillLevelUpCtrl.ResetData.
/// </summary>
public class UICarSkillLevelUpView : UIWindowViewBase
{
    #region 字段
    [SerializeField]
    public GameObject closeSecond;

    [SerializeField]
    private GameObject _btnSkill_1; //技能1 切换按钮
    [SerializeField]
    private GameObject _btnSkill_2; //技能2 切换按钮
    [SerializeField]
    private UISprite _spSkillIcon_1;
    [SerializeField]
    private UISprite _spSkillIcon_2;
    [SerializeField]
    private GameObject _objSelect_1; //选中框
    [SerializeField]
    private GameObject _objSelect_2;

    [SerializeField]
    private UISprite _spSkillIcon; //当前技能icon
    [SerializeField]
    private UILabel _lblSkillName;
    [SerializeField]
    private UILabel _lblCurLevel;
    [SerializeField]
    private UILabel _lblAddLevel;
    [SerializeField]
    private UILabel _lblCurDesc; //当前等级描述
    [SerializeField]
    private UILabel _lblNextDesc; //下一级描述
    [SerializeField]
    private UILabel _lblCostGold;
    [SerializeField]
    private UILabel[] _lblCardCounts; //三种材料 已有/需要

    [SerializeField]
    public GameObject _btnOK;
    [SerializeField]
    private GameObject[] _btnAddCards; //增加材料按钮
    [SerializeField]
    private GameObject _spBtnBGgray; //满级后替代按钮的灰色图片

    private int _skillID_1;
    private int _skillID_2;
    private int _carid;
    private int _selectIndex = 1; //当前选中的技能 1或2
    private int _skillid;
    private int _CostGold;
    private bool _bEnough = true;
    private bool _bLevelFull;
    #endregion

    protected override void OnStart()
    {
        base.OnStart();
        UIEventListener.Get(_btnOK).onClick = OnClickLevelUpBtn;
        UIEventListener.Get(_btnSkill_1).onClick = go => OnSelectSkill(1, _skillID_1);
        UIEventListener.Get(_btnSkill_2).onClick = go => OnSelectSkill(2, _skillID_2);
        for (int i = 0; i < _btnAddCards.Length; i++)
            UIEventListener.Get(_btnAddCards[i]).onClick = go => UISingleton<MaterialShopCtrl>.Instance.OpenMaterial(MaterialType.Material);
        if (closeSecond != null)
            UIEventListener.Get(closeSecond).onClick = go => CloseSecondLevelUI();
    }

    /// <summary>
    /// The car's two skills; the window starts on the first.
    /// </summary>
    public void SetData(int skillID_1, int skillID_2, int carid)
    {
        _skillID_1 = skillID_1;
        _skillID_2 = skillID_2;
        _carid = carid;
        _selectIndex = 1;
        SkillConfig config1 = SingletonTable<SkillConfigManager>.Instance.GetItem(skillID_1);
        SkillConfig config2 = SingletonTable<SkillConfigManager>.Instance.GetItem(skillID_2);
        if (config1 != null)
            _spSkillIcon_1.spriteName = config1.icon;
        if (config2 != null)
            _spSkillIcon_2.spriteName = config2.icon;
    }

    private void OnSelectSkill(int index, int skillid)
    {
        _selectIndex = index;
        UISingleton<UICarSkillLevelUpCtrl>.Instance._CurSkillID = skillid;
        UISingleton<UICarSkillLevelUpCtrl>.Instance.OnSetCurrSkillID();
    }

    /// <summary>
    /// Shows the selected skill at this level (an upgrade replaces the selected skill's id).
    /// </summary>
    public void InitData(int skillid)
    {
        SkillConfig config = SingletonTable<SkillConfigManager>.Instance.GetItem(skillid);
        if (config == null)
            return;
        _skillid = skillid;
        if (_selectIndex == 1)
            _skillID_1 = skillid;
        else
            _skillID_2 = skillid;
        _objSelect_1.SetActive(_selectIndex == 1);
        _objSelect_2.SetActive(_selectIndex == 2);
        (_selectIndex == 1 ? _spSkillIcon_1 : _spSkillIcon_2).spriteName = config.icon;

        SkillConfig next = config.nextlevel != 0 ? SingletonTable<SkillConfigManager>.Instance.GetItem(config.nextlevel) : null;
        _bLevelFull = next == null;
        _spSkillIcon.spriteName = config.icon;
        _lblSkillName.text = config.name;
        _lblCurLevel.text = config.level.ToString();
        _lblCurDesc.text = config.dscr;
        _lblAddLevel.text = _bLevelFull ? "最大" : next.level.ToString();
        _lblNextDesc.text = _bLevelFull ? "最大" : next.dscr;
        _spBtnBGgray.SetActive(_bLevelFull);
        _btnOK.SetActive(!_bLevelFull);

        _CostGold = config.gold;
        _lblCostGold.text = config.gold.ToString();
        // Each material shows "have/need" and turns red when short; a need of 0 is always met.
        _bEnough = true;
        string[] costs = { config.materialA, config.materialB, config.materialC };
        for (int i = 0; i < costs.Length && i < _lblCardCounts.Length; i++)
        {
            string[] cost = string.IsNullOrEmpty(costs[i]) ? new string[] { "0", "0" } : costs[i].Split(',');
            int need = int.Parse(cost[1]);
            int num = CoreGame.Instance.ClientPlayerInstance.GetSingleMaterialCount(int.Parse(cost[0]));
            _lblCardCounts[i].text = num + "/" + need;
            _lblCardCounts[i].color = num < need ? Color.red : Color.white;
            if (num < need)
                _bEnough = false;
        }
    }

    private void OnClickLevelUpBtn(GameObject go)
    {
        if (_bLevelFull)
        {
            UISingleton<MessageCtrl>.Instance.Show(45, UIMessageType.none);
            return;
        }
        if (!_bEnough)
        {
            UISingleton<MessageCtrl>.Instance.Show(42, UIMessageType.OKBtn);
            return;
        }
        if (CoreGame.Instance.ClientPlayerInstance.gold < _CostGold)
        {
            UISingleton<PromptboxCtrl>.Instance.SetData(1, 0);
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            return;
        }
        ZalviTix.NetRequest.Send_Car_Skill_Levelup(_carid, _skillid);
    }

    protected override void OnOpen()
    {
    }
}
