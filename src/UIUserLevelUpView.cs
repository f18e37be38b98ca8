/*
 * Shows the rewards for one level from the UserLevelConfig table, skipping any label left
 * unassigned in the prefab. Two effect objects are switched on once 0.7 seconds of real time have
 * passed since OnStart. When the window is destroyed and MainMenuCtrl reports IsDuanUpdate, a
 * prompt box is set up and opened.
 */
using UnityEngine;
//升阶界面
public class UIUserLevelUpView : UIWindowViewBase
{
    [SerializeField]
    UILabel _lblAddCount;
    [SerializeField]
    UILabel _lblLevel;
    [SerializeField]
    UILabel _lblGoldCount;
    [SerializeField]
    UILabel _lblDiamondCount;
    [SerializeField]
    UILabel _lblPropName;

    [SerializeField]
    GameObject _effect1;
    [SerializeField]
    GameObject _effect2;
    [SerializeField]
    UISprite _zujianIcon;

    [SerializeField]
    DetectionAnimationEnd m_DetectionAnimation;

    float _time;



    protected override void OnAwake()
    {
        base.OnAwake();
    }
    protected override void OnStart()
    {
        base.OnStart();

        m_DetectionAnimation.OnEndCallBack = OnEndCallBack;


        UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UIUserLevelUp, this);

        // Real time is used, so the delay is unaffected by Time.timeScale.
        _time = Time.realtimeSinceStartup;

    }

    private void OnEndCallBack()
    {
        
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Once the threshold passes, SetActive(true) repeats every frame. Example: a start at 10.0
        // s turns the effects on at the first frame at or after 10.7 s.
        if (Time.realtimeSinceStartup - _time >= 0.7f)//不知为什么动画放在这里会没反应也可能是贴图问题
        {
            _effect1.SetActive(true);
            _effect2.SetActive(true);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="level"></param>
    public void InitData(int level)
    {
        UserLevelData _userLevelData = SingletonTable<UserLevelConfigManager>.Instance.GetItem(level);
        if (_userLevelData == null)
        {
            // A missing config entry leaves every label at its prefab value.
            return;
        }
        if (null != _lblLevel)
        {
            _lblLevel.text = level.ToString();
        }
        if (null != _lblAddCount)
        {
            // addgold is shown as a percentage, so 15 becomes "15%".
            _lblAddCount.text = _userLevelData.addgold.ToString() + "%";
        }
        if (null != _lblGoldCount)
        {
            _lblGoldCount.text = _userLevelData.gold.ToString();
        }
        if (null != _lblDiamondCount)
        {
            _lblDiamondCount.text = _userLevelData.diamond.ToString();
        }
        int materialId = _userLevelData.material;
        MaterialData _materialData = SingletonTable<MaterialDataManager>.Instance.GetItem(materialId);
        // Name and icon are both skipped when the label or the material entry is missing.
        if (null != _lblPropName && null != _materialData)
        {
            _lblPropName.text = _materialData.name;
            _zujianIcon.spriteName = _materialData.icon;
        }
    }
    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
        if (UISingleton<MainMenuCtrl>.Instance.IsDuanUpdate)
        {
            UISingleton<PromptboxCtrl>.Instance.SetData(5, 0);
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
        }

    }
    protected override void OnOpen()
    {
        
    }
}
