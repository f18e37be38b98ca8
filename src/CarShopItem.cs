/*
 * Shows one car entry in the shop list: its name and icon from the car table, an owned marker, and
 * swappable pressed and normal backgrounds.
 */
using UnityEngine;
using ZalviTix;

public class CarShopItem : MonoBehaviour {
    [SerializeField]
    UISprite iconcar;
    [SerializeField]
    UISprite alreadyget;
    [SerializeField]
    UILabel lblname;
    [SerializeField]
    GameObject normalbg;
    [SerializeField]
    GameObject pressbg;

    /// <summary>
    /// Shop record kept from the last Init.
    /// </summary>
    CarShop m_data;

    public void Init(CarsShopCtrl.OwnCarShop data)
    {
        m_data = data.data;
        SetUI(data);
    }


    void SetUI(CarsShopCtrl.OwnCarShop data)
    {
        // Looked up by carid; a missing entry leaves the name and icon unchanged. A have value of
        // 0 hides the owned marker, and any other value shows it.
        BumperCarAttribute config = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(data.data.carid);
        if (config != null)
        {
            lblname.text = string.Format("{0}",config.name);
            iconcar.spriteName = config.UIItemIcon;
        }
        if(data.have == 0)
        {
            alreadyget.gameObject.SetActive(false);
        }
        else
        {
            alreadyget.gameObject.SetActive(true);
        }
    }

    public void OnPressState(bool active)
    {
        pressbg.SetActive(active);
        normalbg.SetActive(!active);
    }
}
