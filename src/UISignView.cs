/*
 * Drives the daily sign-in window. On open, it fills each day slot with a name, count and icon
 * from the SignData table, ticks the days already signed and highlights today's slot if today is
 * not yet signed. The sign button either closes the window, when today is signed, or builds
 * today's reward list and shows it through BattleRewardCtrl. OnClickGetBtn and SetData tick
 * today's slot and send the sign request. All day state comes from MainMenuCtrl's signinDays and
 * signinToday, and destroying the window opens the guidance view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class UISignVIew : UIWindowViewBase
{
    [SerializeField]
    UILabel _btnName;
    [SerializeField]
    public GameObject _btnSign;

    [SerializeField]
    UIButton _btnGet;


    [SerializeField]
    List<SignEntity> _SignEntityLst = new List<SignEntity>();

    [SerializeField]
    List<GetEntity> _GetEntityLst = new List<GetEntity>();

    protected override void OnAwake()
    {
        base.OnAwake();
    }
    protected override void OnStart()
    {
        base.OnStart();
        UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UISign, this);

        // Plain assignment replaces any earlier click handler on these objects rather than adding
        // to it.
        UIEventListener.Get(_btnSign).onClick = OnClickSignBtn;
        UIEventListener.Get(_btnGet.gameObject).onClick = OnClickGetBtn;

    }
    /// <summary>
    /// 领取按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickGetBtn(GameObject go)
    {
        _btnName.text = "关闭";
        // signinDays counts signed days, so it is also the zero-based index of today's slot.
        // Example: 3 signed days select slot 3, the fourth day. It must be below the slot count.
        _SignEntityLst[UISingleton<MainMenuCtrl>.Instance._info.signinDays]._objGou.SetActive(true);
        _SignEntityLst[UISingleton<MainMenuCtrl>.Instance._info.signinDays]._objEffect.SetActive(false);


        // Sent after the UI is updated; signinToday is not checked here.
        ZalviTix.NetRequest.Send_Sign();
    }
    /// <summary>
    /// Same steps as OnClickGetBtn, so callers outside the window can complete the sign-in without
    /// a click.
    /// </summary>
    public void SetData() {
        _btnName.text = "关闭";
        _SignEntityLst[UISingleton<MainMenuCtrl>.Instance._info.signinDays]._objGou.SetActive(true);
        _SignEntityLst[UISingleton<MainMenuCtrl>.Instance._info.signinDays]._objEffect.SetActive(false);
        ZalviTix.NetRequest.Send_Sign();
    }

    /// <summary>
    /// 签到按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickSignBtn(GameObject go)
    {
        // A value of 1 means today is already signed. Otherwise only the reward popup is built,
        // and the sign request itself is left to OnClickGetBtn or SetData.
        if (UISingleton<MainMenuCtrl>.Instance._info.signinToday == 1)
        {
            Close(); return;
        }
        InitGet();
    }

    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
        // Runs whenever the window is destroyed, whether or not a sign-in happened.
        OpenGuide();
       
    }
    /// <summary>
    /// 开启引导
    /// </summary>
    void OpenGuide()
    {
        UISystemGuidanceMgr.Instance.OpenUIGuidanceView(UISceneViewBase.Insance.Container_Center);
        UISingleton<MainMenuCtrl>.Instance.SetGuideUserLevelUpStay(CoreGame.Instance.ClientPlayerInstance.level);

    }

    protected override void OnOpen()
    {
        
        InitData();
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData()
    {
        // A null table returns before anything is set, so check marks, highlight and button
        // caption keep their prefab state.
        SignData[] _arr = SingletonTable<SignDataManager>.Instance.GetAllItem();
        if (_arr == null)
        {
            return;
        }
        //内容物品
        for (int i = 0; i < _arr.Length; i++)
        {
            // Each name must hold "label,count". Example: "Gold,100" shows "Gold" and "X100".
            // Without a comma, index 1 is out of range.
            string[] _strName = _arr[i].name.Split(',');
            // Table rows beyond the slot list are ignored.
            if (i >= _SignEntityLst.Count)
            {
                break;
            }
            _SignEntityLst[i]._count.text = "X" + _strName[1];
            _SignEntityLst[i]._name.text = _strName[0];
            _SignEntityLst[i]._icon.spriteName = _arr[i].icon;
        }
        if (UISingleton<MainMenuCtrl>.Instance._info.signinDays != 0)
        {//签到过，打对勾
            // Ticks slots 0 to signinDays - 1. Example: 2 signed days tick slots 0 and 1.
            for (int i = 0; i < UISingleton<MainMenuCtrl>.Instance._info.signinDays; i++)
            {
                _SignEntityLst[i]._objGou.SetActive(true);
            }
        }
        if (UISingleton<MainMenuCtrl>.Instance._info.signinToday == 0)
        {//今天没有签到,打开特效
            // Only today's slot gets the effect, and the button shows the sign caption instead of
            // the close caption.
            _SignEntityLst[UISingleton<MainMenuCtrl>.Instance._info.signinDays]._objEffect.SetActive(true);
            _btnName.text = "签到";
        }
        else
        {
            _btnName.text = "关闭";
        }
    }


    /// <summary>
    /// 获取物品
    /// </summary>
    private void InitGet()
    {


        // The table key is signinDays + 1 while the slot index is signinDays. Example: 2 signed
        // days read entry 3 for slot 2. The entry must exist.
        SignData _signData = SingletonTable<SignDataManager>.Instance.GetItem(UISingleton<MainMenuCtrl>.Instance._info.signinDays+1);
        // Rewards are ';'-separated "type,id,count" entries. Example: "1,0,500;3,12,2" gives 500
        // gold and 2 of material 12.
        string[] _str = _signData.reward.Split(';');
        List<attleAwardData> _lstAward = new List<attleAwardData>();
        // The single-entry and multi-entry branches build the same list. Only the multi-entry
        // branch also reports material rewards to analytics.
        if (_str.Length == 1)
        {//暂时每天奖励只有一个物品
            for (int i = 0; i < _str.Length; i++)
            {
                string[] _strtype = _str[i].Split(',');
                // Each entry needs at least three comma parts, and all three must parse as
                // integers, or int.Parse throws. The id is only used for types 3 to 5.
                int _type = int.Parse(_strtype[0]);
                int _id = int.Parse(_strtype[1]);
                if (_type == 1)
                {//金币
                    attleAwardData _award = new attleAwardData();
                    _award.titlename = "金币";
                    // Gold and diamond use fixed titles and sprite names rather than a table
                    // lookup.
                    _award.spritename = "5";
                    _award.num = int.Parse(_strtype[2]);
                    _lstAward.Add(_award);

                    UmengAnalytics.GetGold("签到获得金币", _award.num);
                    UmengAnalytics.SetSignInGoldOutput("签到", "完成", _award.num);
                }
                if (_type == 2)
                {//钻石
                    attleAwardData _award = new attleAwardData();
                    _award.titlename = "钻石";
                    _award.spritename = "4";
                    _award.num = int.Parse(_strtype[2]);
                    _lstAward.Add(_award);

                    UmengAnalytics.GetGem("签到获得钻石", _award.num);
                }
                // Types 3 and 4 both resolve through MaterialDataManager and type 5 through
                // FittingDataManager. Any other type adds nothing.
                if(_type==3 || _type==4 )
                {//材料 走MaterialData
                    attleAwardData _award = new attleAwardData();
                    _award.titlename = SingletonTable<MaterialDataManager>.Instance.GetItem(_id).name;
                    _award.spritename = SingletonTable<MaterialDataManager>.Instance.GetItem(_id).icon;
                    _award.num = int.Parse(_strtype[2]);
                    _lstAward.Add(_award);
                }
                if (_type == 5)
                {//时装 走FittingData
                   
                    attleAwardData _award = new attleAwardData();
                    _award.titlename = SingletonTable<FittingDataManager>.Instance.GetItem(_id).name;
                    _award.spritename = SingletonTable<FittingDataManager>.Instance.GetItem(_id).icon;
                    _award.num = int.Parse(_strtype[2]);
                    _lstAward.Add(_award);
                }
            }
            // The popup opens even if no entry produced an award.
            UISingleton<BattleRewardCtrl>.Instance.OpenLuckyReward(_lstAward);
        }
        else {
            for (int i = 0; i < _str.Length; i++)
            {
                string[] _strtype = _str[i].Split(',');
                int _type = int.Parse(_strtype[0]);
                int _id = int.Parse(_strtype[1]);
                if (_type == 1)
                {//金币
                    attleAwardData _award = new attleAwardData();
                    _award.titlename = "金币";
                    _award.spritename = "5";
                    _award.num = int.Parse(_strtype[2]);
                    _lstAward.Add(_award);
                    UmengAnalytics.GetGold("签到获得金币", _award.num);
                    UmengAnalytics.SetSignInGoldOutput("签到", "完成", _award.num);
                }
                if (_type == 2)
                {//钻石
                    attleAwardData _award = new attleAwardData();
                    _award.titlename = "钻石";
                    _award.spritename = "4";
                    _award.num = int.Parse(_strtype[2]);
                    _lstAward.Add(_award);
                    UmengAnalytics.GetGem("签到获得钻石", _award.num);
                }
                if (_type == 3 || _type == 4)
                {//材料 走MaterialData
                    attleAwardData _award = new attleAwardData();
                    _award.titlename = SingletonTable<MaterialDataManager>.Instance.GetItem(_id).name;
                    _award.spritename = SingletonTable<MaterialDataManager>.Instance.GetItem(_id).icon;
                    _award.num = int.Parse(_strtype[2]);
                    _lstAward.Add(_award);
                    UmengAnalytics.SetOthermaterial("签到", _award.titlename, _award.num);
                }
                if (_type == 5)
                {//时装 走FittingData
                   
                    attleAwardData _award = new attleAwardData();
                    _award.titlename = SingletonTable<FittingDataManager>.Instance.GetItem(_id).name;
                    _award.spritename = SingletonTable<FittingDataManager>.Instance.GetItem(_id).icon;
                    _award.num = int.Parse(_strtype[2]);
                    _lstAward.Add(_award);
                }
            }
            UISingleton<BattleRewardCtrl>.Instance.OpenLuckyReward(_lstAward);
        }


    }


    /// <summary>
    /// Serializable so both lists can be filled in the Unity Inspector.
    /// </summary>
    [Serializable]
    public class GetEntity
    {
        public UILabel _name;
        public UISprite _icon;

    }

    /// <summary>
    /// One per day slot: _objGou is the tick shown for signed days and _objEffect highlights
    /// today's unsigned slot.
    /// </summary>
    [Serializable]
    public class SignEntity
    {
        public UILabel _name;
        public UISprite _icon;
        public UILabel _count;

        public GameObject _objGou;//对勾
        public GameObject _objEffect;//特效
    }
}
