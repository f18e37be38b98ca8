/*
 * One cell in a scrolling list of owned cars. It shows a car's icon, power level and its slot
 * number in the copy-level lineup, or, when given no car, a plus sign that opens the car shop.
 * OnPlayScale and OnRecoverScale play the same TweenScale forward with its endpoints in swapped
 * order. Each also toggles the effect object and the base or selected icon roots together. The
 * tween's authored endpoints are captured in Awake, so the GameObject needs a TweenScale
 * component.
 */
using UnityEngine;

public class LineupAdjustmentItem : MonoBehaviour {

    [SerializeField]
    private GameObject NormalItem;

    [SerializeField]
    private GameObject PlusSignItem;

    /// <summary>
    /// 车icon底图根节点
    /// </summary>
    [SerializeField]
    private GameObject iconBase;

    /// <summary>
    /// 车icon选中底图根节点
    /// </summary>
    [SerializeField]
    private GameObject iconSelected;


    /// <summary>
    /// 车icon底图
    /// </summary>
    [SerializeField]
    private UISprite iconcar;

    /// <summary>
    /// 已经经上阵
    /// </summary>
    [SerializeField]
    private GameObject alreadypunching;

    /// <summary>
    /// 车威力等级
    /// </summary>
    [SerializeField]
    private UILabel lblLevel;

    /// <summary>
    /// ui特效
    /// </summary>
    [SerializeField]
    private GameObject effect_ui_cheliangxuanze;

    private int carId;

    [HideInInspector]
    public bool bbattle = false;

    private stMyCar m_cardata;

    private Vector3 m_from;
    private Vector3 m_to;
    private TweenScale m_TweenScale;

    private bool bShowEffect;

    private float itemx;

    [SerializeField]
    private UILabel lb_index;

    private UIScrollView ScrollView;

    private float size =150 ;

	void Awake () {
        // The authored from and to are saved once so they can be restored after OnRecoverScale
        // swaps them on the tween.
        m_TweenScale = this.gameObject.GetComponent<TweenScale>();
        m_from = m_TweenScale.from;
        m_to = m_TweenScale.to;
	}

    void Start()
    {
        bShowEffect = false;

        ScrollView = this.gameObject.GetComponentInParent<UIScrollView>();
        UIEventListener.Get(PlusSignItem).onClick = OnPlusSignItem;

        if (effect_ui_cheliangxuanze != null)
        {
            effect_ui_cheliangxuanze.SetActive(false);
        }
    }
    void OnPlusSignItem(GameObject go)
    {
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UICarsShopView);
    }

    void Update()
    {
    }
	
    /// <summary>
    /// Grows the item from m_from to m_to and shows the effect and the selected icon root.
    /// </summary>
    public void OnPlayScale(UIScrollView ScrollView)
    {
        bbattle = true;
        
        // The endpoints are reassigned on every call because OnRecoverScale leaves them swapped.
        m_TweenScale.from = m_from;
        m_TweenScale.to = m_to;
        // Resetting first restarts the tween from its start value even if an earlier play has not
        // finished.
        m_TweenScale.ResetToBeginning();
        m_TweenScale.PlayForward();

        if (effect_ui_cheliangxuanze != null)
        {
            effect_ui_cheliangxuanze.SetActive(true);
        }

        SetActiveObj(false);

        bShowEffect = true;
    }

    /// <summary>
    /// Reverses OnPlayScale by playing from m_to back to m_from, which returns the item to its
    /// authored starting scale.
    /// </summary>
    public void OnRecoverScale()
    {
        bbattle = false;
        m_TweenScale.from = m_to;
        m_TweenScale.to = m_from;
        m_TweenScale.ResetToBeginning();
        m_TweenScale.PlayForward();

        if (effect_ui_cheliangxuanze != null)
        {
            effect_ui_cheliangxuanze.SetActive(false);
        }

        SetActiveObj(true);
        bShowEffect = false;
    }

    /// <summary>
    /// 设置iconbase与iconSelected状态
    /// </summary>
    void SetActiveObj(bool active)
    {
        // The two roots are mutually exclusive: true shows the base, and false shows the selected
        // one.
        iconBase.SetActive(active);
        iconSelected.SetActive(!active);
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="cardata"></param>
    public void Init(stMyCar cardata, int index)
    {
        // A null car shows only the plus-sign cell. Otherwise, the icon comes from the car
        // attribute table and is left unchanged when no row exists.
        if (cardata != null)
        {
            NormalItem.SetActive(true);
            PlusSignItem.SetActive(false);
            m_cardata = cardata;
            carId = cardata.carid;
            ///给iccon赋值
            BumperCarAttribute carclass = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(cardata.carid);
            if (carclass != null)
            {
                iconcar.spriteName = carclass.UIItemIcon;
            }
            lblLevel.text = string.Format("{0}",cardata.level);

            ZalviTix.s2c_copylevel_cars cars = CoreGame.Instance.ClientPlayerInstance.GetcCopylevelCars();
            // The car id is compared with the three lineup slots in order, and the first match
            // sets the shown number. For example, car 5 with lineup (0, 5, 0) shows "2" and the
            // in-lineup marker.
            if(cars.car1 == cardata.carid)
            {
                lb_index.text = "1";
                lb_index.gameObject.SetActive(true);
                alreadypunching.SetActive(true);
            }
            else if (cars.car2 == cardata.carid)
            {
                lb_index.text = "2";
                lb_index.gameObject.SetActive(true);
                alreadypunching.SetActive(true);
            }
            else if (cars.car3 == cardata.carid)
            {
                lb_index.text = "3";
                lb_index.gameObject.SetActive(true);
                alreadypunching.SetActive(true);
            }
            else
            {
                lb_index.gameObject.SetActive(false);
                alreadypunching.SetActive(false);
            }
        }
        else
        {
            NormalItem.SetActive(false);
            PlusSignItem.SetActive(true);
        }
    }
}
