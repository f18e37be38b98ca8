/*
 * Batch purchase dialog for one material: the player picks a count with the plus and minus buttons
 * or by typing, and confirms to buy with gold or diamonds. Init opens the dialog for a
 * MaterialData row and resets the count to 1. Holding plus or minus sets a flag that Update turns
 * into repeated steps, which speed up while the button is held. SetUI writes the count and total
 * price back to the widgets; confirm checks the balance, sends the buy request and hides the
 * dialog.
 */
using UnityEngine;

public class MaterialBatchBuyItem : MonoBehaviour {

    [SerializeField]
    GameObject ConfirmBtn;
    [SerializeField]
    GameObject CancelBtn;
    [SerializeField]
    GameObject PlusBtn;
    [SerializeField]
    GameObject MinusBtn;
    [SerializeField]
    GameObject ExitBtn;
    [SerializeField]
    UIInput InputBuyNum;
    [SerializeField]
    UILabel lblPrice;
    [SerializeField]
    UILabel lblGold;
    [SerializeField]
    UILabel lblGem;
    [SerializeField]
    UILabel lblName;

    /// <summary>
    /// Currency suffix for the price, copied in Init from the text of the gold or gem label.
    /// </summary>
    private string TokeName;

    /// <summary>
    /// The plus and minus buttons keep this within 1 to 99; typed input is not clamped.
    /// </summary>
    private int buyNum = 1;

    private MaterialData m_MaterialData;

    //减少按钮按住计时器
    private bool bPressMinus = false;
    /// <summary>
    /// Time.time after which the next auto-repeat step may fire; plus and minus share it.
    /// </summary>
    private float _BuyNumTime = 0.0f;
    //增加按钮按住计时器
    private bool bPressPlus = false;
    /// <summary>
    /// Current repeat interval in seconds; set to 0.6 at each press change, then shrinking while
    /// held.
    /// </summary>
    private float _NumTime = 0.6f;

	void Start () 
    {
        UIEventListener.Get(ConfirmBtn).onClick = OnConfirmBtn;
        UIEventListener.Get(CancelBtn).onClick = OnCancelBtn;
        UIEventListener.Get(ExitBtn).onClick = OnCancelBtn;


        UIEventListener.Get(PlusBtn).onPress = OnPressPlusBtn;
        UIEventListener.Get(MinusBtn).onPress = OnPressMinusBtn;

	}
	/// <summary>
	/// While a button is held, a step fires once Time.time passes the deadline, then the interval
	/// drops by 0.1 down to a floor of 0.1: from a fresh 0.6, the gaps run about 0.5, 0.4, 0.3, 0.2
	/// and then 0.1 seconds.
	/// </summary>
	void Update()
    {
        //减少按钮
        if (bPressMinus && Time.time > _BuyNumTime)
        {

            // Stops at 1, but the step still refreshes the UI and reschedules.
            if (buyNum > 1)
                buyNum--;

            //调整界面显示
            SetUI();

            if (_NumTime > 0.1f)
            {
                _NumTime -= 0.1f;
            }
            else
            {
                _NumTime = 0.1f;
            }

            _BuyNumTime = Time.time + _NumTime;
        }

        //增加按钮
        if (bPressPlus && Time.time > _BuyNumTime)
        {
            // Stops at 99, the same limit as OnPlusBtn.
            if (buyNum < 99)
                buyNum++;

            //调整界面显示
            SetUI();
            if (_NumTime > 0.1f)
            {
                _NumTime -= 0.1f;
            }
            else
            {
                _NumTime = 0.1f;
            }

            _BuyNumTime = Time.time + _NumTime;
        }
    }

     /// <summary>
     /// state is true on press and false on release; the deadline is not reset here, so if it has
     /// already passed, the first step fires on the next frame.
     /// </summary>
     void OnPressMinusBtn(GameObject go, bool state)
    {
        _NumTime = 0.6f;    //重置点击延时
        bPressMinus = state;
    }


     void OnPressPlusBtn(GameObject go, bool state)
    {
        _NumTime = 0.6f;    //重置点击延时
        bPressPlus = state;
    }

     void OnMinusBtn(GameObject go)
    {
        if (buyNum > 1)
            buyNum--;

        SetUI();
    }


     void OnPlusBtn(GameObject go)
    {
        if (buyNum < 99)
            buyNum++;

        SetUI();
    }

     void OnCancelBtn(GameObject go)
    {
        gameObject.SetActive(false);
    }

     void OnConfirmBtn(GameObject go)
    {
        // TryParse always overwrites this initial value, so the typed text, not buyNum, decides
        // the amount.
        int _buyNum = buyNum;
        // The request and the balance check below both use the parsed input value, which must be
        // a positive count.
        if (!int.TryParse(InputBuyNum.value,out _buyNum) || _buyNum <= 0)
        {
            UISingleton<MessageCtrl>.Instance.Show(47, UIMessageType.none);
            return;
        }
        // token 0 means the price is in gold; any other value means diamonds.
        if (m_MaterialData.token == 0)
        {
            // The cost is price times count, e.g. price 20 and count 5 need 100 gold; a shortfall
            // opens the prompt box instead of sending a request.
            if (CoreGame.Instance.ClientPlayerInstance.gold < (m_MaterialData.price * _buyNum))
            {
                UISingleton<PromptboxCtrl>.Instance.SetData(1, 0);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            }
            else
            {
                UmengAnalytics.SetGoldConsume(m_MaterialData.name, m_MaterialData.price, _buyNum);
                UmengAnalytics.Setbuymaterial("金币", m_MaterialData.name, m_MaterialData.price, _buyNum);
                ZalviTix.NetRequest.Send_Buy_Material(0, m_MaterialData.id, _buyNum);
            }
        }
        else
        {
            if (CoreGame.Instance.ClientPlayerInstance.diamond < (m_MaterialData.price * _buyNum))
            {
                UISingleton<PromptboxCtrl>.Instance.SetData(0, 0);
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
            }
            else
            {
                UmengAnalytics.SetGemConsume(m_MaterialData.name, m_MaterialData.price, _buyNum);
                UmengAnalytics.Buy(m_MaterialData.name, _buyNum, m_MaterialData.price);
                UmengAnalytics.Setbuymaterial("钻石", m_MaterialData.name, m_MaterialData.price, _buyNum);
                ZalviTix.NetRequest.Send_Buy_Material(0, m_MaterialData.id, _buyNum);
            }



        }
        // Reached after a shortfall as well as after a request, so the dialog closes either way;
        // only an invalid count keeps it open.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Must run before the buttons or input are used, since SetUI and confirm read m_MaterialData.
    /// </summary>
    public void  Init(MaterialData data)
    {
        gameObject.SetActive(true);
        m_MaterialData = data;
        if (m_MaterialData.token == 0)
        {
            TokeName = lblGold.text;
        }
        else
        {
            TokeName = lblGem.text;
        }
        lblName.text = data.name;
        buyNum = 1;
        SetUI();
    }

    /// <summary>
    /// Non-numeric text is ignored and buyNum keeps its value; numbers outside 1 to 99 are accepted
    /// as typed.
    /// </summary>
    public void OnInputChange()
    {
        int i = 0;
        if(int.TryParse(InputBuyNum.value,out i))
        {
            buyNum = i;
            SetUI();
        }
    }

    private void SetUI()
    {
        
        // With price 20 and count 3, the price label shows 60 followed by the currency text.
        InputBuyNum.value = string.Format("{0}", buyNum);
        lblPrice.text = string.Format("{0}{1}", (m_MaterialData.price * buyNum),TokeName);
    }

}
