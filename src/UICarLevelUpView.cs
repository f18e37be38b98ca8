/*
 * Drives the car upgrade window. InitData takes the car's current level, stats and owned
 * materials, looks up the next level's config and the car's base attributes, and fills the labels,
 * stat bars, material counts and button states. It also sets _bLevelFull, _bEnough, _CostGold,
 * _carid and _currlevel, which OnClickLevelUpBtn checks later, so InitData must run before the
 * upgrade button is used. The click handler checks max level, materials and gold in turn, logs
 * analytics, then sends the upgrade request by car id. SetEffect and OnUpdate show a success
 * effect for two seconds.
 */
using UnityEngine;

public class UICarLevelUpView : UIWindowViewBase
{
    #region 字段
    [SerializeField]
    public GameObject closeSecond;
    
    [SerializeField]
    private UISprite _spCarIcon; //炸弹车icon

    [SerializeField]
    private UILabel _lblCurPower; //当前攻击力

    [SerializeField]
    private UILabel _lblCurBlood; //当前血量

    [SerializeField]
    private UILabel _lblCurEnergy; //当前能量

    [SerializeField]
    private UILabel _lblCurSpeed; //当前速度

    [SerializeField]
    private UILabel _lblAddPower; //加成的攻击力

    [SerializeField]
    private UILabel _lblAddBlood; //加成的血量

    [SerializeField]
    private UILabel _lblAddEnergy; //加成的能量

    [SerializeField]
    private UILabel _lblAddSpeed;  //加成的速度

    [SerializeField]
    private UILabel _lblCurLevel; //当前等级

    [SerializeField]
    private UILabel _lblAddLevel; //升级加成的等级

    [SerializeField]
    private UILabel _lblCostGold; //消耗的金币

    [SerializeField]
    private UILabel _lblCardCount_1; //卡片1 情况

    [SerializeField]
    private UILabel _lblCardCount_2; //卡片2 情况

    [SerializeField]
    private UILabel _lblCardCount_3; //卡片3 情况

    [SerializeField]
    public GameObject _btnOK; //点击升级按钮

    [SerializeField]
    public GameObject _btnAddCard_1; //增加卡片按钮1

    [SerializeField]
    private UIButton _btnAddCard_2; //增加卡片按钮2

    [SerializeField]
    private UIButton _btnAddCard_3; //增加卡片按钮3

    [SerializeField]
    private GameObject _objZheZhao_1;

    [SerializeField]
    private GameObject _objZheZhao_2;

    [SerializeField]
    private GameObject _objZheZhao_3;

    [SerializeField]
    private GameObject _objEffct_1;

    [SerializeField]
    private GameObject _objEffct_2;

    [SerializeField]
    private GameObject _objEffct_3;

    [SerializeField]
    private UILabel _lblLevepUpTxt; //满级之后的提示

    /// <summary>
    /// Reset to true at the start of each InitData. It is cleared there when the car is at max
    /// level or when any of the three material counts falls short of its need.
    /// </summary>
    private bool _bEnough = true;//是不是物品足够 道具的

    [SerializeField]
    private GameObject _spBtnBGgray; //按钮上面的灰色图片

    [SerializeField]
    private GameObject _spBtnTiaoJianBuZu; //按钮上面的条件不足提示

    [SerializeField]
    private UILabel _lblGoldSpecial;

    public GameObject item5;
    public GameObject item6;
    public GameObject item7;
    
    [SerializeField]
    private UISprite _sliderPower;

    [SerializeField]
    private UISprite _sliderHp;

    [SerializeField]
    private UISprite _sliderMp;

    [SerializeField]
    private UISprite _sliderV;

    private int _carid; //当前升级的炸弹车 id

    private string carname; //当前碰碰车名称

    /// <summary>
    /// Written only by InitData when a next level exists, so at max level it keeps its earlier
    /// value.
    /// </summary>
    private int _CostGold; //消耗的金币

