/*
 * One entry in a scrolling list of the player's cars, or a plus-sign slot that opens the car shop
 * when no car is given. OnPlayScale and OnRecoverScale mark the entry selected or unselected: they
 * play the scale tween in one direction or the other and switch the selected icon, punchingbtn and
 * the selection effect. Update hides that effect whenever the entry scrolls out of the central
 * band. SetUI marks the car the player currently uses as already out, which also keeps punchingbtn
 * hidden.
 */
using UnityEngine;

public class MyCarItem : MonoBehaviour
{
    [SerializeField]
    GameObject NormalItem;
    [SerializeField]
    GameObject PlusSignItem;
    [SerializeField]
    GameObject iconBase;
    [SerializeField]
    GameObject iconSelected;
    [SerializeField]
    UISprite iconcar;
    [SerializeField]
    GameObject punchingbtn;
    [SerializeField]
    GameObject alreadypunching;
    [SerializeField]
    UILabel lblLevel;
    [SerializeField]
    GameObject effect_ui_cheliangxuanze;

    int carId;
    [HideInInspector]
    public bool bbattle;
    /// <summary>
    /// Kept so that SetBattle can rerun SetUI for the same car.
    /// </summary>
    stMyCar m_cardata;
    /// <summary>
    /// The tween's original end points, captured in Start so the tween can be replayed in both
    /// directions.
    /// </summary>
    Vector3 m_from;
    Vector3 m_to;
    TweenScale m_TweenScale;
    /// <summary>
    /// Set by OnPlayScale and cleared by OnRecoverScale; Update shows the effect only while it is
    /// true.
    /// </summary>
    bool bShowEffect = false;

    void Start()
    {
        bShowEffect = false;
        m_TweenScale = gameObject.GetComponent<TweenScale>();
        m_from = m_TweenScale.from;
        m_to = m_TweenScale.to;
        ScrollView = gameObject.GetComponentInParent<UIScrollView>();
        UIEventListener.Get(punchingbtn).onClick = OnPunchingbtn;
        UIEventListener.Get(PlusSignItem).onClick = OnPlusSignItem;
        punchingbtn.SetActive(false);
        effect_ui_cheliangxuanze.SetActive(false);
        
    }

    void OnPlusSignItem(GameObject go)
    {
        // While bGuidance is set, a player below level 5 or before guide step 6 gets message 53
        // instead of the shop.
        if (CoreGame.Instance.ClientPlayerInstance.level < 5 || CoreGame.Instance.ClientPlayerInstance.guidestep < 6)
        {
            if (CommonDefines.bGuidance)
            {
                UISingleton<MessageCtrl>.Instance.Show(53, UIMessageType.none);
                return;
            }
           
        }
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UICarsShopView);
    }

    public void SetCheliangxuanze(bool active)
    {
    }

    float itemx;
    UIScrollView ScrollView;
    /// <summary>
    /// Half-width, in local units, of the band in which the effect may show.
    /// </summary>
    float size = 150;
    void Update()
    {
        // The entry's x offset summed across three levels: parent 0, scroll view -400 and entry
        // 500 give 100, which is inside the band, so the effect shows if the entry is selected.
        itemx = base.transform.parent.localPosition.x + ScrollView.transform.localPosition.x + base.transform.localPosition.x;
        if (itemx < -size || itemx > size)
        {
            if (effect_ui_cheliangxuanze.activeInHierarchy)
            {
                effect_ui_cheliangxuanze.SetActive(false);
            }
            
        }
        else
        {
            if (bShowEffect)
            {
                if (!effect_ui_cheliangxuanze.activeInHierarchy)
                {
                    effect_ui_cheliangxuanze.SetActive(true);
                }
                
            }
            
        }
        
    }

    /// <summary>
    /// true shows the base icon and false the selected icon; exactly one of the two is active.
    /// </summary>
    void SetActiveObj(bool active)
    {
        iconBase.SetActive(active);
        iconSelected.SetActive(!active);
    }

    public void OnPlayScale(UIScrollView ScrollView)
    {
        
        // Restore the original direction, since OnRecoverScale swaps from and to.
        m_TweenScale.from = m_from;
        m_TweenScale.to = m_to;
        m_TweenScale.ResetToBeginning();
        m_TweenScale.PlayForward();
        effect_ui_cheliangxuanze.SetActive(true);
        SetActiveObj(false);

        SetPunchingbtn(true);

        bShowEffect = true;


    }


    public void OnRecoverScale()
    {
        // Swapping the ends makes PlayForward shrink the entry back to its original scale.
        m_TweenScale.from = m_to;
        m_TweenScale.to = m_from;
        m_TweenScale.ResetToBeginning();
        m_TweenScale.PlayForward();
        effect_ui_cheliangxuanze.SetActive(false);
        SetActiveObj(true);
        SetPunchingbtn(false);

        bShowEffect = false;
    }

    void OnPunchingbtn(GameObject go)
    {
        ZalviTix.NetRequest.Send_GoBattlecar_Msg(carId);
    }

    public void Init(stMyCar cardata)
    {
        // Null shows the plus-sign slot and leaves the stored car data as it was.
        if (cardata != null)
        {
            NormalItem.SetActive(true);
            PlusSignItem.SetActive(false);

            m_cardata = cardata;
            carId = cardata.carid;
            BumperCarAttribute cardatabase = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(cardata.carid);
            iconcar.spriteName = cardatabase.UIItemIcon;
            SetUI(cardata);
        }
        else
        {
            NormalItem.SetActive(false);
            PlusSignItem.SetActive(true);
        }


    }

    void SetUI(stMyCar cardata)
    {
       
        // The level label is written only for the car currently in use; other entries keep
        // whatever text the label had.
        if (CoreGame.Instance.ClientPlayerInstance.carID == cardata.carid)
        {
            //正在出差,屏蔽它的出战选择
            bbattle = true;
            lblLevel.text = string.Format("{0}", cardata.level);
        }
        else
        {
            bbattle = false;
        }
        alreadypunching.SetActive(bbattle);
    }

    public void SetBattle()
    {
        // This check sees bbattle from the previous SetUI, before the next line refreshes it.
        if (!bbattle)
        {
            OnRecoverScale();
        }
        SetUI(m_cardata);
    }

    public void SetPunchingbtn(bool active)
    {
        // The car in use never shows punchingbtn, whatever is requested.
        if (bbattle)
        {
            //屏蔽
            return;
        }
        punchingbtn.SetActive(active);
    }
}
