/*
 * Displays one gold shop entry and opens the purchase prompt when its buy button is clicked. Init
 * copies id and amounts from a GoldShopData row, shows the currency marker for that row's item
 * type, and reveals the bonus label only for a positive bonus. The buy click later passes the
 * stored id to the prompt box.
 */
using UnityEngine;

public class GoldShopItem : MonoBehaviour
{
    [SerializeField]
    private UISprite Sp_GoldItem;    
    [SerializeField]
    private GameObject item_Gold;
    [SerializeField]
    private GameObject item_diamond;
    [SerializeField]
    private UILabel Lb_convertNum;
    [SerializeField]
    private UILabel Lb_needNum;
    [SerializeField]
    private UILabel Lb_giveNum;
    [SerializeField]
    private GameObject Btn_Buy;
    [SerializeField]
    private GameObject GiveObj;

    [HideInInspector]
    public int id = 0;
    [HideInInspector]
    public int convertNum = 0;
    [HideInInspector]
    public int needNum = 0;
    [HideInInspector]
    public int giveNum = 0;

    /// <summary>
    /// The bonus label starts hidden; Init is the only place that turns it on.
    /// </summary>
    void Awake()
    {
        GiveObj.SetActive(false);
    }

	void Start ()
    {
        UIEventListener.Get(Btn_Buy.gameObject).onClick = BuyClick;
    }

    public void Init(GoldShopData _GoldShopData)
    {
        id = _GoldShopData.id;
        convertNum = _GoldShopData.convertNum;
        needNum = _GoldShopData.needNum;
        giveNum = _GoldShopData.giveNum;

        // Item type 0 shows the diamond marker and any other type the gold marker; the sprite and
        // both amount labels are set the same way in both branches.
        if (_GoldShopData.ItemType == 0)
        {
            Sp_GoldItem.spriteName = _GoldShopData.icon;
            item_Gold.gameObject.SetActive(false);
            item_diamond.gameObject.SetActive(true);
            Lb_convertNum.text = convertNum.ToString();
            Lb_needNum.text = needNum.ToString(); 
        }
        else
        {
            Sp_GoldItem.spriteName = _GoldShopData.icon;
            item_Gold.gameObject.SetActive(true);
            item_diamond.gameObject.SetActive(false);
            Lb_convertNum.text = convertNum.ToString();
            Lb_needNum.text = needNum.ToString(); 
        }

        // A row with a bonus of 0 leaves the label hidden from Awake.
        if (_GoldShopData.giveNum > 0)
        {
            GiveObj.SetActive(true);
            Lb_giveNum.text = "赠" + giveNum;
        }

    }

    void BuyClick(GameObject go)
    {
        //播发声音
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK, false, 1.0f);

        // The prompt box receives mode 3 and this entry's id before the window opens; id stays 0
        // until Init runs.
        UISingleton<PromptboxCtrl>.Instance.SetData(3, id);
 
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
    }
}
