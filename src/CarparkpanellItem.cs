/*
 * Shows one car entry. Init takes a shop record and a callback, reads the car's shop row and
 * attribute row from the tables, fills the name, icon and four stat bars, and picks which button
 * is visible from the owned flag and the car type. The buy button compares gold or diamonds with
 * the price and opens the prompt box with either a shortage message or a purchase confirmation.
 * The other two buttons either request this car for battle or pass the car id back through the
 * callback. Init must run before any click, since every handler reads m_shopdata.
 */
using UnityEngine;

public class CarparkpanellItem : MonoBehaviour
{
    /// <summary>
    /// The caller supplies this through Init, and it receives a ParamData built from the car id
    /// when the skill button is clicked.
    /// </summary>
    public delegate void CarInfoCallback(ParamData _paramData);
    private CarInfoCallback callBack;

    [SerializeField]
    private UIButton Btn_Buy;
    [SerializeField]
    private UIButton Btn_have;
    [SerializeField]
    private UISprite Sp_CarItem;
    [SerializeField]
    private UISprite SP_Btn_have;
    [SerializeField]
    private UISprite Sp_BtnSp;
    [SerializeField]
    private UILabel Lb_CarName;
    [SerializeField]
    private UILabel Lb_Price;
    [SerializeField]
    private UILabel Lb_Day;
    [SerializeField]
    private UILabel Lb_haveDay;
    [SerializeField]
    private UILabel Lb_BattleDay;
    [SerializeField]
    private GameObject Btn_Battle;
    [SerializeField]
    private GameObject btnskill;
    private ItemType m_ItemType = ItemType.Battle;
    public shopdata m_shopdata;

    [SerializeField]
    private UISlider m_Attackslider;
    [SerializeField]
    private UISlider m_Hpslider;
    [SerializeField]
    private UISlider m_Mpslider;
    [SerializeField]
    private UISlider m_Speedslider;

	void Start ()
    {
        UIEventListener.Get(Btn_Buy.gameObject).onClick = BuyClick;
        UIEventListener.Get(Btn_have.gameObject).onClick = Btn_haveClick;
        UIEventListener.Get(btnskill.gameObject).onClick = Btn_SkillClick;
	}

    private void Btn_SkillClick(GameObject go)
    {
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK);
        callBack(new ParamData(m_shopdata.carid));
    }

    private void Btn_haveClick(GameObject go)
    {
        ClientLog.Instance.Log(string.Format("ID为{0}的车出战", m_shopdata.carid));
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK);
        // Only the request is sent; the buttons on this item stay as they are until Init is called
        // again.
        ZalviTix.NetRequest.Send_GoBattlecar_Msg(m_shopdata.carid);
    }

    private void BuyClick(GameObject go)
    {
        ClientLog.Instance.Log(string.Format("ID为{0}的车购买", m_shopdata.carid));
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK);
        // buytype 0 prices the car in gold and any other value prices it in diamonds. num is the
        // price in both cases, and a balance equal to the price counts as enough.
        if (m_shopdata.buytype == 0)
        {
            if (CoreGame.Instance.ClientPlayerInstance.gold < m_shopdata.num)
            {
                UISingleton<PromptboxCtrl>.Instance.SetData(1, 0);//金币不足
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            }
            else
            {
                //提示购买
                UISingleton<PromptboxCtrl>.Instance.SetData(2, m_shopdata.carid);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            }
        }
        else
        {
            if (CoreGame.Instance.ClientPlayerInstance.diamond < m_shopdata.num)
            {
                UISingleton<PromptboxCtrl>.Instance.SetData(0, 0);//钻石不足
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            }
            else
            {
                //提示购买
                UISingleton<PromptboxCtrl>.Instance.SetData(2, m_shopdata.carid);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            }
        }
        
    }

    //初始化
    public void Init(shopdata _shopdata,CarInfoCallback _callback)
    {
        callBack = _callback;

        m_shopdata = _shopdata;
        // The shop row is found by the record's carid and the attribute row by the shop row's
        // carID, so the two tables must agree.
        ShopData _data = SingletonTable<ShopDataManager>.Instance.GetItem(_shopdata.carid);
        BumperCarAttribute car = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(_data.carID);
        Sp_CarItem.spriteName = _data.ResName;
        Lb_CarName.text = _data.name;
        // Each bar is base over max; for example, a base HP of 300 with a max of 1000 gives 0.3.
        // Both values go through ToString and float.Parse, so the division is done in floating
        // point.
        m_Attackslider.value = float.Parse(car.playerbaseHurt.ToString())/float.Parse(car.maxHurt.ToString());
        m_Hpslider.value = float.Parse(car.baseHP.ToString()) / float.Parse(car.maxHP.ToString());
        m_Mpslider.value = float.Parse(car.baseMP.ToString()) / float.Parse(car.maxMP.ToString());
        m_Speedslider.value = float.Parse(car.baseVel.ToString()) / float.Parse(car.maxVel.ToString());
        // have 0 means not owned: the price, currency sprite and duration are shown with the buy
        // button. Any other value treats the car as owned and shows the remaining time, on
        // Btn_have's label when cartype is 0 and on Btn_Battle's label otherwise.
        if (m_shopdata.have == 0)
        {
            Btn_Buy.gameObject.SetActive(true);
            Btn_have.gameObject.SetActive(false);
            Btn_Battle.SetActive(false);
            Lb_Price.text = m_shopdata.num.ToString();
            Sp_BtnSp.gameObject.SetActive(true);
            Lb_Day.text = "时效" + GetTime(m_shopdata.second);
            if (m_shopdata.buytype == 0)
            {
                Sp_BtnSp.spriteName = "shangcheng_0_0006";

            }
            else {
                Sp_BtnSp.spriteName = "shangcheng_0_0010";
            }
        }
        else
        {
            
            Btn_Buy.gameObject.SetActive(false);
            
            if (m_shopdata.cartype == 0)
            {
                Btn_Battle.SetActive(false);
                Btn_have.gameObject.SetActive(true);
                Lb_haveDay.text = "剩余" + GetTime(m_shopdata.second);
            }else
            {
                Btn_Battle.SetActive(true);
                Btn_have.gameObject.SetActive(false);
                Lb_BattleDay.text = "剩余" + GetTime(m_shopdata.second);
            }
           
        }
        
    }

    /// <summary>
    /// Formats seconds as an NGUI colour-tagged string. int.MaxValue or -1 means permanent, under a
    /// day gives whole hours, and a day or more gives whole days. For example, 5400 gives 1 hour
    /// and 90000 gives 1 day; 0 and other negative values leave the result empty.
    /// </summary>
    private string GetTime(int second)
    {
        string strtime = string.Empty;
        if (second == int.MaxValue || second == -1)
        {
            strtime = string.Format("[00DE31FF]永久[-]");
        }
        else
        if (second > 0 && second < 24 * 60 * 60)
        {
            strtime = string.Format("[8CAE10FF]{0}[-]", (second / 60 / 60).ToString() + "小时");

        }
        else if (second >= 24 * 60 * 60)
        {
            strtime = string.Format("[8CAE10FF]{0}[-]", (second / (24 * 60 * 60)).ToString() + "天");
        }

        return strtime;
    }
}
