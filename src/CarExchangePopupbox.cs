/*
 * Confirm dialog for either exchanging toward a car or selling for gold. SetUI records the id, the
 * mode and an amount, makes the box visible and shows the matching text. Confirm hides the box.
 * For an exchange it checks the player's gold against the stored amount before logging analytics
 * and sending the request; for a sale it logs and sends straight away. SetUI must run before
 * confirm so that the stored id and mode are current.
 */
using UnityEngine;

public class CarExchangePopupbox : MonoBehaviour {
    [SerializeField]
    GameObject confirmbtn;
    [SerializeField]
    GameObject cancelbtn;
    [SerializeField]
    GameObject ConvertDesc;
    [SerializeField]
    GameObject SellOutDesc;
    [SerializeField]
    UILabel lblSellPrice;
    [SerializeField]
    UILabel lblGetGold;
    
    int m_carId;        //兑换id（有可能是兑换碎片或兑换组件）
    bool bConvert;      //是否兑换
    /// <summary>
    /// In exchange mode this is the gold cost compared with the player's gold; in sell mode it is
    /// only displayed.
    /// </summary>
    int m_GoldValue;    //需要


    void Start () {
        UIEventListener.Get(confirmbtn).onClick = OnConfirm;
        UIEventListener.Get(cancelbtn).onClick = OnCancel;
	}


    public void SetUI(int carId, bool _bConvert,int value = 0)
    {
        m_carId = carId;
        bConvert = _bConvert;
        m_GoldValue = value;

        // Calling SetUI also opens the box if it is hidden.
        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);

        if (bConvert)
        {
            ConvertDesc.SetActive(true);
            SellOutDesc.SetActive(false);
            lblSellPrice.text = string.Format("{0}", value);
        }
        else
        {
            ConvertDesc.SetActive(false);
            SellOutDesc.SetActive(true);
            lblGetGold.text = string.Format("{0}", value);
        }
    }


    void OnCancel(GameObject go)
    {
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 确认按钮
    /// </summary>
    /// <param name="go"></param>
    void OnConfirm(GameObject go)
    {
        // The box closes before the gold check, so when gold is short the player sees only the
        // prompt window.
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }

        if (bConvert)
        {
            // With less gold than the stored cost, a prompt of type 1 opens and no request is
            // sent.
            if(CoreGame.Instance.ClientPlayerInstance.gold < m_GoldValue)
			{
				UISingleton<PromptboxCtrl>.Instance.SetData(1);
				UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
                return;
			}
            // Analytics are logged before the request, so they record the attempt whatever the
            // server later answers.
            SetConvertConsume("组件兑换");
            ZalviTix.NetRequest.Send_Convert_Car(m_carId);
        }
        else
        {
            SetConvertConsume("组件出售");
            ZalviTix.NetRequest.Send_Convert_Gold(m_carId);
        }
    }

    private void SetConvertConsume(string type)
    {
        // Looks up the conversion entry by the same id; without one nothing is logged.
        CarConvert itemdata = SingletonTable<CarConvertManager>.Instance.GetItem(m_carId);
        if (itemdata == null)
        {
            return;
        }

        MaterialData comsumeData = SingletonTable<MaterialDataManager>.Instance.GetItem(itemdata.convertBody);
        // For each of the six part material ids found in the material table, its name and a colon
        // are appended and one consume event is logged with the entry's convertGold. Example: if
        // only the body and head resolve, the string is those two names, each followed by a colon.
        string strPatici = string.Empty;
        if (comsumeData != null)
        {
            strPatici = comsumeData.name + ":";
            UmengAnalytics.SetGoodsconsume(type, comsumeData.name, "1", "金币", itemdata.convertGold);
        }
        comsumeData = SingletonTable<MaterialDataManager>.Instance.GetItem(itemdata.convertChair);
        if (comsumeData != null)
        {
            strPatici += comsumeData.name + ":";
            UmengAnalytics.SetGoodsconsume(type, comsumeData.name, "1", "金币", itemdata.convertGold);
        }
        comsumeData = SingletonTable<MaterialDataManager>.Instance.GetItem(itemdata.convertHead);
        if (comsumeData != null)
        {
            strPatici += comsumeData.name + ":";
            UmengAnalytics.SetGoodsconsume(type, comsumeData.name, "1", "金币", itemdata.convertGold);
        }
        comsumeData = SingletonTable<MaterialDataManager>.Instance.GetItem(itemdata.convertLamp);
        if (comsumeData != null)
        {
            strPatici += comsumeData.name + ":";
            UmengAnalytics.SetGoodsconsume(type, comsumeData.name, "1", "金币", itemdata.convertGold);
        }
        comsumeData = SingletonTable<MaterialDataManager>.Instance.GetItem(itemdata.convertTail);
        if (comsumeData != null)
        {
            strPatici += comsumeData.name + ":";
            UmengAnalytics.SetGoodsconsume(type, comsumeData.name, "1", "金币", itemdata.convertGold);
        }
        comsumeData = SingletonTable<MaterialDataManager>.Instance.GetItem(itemdata.convertTire);
        if (comsumeData != null)
        {
            strPatici += comsumeData.name + ":";
            UmengAnalytics.SetGoodsconsume(type, comsumeData.name, "1", "金币", itemdata.convertGold);
        }

        // The collected names are logged with a fixed count string.
        UmengAnalytics.SetStrengthenPartici(type, strPatici, "1:1:1:1:1:1");
    }
}
