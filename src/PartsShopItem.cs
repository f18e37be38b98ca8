/*
 * Drives one cell of the parts shop list. Init fills the cell from a stMyFitting and its
 * FittingData row in one of two modes. As an owned item it shows the me panel, the remaining time
 * and a load, unload or message button chosen by which car holds the fitting. As a shop item it
 * shows the nome panel, the duration, the price and a buy or already-bought button. Click handlers
 * set in Awake turn button presses into PartsShopCtrl try-on calls, car-fitting load and unload
 * requests, or a purchase prompt box, and they read the fitting state that Init stores. Shared
 * state comes from PartsShopCtrl: the selected car, the owned fittings by type and the TryOnDic of
 * tried-on ids.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PartsShopItem : MonoBehaviour
{

    [SerializeField]
    private UISprite sp_icon;
    [SerializeField]
    private UISprite sp_priceicon;
    [SerializeField]
    private UILabel lb_itemname;
    [SerializeField]
    private UILabel lb_metime;
    [SerializeField]
    private UILabel lb_attribute;
    [SerializeField]
    private UILabel lb_time;
    [SerializeField]
    private UILabel lb_Power;
    [SerializeField]
    private UILabel lb_price;

    [SerializeField]
    private GameObject me;//自己购买到的物品
    [SerializeField]
    private GameObject nome;//商店的物品

    [SerializeField]
    private GameObject Btn_iconObj;
    [SerializeField]
    private GameObject Btn_unequipment;
    [SerializeField]
    private GameObject Btn_nounequipment;
    [SerializeField]
    private GameObject Btn_equipment;
    [SerializeField]
    private GameObject Btn_buy;
    [SerializeField]
    private GameObject Btn_unbuy;
    [SerializeField]
    private GameObject Btn_Unload;

    /// <summary>
    /// Set to PingPong in Awake; its GameObject is shown and played only while this fitting's id is
    /// being tried on.
    /// </summary>
    [SerializeField]
    private Animation tryon;

    private bool isme;

    //自己购买到的物品数据
    private stMyFitting m_stMyFitting;
    //物品数据
    private FittingData m_fittingData;

    /// <summary>
    /// Set by Init; when true, StopTryOn leaves the try-on animation as Init left it.
    /// </summary>
    private bool m_isme;

    /// <summary>
    /// Blocks or allows clicks on the buy button while it stays visible; does nothing if the button
    /// has no BoxCollider.
    /// </summary>
    public void SetBtnBuyBoxCollider(bool benabled)
    {
        if (Btn_buy.GetComponent<BoxCollider>() != null)
        {
            Btn_buy.GetComponent<BoxCollider>().enabled = benabled;
        }
    }

    void Awake()
    {
        // Assigning onClick replaces any handler already on each button rather than adding to it.
        UIEventListener.Get(Btn_iconObj).onClick = HeadOnClick;
        UIEventListener.Get(Btn_buy).onClick = BuyOnClick;
        UIEventListener.Get(Btn_unequipment).onClick = UnequipmentOnClick;
        UIEventListener.Get(Btn_nounequipment).onClick = NounequipmentOnClick;
        UIEventListener.Get(Btn_Unload).onClick = UnloadClick;
        tryon.wrapMode = WrapMode.PingPong;
    }

    /// <summary>
    /// Owned-item cells return early, so only shop cells are hidden and stopped here.
    /// </summary>
    public void StopTryOn()
    {
        if (m_isme==true)
        {
            return;
        }
        tryon.gameObject.SetActive(false);
        tryon.Stop();
    }

    //试穿物品
    private void HeadOnClick(GameObject go)
    {
        UISystemGuidanceMgr.Instance.OnSpecialHandling();
            // PartsShopCtrl.ResetTryOn receives the fitting id and this cell before this cell
            // shows and plays its own try-on animation.
            UISingleton<PartsShopCtrl>.Instance.ResetTryOn(m_fittingData.id, this);
            tryon.gameObject.SetActive(true);
            tryon.Play();
    }
    //装备已装备物品
    private void NounequipmentOnClick(GameObject go)
    {
        // Init shows this button only for a Character-type fitting already on the selected car, so
        // the click sends nothing and only shows message 44.
        UISingleton<MessageCtrl>.Instance.Show(44, UIMessageType.none);
    }
    //配件 卸下
    private void UnloadClick(GameObject go)
    {
        // Unloads from the car recorded on the owned fitting (m_stMyFitting.carid), not from the
        // car currently selected in the shop.
        ZalviTix.NetRequest.Send_Unload_Car_Fitting(m_stMyFitting.carid, m_stMyFitting.id);
    }

    //配件 装备 
    private void UnequipmentOnClick(GameObject go)
    {
        // Loads the owned fitting onto the car currently selected in PartsShopCtrl.
        ZalviTix.NetRequest.Send_Load_Car_Fitting(UISingleton<PartsShopCtrl>.Instance.currstMyCar.carid,m_stMyFitting.id); 
    }

    //购买物品
    private void BuyOnClick(GameObject go)
    {
        //是否满足购买的钱

        if (m_fittingData.token == 0)
        {
            // A token of 0 means the price is paid in gold, and any other value means diamonds;
            // the same price field is compared against that balance. Example: price 500 with 300
            // gold opens the prompt box with SetData(1, 0) instead of mode 6.
            if (CoreGame.Instance.ClientPlayerInstance.gold < m_fittingData.price)
            {
                UISingleton<PromptboxCtrl>.Instance.SetData(1, 0);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            }
            else
            {
                // The analytics record is made when the confirm prompt (mode 6 with the fitting
                // id) opens, not after a purchase completes.
                UmengAnalytics.Setbuyfashion("金币",m_fittingData.name,1,m_fittingData.price);
                UISingleton<PromptboxCtrl>.Instance.SetData(6, m_fittingData.id);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            }
        }
        else
        {
            // Mirrors the gold branch; a diamond balance below price opens the prompt box with
            // SetData(0, 0).
            if (CoreGame.Instance.ClientPlayerInstance.diamond < m_fittingData.price)
            {
                UISingleton<PromptboxCtrl>.Instance.SetData(0, 0);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            }
            else
            {
                UmengAnalytics.Setbuyfashion("钻石", m_fittingData.name, 1, m_fittingData.price);
                UISingleton<PromptboxCtrl>.Instance.SetData(6, m_fittingData.id);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            }
        }
    }

    /// <summary>
    /// Returns early on a null fitting. It also returns right after storing the state when no
    /// FittingData row matches the id, which leaves the labels and buttons from any earlier Init
    /// unchanged.
    /// </summary>
    public void Init(stMyFitting _stMyFitting,bool isme)
    {
        if (_stMyFitting == null)
        {
            return;
        }
        m_isme = isme;
        m_stMyFitting = _stMyFitting;
        // Only the fitting's id is used for the table lookup; owned and shop cells both pass a
        // stMyFitting.
        FittingData item = SingletonTable<FittingDataManager>.Instance.GetItem(_stMyFitting.id);
        m_fittingData = item;
        if (item == null)
        {
            return;
        }
        lb_itemname.text = item.name;
        sp_icon.spriteName = item.icon;
        // Try-on state is restored from PartsShopCtrl.TryOnDic, so a rebuilt cell keeps playing
        // while its id is still being tried on.
        if (!istryon(_stMyFitting.id))
        {
            tryon.gameObject.SetActive(false);
            tryon.Stop();
        }
        else
        {
            tryon.gameObject.SetActive(true);
            tryon.Play();
        }
        // Same token rule as BuyOnClick: 0 shows the gold icon, any other value the diamond icon.
        if (item.token == 0)
        {
            sp_priceicon.spriteName = "jinbi01";
        }
        else
        {
            sp_priceicon.spriteName = "zhuangshi01";
        }
        if (isme)
        {
            me.SetActive(true);
            nome.SetActive(false);
            // Owned cells show the deadline through GetTime; shop cells show the table's day count
            // instead.
            lb_metime.text = GetTime(_stMyFitting.deadline);


            lb_Power.text = item.attrdscr;
            // Owned-item buttons depend on carid. A carid of 0 means no car, and the load button
            // is shown. The selected car shows unload, or, for a Character-type part, the
            // message-only button. Any other car shows Btn_equipment.
            if (_stMyFitting.carid == 0)
            {
                Btn_nounequipment.SetActive(false);
                Btn_unequipment.SetActive(true);
                Btn_equipment.SetActive(false);
                Btn_Unload.SetActive(false);
            }
            else if (_stMyFitting.carid == UISingleton<PartsShopCtrl>.Instance.currstMyCar.carid)
            {
                if (item.type == (int)PartsType.Character)
                {
                    Btn_Unload.SetActive(false);
                    Btn_unequipment.SetActive(false);
                    Btn_equipment.SetActive(false);
                    Btn_nounequipment.SetActive(true);
                }
                else
                {
                    Btn_Unload.SetActive(true);
                    Btn_unequipment.SetActive(false);
                    Btn_equipment.SetActive(false);
                    Btn_nounequipment.SetActive(false);
                }
            }
            else if (_stMyFitting.carid != 0)
            {
                if (item.type == (int)PartsType.Character)
                {
                    Btn_unequipment.SetActive(false);
                    Btn_Unload.SetActive(false);
                    Btn_equipment.SetActive(true);
                    Btn_nounequipment.SetActive(false);
                }
                else
                {
                    Btn_unequipment.SetActive(false);
                    Btn_Unload.SetActive(false);
                    Btn_equipment.SetActive(true);
                    Btn_nounequipment.SetActive(false);
                }
            }
            else
            {
                Btn_Unload.SetActive(false);
                Btn_unequipment.SetActive(true);
                Btn_equipment.SetActive(false);
                Btn_nounequipment.SetActive(false);
            }
           
        }
        else
        {
            me.SetActive(false);
            nome.SetActive(true);
            // A day value of 0 shows the permanent label; otherwise the count is shown with the
            // day suffix, so 7 becomes "7天".
            if (item.day == 0)
            {
                lb_time.text = "[04D038FF]永久[-]";
            }else
            {
                lb_time.text = item.day+"天";
            }
            
            lb_attribute.text = item.attrdscr;
            lb_price.text = item.price.ToString(); ;

            // An item already owned for its part type shows Btn_unbuy instead of the buy button.
            if (isbuy(item))
            {
                Btn_unbuy.SetActive(true);
                Btn_buy.SetActive(false);
            }else
            {
                Btn_unbuy.SetActive(false);
                Btn_buy.SetActive(true);
            }
        }
    }

    //返回剩余时间
    private string GetTime(int second)
    {
        // Integer division truncates the value. Zero or negative shows the permanent label. 7199
        // gives 1 hour, 3599 gives 0 hours, and 90000, being at least 86400, gives 1 day.
        string tempstr = string.Empty;
        if (second <= 0)
        {
            tempstr = "[04D038FF]永久[-]";
        }
        else if (second > 0 && second < 24 * 3600)
        {
            tempstr = string.Format("[FF0005FF]{0}[-]", ((second / 60 / 60).ToString() + "小时"));
        }
        else if (second >= 24 * 3600)
        {
            tempstr = string.Format("[FF0005FF]{0}[-]", (second / (24 * 3600)).ToString() + "天");
        }
        return tempstr;
    }

    //判断是否已经购买
    public bool isbuy(FittingData _fittingData)
    {
        // Only the owned fittings of the item's part type are searched; a null dictionary counts
        // as not bought.
        Dictionary<int, stMyFitting> myFittings = UISingleton<PartsShopCtrl>.Instance.GetMyFitting((PartsType)_fittingData.type);
        if (myFittings==null)
        {
            return false;
        }
        List<stMyFitting> my = myFittings.Values.ToList();
        for (int i = 0; i < my.Count; i++)
        {
            if (_fittingData.id == my[i].id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true when resid appears among the values of PartsShopCtrl.TryOnDic; the keys are not
    /// compared.
    /// </summary>
    public bool istryon(int resid)
    {
        List<int> TryOnlt=UISingleton<PartsShopCtrl>.Instance.TryOnDic.Values.ToList();
        if (TryOnlt == null||TryOnlt.Count==0)
            return false;
        for (int i = 0; i < TryOnlt.Count; i++)
        {
            if (resid == TryOnlt[i])
            {
                return true;
            }
        }
        return false;
    }
}