    /// <summary>
    /// Set by InitData to true when no config exists for the current level + 1.
    /// </summary>
    private bool _bLevelFull; //当前升级满了； 

    private int _currlevel; //当前等级

    
    #endregion

    #region 特效
    [SerializeField]
    private GameObject effect_ui_cheliangshengjichenggong;
    /// <summary>
    /// bEffect marks the effect as playing, and effectDelay counts down the seconds until it is
    /// hidden.
    /// </summary>
    private bool bEffect = false;
    private float effectDelay = 2f;
    /// <summary>
    /// Deactivating before activating restarts the effect object even if it is already showing. The
    /// timer is also reset to two seconds, so repeated calls extend the display.
    /// </summary>
    public void SetEffect()
    {
        effect_ui_cheliangshengjichenggong.SetActive(false);
        bEffect = true;
        effectDelay = 2f;
        effect_ui_cheliangshengjichenggong.SetActive(true);
    }
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Each frame subtracts the frame time. Once two seconds have passed, the effect is hidden
        // and the timer is rearmed for the next SetEffect.
        if (bEffect)
        {
            effectDelay -= Time.deltaTime;
            if (effectDelay <= 0)
            {
                effect_ui_cheliangshengjichenggong.SetActive(false);
                effectDelay = 2f;
                bEffect = false;
            }
        }
    }
    #endregion
    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnStart()
    {
        base.OnStart();

        // Registers this window with the guidance manager under its asset id.
        UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UICarLevelUp, this);

        // _btnOK and _btnAddCard_1 are plain GameObjects, while cards 2 and 3 are UIButtons, hence
        // the .gameObject access. All three card buttons open the same material shop.
        UIEventListener.Get(_btnOK).onClick = OnClickLevelUpBtn;
        UIEventListener.Get(_btnAddCard_1).onClick = OnClickCard1Btn;
        UIEventListener.Get(_btnAddCard_2.gameObject).onClick = OnClickCard2Btn;
        UIEventListener.Get(_btnAddCard_3.gameObject).onClick = OnClickCard3Btn;

        // closeSecond is optional; without it, no second-level close handler is wired.
        if(closeSecond != null)
        {
            UIEventListener.Get(closeSecond).onClick = OnCloseSecond;
        }
    }

    private void OnCloseSecond(GameObject go)
    {
        base.CloseSecondLevelUI();
    }
    private void OnClickCard1Btn(GameObject go)
    {
        UISingleton<MaterialShopCtrl>.Instance.OpenMaterial(MaterialType.Material);
    }


    private void OnClickCard2Btn(GameObject go)
    {
        UISingleton<MaterialShopCtrl>.Instance.OpenMaterial(MaterialType.Material);
    }


    private void OnClickCard3Btn(GameObject go)
    {
        UISingleton<MaterialShopCtrl>.Instance.OpenMaterial(MaterialType.Material);
    }
    
    /// <summary>
    /// 点击升级操作
    /// 发送升级请求
    /// </summary>
    /// <param name="go"></param>
    private void OnClickLevelUpBtn(GameObject go)
    {
        // The checks run in this order: max level, then materials, then gold. So a max-level car
        // shows message 45, even though InitData also cleared _bEnough for it.
        if (_bLevelFull) //判断是不是满级了
        {
            UISingleton<MessageCtrl>.Instance.Show(45, UIMessageType.none);
            return;
        }

        if (!_bEnough) //材料不足
        {
            UISingleton<MessageCtrl>.Instance.Show(42, UIMessageType.OKBtn);
            return;
        }

        //判断金币数量
        if (CoreGame.Instance.ClientPlayerInstance.gold < _CostGold)
        {
            // Short of gold: the prompt box is given its data before it is opened, and nothing is
            // sent.
            UISingleton<PromptboxCtrl>.Instance.SetData(1, 0);
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            return;
        }

        // The analytics calls run before the network request is sent, and the request carries only
        // the car id.
        UmengAnalytics.SetGoldConsume(carname + "车升级", _CostGold, 1);
        //等级概率表
        SetMaterialConsume(_currlevel);
        //发送升级的请求
        ZalviTix.NetRequest.Send_Car_Levelup(_carid);
    }
    /// <summary>
    /// 材料消耗:初中高级材料
    /// </summary>
    /// <param name="level"></param>
    private void SetMaterialConsume(int level)
    {
        // Looks up the config for the level passed in, which OnClickLevelUpBtn gives as
        // _currlevel. When no config exists, nothing is logged.
        CarlevelConfig config = SingletonTable<CarlevelDataManager>.Instance.GetItem(level);

        if (config == null)
        {
            return;
        }
        // Each material string is split on commas, with index 0 as the material id and index 1 as
        // the required count, as InitData reads them. Only index 1 is logged here, so "1001,3"
        // logs "3".
        string[] cardA = config.materialA.Split(',');
        string[] cardB = config.materialB.Split(',');
        string[] cardC = config.materialC.Split(',');
        UmengAnalytics.SetGoodsconsume("材料消耗 ", "初级升级材料", cardA[1], "金币", config.gold);
        UmengAnalytics.SetGoodsconsume("材料消耗 ", "中级升级材料", cardB[1], "金币", config.gold);
        UmengAnalytics.SetGoodsconsume("材料消耗 ", "高级升级材料", cardC[1], "金币", config.gold);
        // Logs the three counts joined with colons; counts 3, 2 and 0 give "3:2:0".
        UmengAnalytics.SetStrengthenPartici("车辆升级", "初级升级材料:中级升级材料:高级升级材料", cardA[1] + ":" + cardB[1] + ":" + cardC[1]);
    }

    //刷新界面数据
    public void InitData(int carid, int curlevel, int hp, int mp, int power, int speed, stMaterial[] cards)
    {
        // Reset here so that a refresh with enough materials clears a shortage left by a previous
        // call.
        _bEnough = true;

        _carid = carid;
        _currlevel = curlevel;

        if (null != _lblCurLevel)
        {
            _lblCurLevel.text = curlevel.ToString();
        }

        // The config for level + 1 drives the cost, the preview increments and the material needs.
        // If it is missing, the car is treated as max level.
        int nextLevel = curlevel + 1; //此时应该到的等级
        //获取下一级升级数据
        CarlevelConfig nextLevelInfo = (CarlevelConfig)SingletonTable<CarlevelDataManager>.Instance.GetItem(nextLevel);
        //基础属性
        BumperCarAttribute configInfo = (BumperCarAttribute)SingletonTable<BumperCarAttributeManager>.Instance.GetItem(carid);

        // The icon and carname are set only when base attributes exist for this car id. Otherwise
        // carname keeps its previous value for the analytics label.
        if (null != _spCarIcon && configInfo != null)
        {
            _spCarIcon.spriteName = configInfo.UIShowIcon;
            carname = configInfo.name;
        }

        if (nextLevelInfo != null)
        {

            if (null != _lblAddLevel)
            {
                _lblAddLevel.text = nextLevel.ToString();
            }
        }
        else
        {
            // Without a next level, the target label shows the current level and _bEnough is
            // cleared.
            if (null != _lblAddLevel)
            {
                _lblAddLevel.text = curlevel.ToString();
            }
            _bEnough = false;

        }
        //消耗金币
        if (null != _lblCostGold && nextLevelInfo != null)
        {
            _lblCostGold.text = nextLevelInfo.gold.ToString();
            _lblGoldSpecial.text = nextLevelInfo.gold.ToString();
            _CostGold = nextLevelInfo.gold;
        }

        //满级了
        if (nextLevelInfo == null)
        {
            // At max level, the config falls back to the current level, so the later preview and
            // material sections still run. The upgrade button is hidden and the gray image shown
            // instead.
            nextLevelInfo = (CarlevelConfig)SingletonTable<CarlevelDataManager>.Instance.GetItem(curlevel);
            _bLevelFull = true;
            _spBtnBGgray.SetActive(true);
            _btnOK.SetActive(false);
        }
        else
        {
            _spBtnBGgray.SetActive(false);
            _btnOK.SetActive(true);
            _bLevelFull = false;
        }

        if (null != _lblCurPower)
        {
            _lblCurPower.text = power.ToString();
        }

        if (null != _lblCurBlood)
        {
            _lblCurBlood.text = hp.ToString();
        }

        if (null != _lblCurEnergy)
        {
            _lblCurEnergy.text = mp.ToString();
        }

        if (null != _lblCurSpeed)
        {
            _lblCurSpeed.text = speed.ToString();
        }


        // Each bar fills as the current value divided by the car's maximum for that stat. For
        // example, power 300 with maxHurt 600 fills 0.5.
        if (configInfo != null)
        {
            int _sliderP = configInfo.maxHurt;
            int _sliderHP = configInfo.maxHP;
            int _sliderM = configInfo.maxMP;
            int _sliderS = configInfo.maxVel;
            if (null != _sliderPower)
            {
                _sliderPower.fillAmount = (((float)power) / ((float)_sliderP));
            }
            if (null != _sliderHp)
            {
                _sliderHp.fillAmount = (((float)hp) / ((float)_sliderHP));
            }
            if (null != _sliderMp)
            {
                 _sliderMp.fillAmount = (((float)mp) / ((float)_sliderM));
            }
            if (null != _sliderV)
            {
                _sliderV.fillAmount = (((float)speed) / ((float)_sliderS));
            }
        }

        if (nextLevelInfo != null && configInfo != null)
        {
            // The increments preview the next level: hp and power gain 2% (truncated) plus the
            // per-level bonus, while energy and speed gain only the per-level bonus. Example: hp
            // 100 with levelHP 5 gives (int)(100 + 2.0) + 5 - 100 = 7, and power 250 with
            // levelHurt 10 gives 250 + 5 + 10 - 250 = 15.
            int addHp = (int)(hp + hp * 0.02) + (int)configInfo.levelHP - hp;
            int addPower = power + (int)(power * 0.02f) + (int)configInfo.levelHurt - power;
            int addenergy = mp + (int)configInfo.levelMP - mp;
            int addSpeed = speed + (int)configInfo.levelVel - speed;

            if (null != _lblAddPower)
            {
                _lblAddPower.text = "+" + addPower.ToString();
            }

            if (null != _lblAddBlood)
            {
                _lblAddBlood.text = "+" + addHp.ToString();
            }

            if (null != _lblAddEnergy)
            {
                _lblAddEnergy.text = "+" + addenergy.ToString();
            }

            if (null != _lblAddSpeed)
            {
                _lblAddSpeed.text = "+" + addSpeed.ToString();
            }
            // At max level, the computed increments are overwritten with the max text.
            if (_bLevelFull)
            {
                _lblAddPower.text = "最大";
                _lblAddBlood.text = "最大";
                _lblAddEnergy.text = "最大";
                _lblAddSpeed.text = "最大";
            }
        }

        //显示增加的材料；
        if (nextLevelInfo != null)
        {
            // At max level, these are the current level's material needs, because nextLevelInfo
            // was replaced above.
            string[] cardA = nextLevelInfo.materialA.Split(',');
            string[] cardB = nextLevelInfo.materialB.Split(',');
            string[] cardC = nextLevelInfo.materialC.Split(',');

            //第一张卡片的处理
            if (null != _lblCardCount_1)
            {
                // need is the count string after the comma, and cardA[0] is the material id
                // matched against the owned list.
                string need = cardA[1]; //卡片数量

                string curCount = "0";
                if (cards == null || (cards != null && cards.Length == 0))
                {
                    curCount = "0";
                }
                else
                {
                    // Scans the whole list with no break, so with duplicate ids the last match
                    // wins. A material not owned stays at "0".
                    for (int i = 0; i < cards.Length; i++)
                    {
                        if (cards[i].id == int.Parse(cardA[0]))
                        {
                            curCount = cards[i].num.ToString(); //获取已有的卡片数量
                        }
                    }
                }

                _lblCardCount_1.text = curCount + "/" + need;

                // A shortfall turns the label red and marks the upgrade as lacking materials.
                if (int.Parse(curCount) < int.Parse(need))
                {
                    _lblCardCount_1.color = new Color(255, 0, 0);
                }

                if (int.Parse(curCount) < int.Parse(need)) //当前数量不够 需要的数量
                {
                    _bEnough = false;
                }
                // A need of zero shows the mask object and hides the effect for this slot; any
                // other need does the reverse.
                if (int.Parse(need) == 0)
                {
                    _objZheZhao_1.SetActive(true);
                    _objEffct_1.SetActive(false);
                }
                else
                {
                    _objZheZhao_1.SetActive(false);
                    _objEffct_1.SetActive(true);
                }
            }

            //第二张卡片的处理
            if (null != _lblCardCount_2)
            {
                // Same handling as the first slot, using materialB.
                string need = cardB[1]; //卡片数量

                string curCount = "0";
                if (cards == null || (cards != null && cards.Length == 0))
                {
                    curCount = "0";
                }
                else
                {
                    for (int i = 0; i < cards.Length; i++)
                    {
                        if (cards[i].id == int.Parse(cardB[0]))
                        {
                            curCount = cards[i].num.ToString(); //获取已有的卡片数量
                        }
                    }
                }
                _lblCardCount_2.text = curCount + "/" + need;

                if (int.Parse(curCount) < int.Parse(need))
                {
                    _lblCardCount_2.color = new Color(255, 0, 0);
                }

                if (int.Parse(curCount) < int.Parse(need)) //当前数量不够 需要的数量
                {
                    _bEnough = false;
                }

                if (int.Parse(need) == 0)
                {
                    _objZheZhao_2.SetActive(true);
                    _objEffct_2.SetActive(false);
                }
                else
                {
                    _objZheZhao_2.SetActive(false);
                    _objEffct_2.SetActive(true);
                }
            }

            //第三张卡片的处理
            if (null != _lblCardCount_3)
            {
                // Same handling as the first slot, using materialC.
                string need = cardC[1]; //卡片数量

                string curCount = "0";
                if (cards == null || (cards != null && cards.Length == 0))
                {
                    curCount = "0";
                }
                else
                {
                    for (int i = 0; i < cards.Length; i++)
                    {
                        if (cards[i].id == int.Parse(cardC[0]))
                        {
                            curCount = cards[i].num.ToString(); //获取已有的卡片数量
                        }
                    }
                }
                _lblCardCount_3.text = curCount + "/" + need;

                if (int.Parse(curCount) < int.Parse(need))
                {
                    _lblCardCount_3.color = new Color(255, 0, 0);
                }

                if (int.Parse(curCount) < int.Parse(need)) //当前数量不够 需要的数量
                {
                    _bEnough = false;
                }

                if (int.Parse(need) == 0)
                {
                    _objZheZhao_3.SetActive(true);
                    _objEffct_3.SetActive(false);
                }
                else
                {
                    _objZheZhao_3.SetActive(false);
                    _objEffct_3.SetActive(true);
                }
            }
        }

        // The "conditions not met" marker shows only when all three hold: materials are short, the
        // car is not at max level, and gold is below _CostGold. Any one shortage alone leaves it
        // hidden.
        if (!_bEnough && !_bLevelFull && CoreGame.Instance.ClientPlayerInstance.gold < _CostGold)
        {
            _spBtnTiaoJianBuZu.SetActive(true);
        }
        else
        {
            _spBtnTiaoJianBuZu.SetActive(false);
        }
    }


    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
    }

    protected override void OnOpen()
    {
        
    }
}
