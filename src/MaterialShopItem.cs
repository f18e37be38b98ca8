/*
 * Shows one shop slot and handles its buy click in one of two modes. Init with a MaterialData sets
 * material mode, with the owned count, the price and the Btn_Buy_lv button, and a click then opens
 * the shop view's batch-buy item. Init with a stMaterialItem looks up its MaterialData by
 * materialid and sets item mode, where a purchased item shows the unbuy button and a click checks
 * gold or diamonds by the material's token before setting prompt data. Start wires both buy
 * buttons to the same BuyClick.
 */
using UnityEngine;

public class MaterialShopItem : MonoBehaviour {

    [SerializeField]
    public UISprite sp_icon;
    [SerializeField]
    public UISprite sp_price;
    [SerializeField]
    public UILabel lb_have;
    [SerializeField]
    public UILabel lb_itemname;
    [SerializeField]
    public UILabel lb_price_lv;
    [SerializeField]
    public UILabel lb_price_h;
    [SerializeField]
    public GameObject Btn_Buy_lv;
    [SerializeField]
    public GameObject Btn_Buy_h;
    [SerializeField]
    public GameObject Btn_UnBuy;

    /// <summary>
    /// Chooses the click path: true after Init with MaterialData, false after Init with a
    /// stMaterialItem.
    /// </summary>
    bool isstMaterial; 
    MaterialData m_materialData;
    stMaterialItem m_item;
	void Start () {
        // Both buttons share one handler, which picks its path from isstMaterial rather than from
        // which button was clicked.
        UIEventListener.Get(Btn_Buy_lv).onClick = BuyClick;
        UIEventListener.Get(Btn_Buy_h).onClick = BuyClick;
	}
    void BuyClick(GameObject go)
    {
        if (isstMaterial == true)
        {
            if (m_materialData != null)
            {
                // The data is handed to the shop view's batch-buy item, reached through the
                // controller singleton's view reference.
                UISingleton<MaterialShopCtrl>.Instance.m_UIMaterialShopView.m_MaterialBatchBuyItem.Init(m_materialData);
            }
            else
            {
                ClientLog.Instance.Log("MaterialShopItem m_material is null");
            }
        }
        else
        {
            if (m_item != null)
            {
                // Token 0 is checked against gold and any other token against diamonds, using the
                // material's price; a short balance opens the same shortage prompts as the
                // controller, otherwise the prompt box is set with (8, itemid).
                if (m_materialData.token == 0)
                {
                    if (CoreGame.Instance.ClientPlayerInstance.gold < m_materialData.price)
                    {
                        UISingleton<PromptboxCtrl>.Instance.SetData(1, 0);
                        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
                    }
                    else
                    {
                        UISingleton<PromptboxCtrl>.Instance.SetData(8, m_item.itemid);
                        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
                    }
                }
                else
                {
                    if (CoreGame.Instance.ClientPlayerInstance.diamond < m_materialData.price)
                    {
                        UISingleton<PromptboxCtrl>.Instance.SetData(0, 0);
                        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
                    }
                    else
                    {
                        UISingleton<PromptboxCtrl>.Instance.SetData(8, m_item.itemid);
                        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
                    }
                }
            }
            else
            {
                ClientLog.Instance.Log("MaterialShopItem stMaterialItem is null");
            }
        }
    }
    /// <summary>
    /// Both parameters may be given; the item branch runs second, so its mode, buttons and
    /// m_materialData win. Passing neither keeps the previous state and only resets the price
    /// sprite.
    /// </summary>
    public void Init(MaterialData _materialData = null,stMaterialItem _item = null)
    {
        if (_materialData != null)
        { 
            m_materialData = _materialData;
            lb_have.text = CoreGame.Instance.ClientPlayerInstance.GetSingleMaterialCount(_materialData.id).ToString();
            isstMaterial = true;
            InitData(_materialData);
            Btn_UnBuy.SetActive(false);
            Btn_Buy_lv.SetActive(true);
            Btn_Buy_h.SetActive(false);
            sp_price.gameObject.SetActive(true);
        }
        if (_item != null)
        { 
            m_item = _item;
            isstMaterial = false;
            // m_materialData is replaced by the table lookup; when that yields null, InitData
            // leaves icon, name and prices as they were.
            MaterialData _materialData_ = SingletonTable<MaterialDataManager>.Instance.GetItem(_item.materialid);
            m_materialData = _materialData_;
            InitData(_materialData_);
            lb_have.text = CoreGame.Instance.ClientPlayerInstance.GetSingleMaterialCount(_item.materialid).ToString();
            // purchased == 1 hides the price and both buy buttons.
            if (m_item.purchased == 1)
            {
                Btn_UnBuy.SetActive(true);
                sp_price.gameObject.SetActive(false);
                Btn_Buy_lv.SetActive(false);
               Btn_Buy_h.SetActive(false);
            }
            else
            {
                if (!sp_price.gameObject.activeSelf)
                {
                    sp_price.gameObject.SetActive(true); 
                }
                Btn_UnBuy.SetActive(false);
                Btn_Buy_lv.SetActive(false); 
                Btn_Buy_h.SetActive(true);
            }
        }
        // The price sprite follows the token: 0, the gold-paid case in BuyClick, gets one sprite
        // name and every other token another.
        if (m_materialData != null)
        {
            if (m_materialData.token == 0)
            {
                sp_price.spriteName = "jinbi01";
            }
            else
            {
                sp_price.spriteName = "zhuangshi01";
            }
        }
    }
    void InitData(MaterialData _materialData)
    {
        if (_materialData != null)
        {
            sp_icon.spriteName = _materialData.icon;
            lb_itemname.text = _materialData.name;
            lb_price_h.text = _materialData.price.ToString();
            lb_price_lv.text = _materialData.price.ToString(); 
        }
    }
}
