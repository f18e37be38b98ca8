/*
 * Shows one car entry in the exchange list: its name and icon from the car table, an owned marker,
 * a red dot and a pair of pressed and normal backgrounds.
 */
using UnityEngine;

public class CarExchangeItem : MonoBehaviour {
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
    [SerializeField]
    GameObject redRot;

    public void Init(CarExchangeCtrl.OwnCarShop data)
    {
        SetUI(data);
    }


    void SetUI(CarExchangeCtrl.OwnCarShop data)
    {
        // The car id comes from data.data.id. If the table has no entry, the name and icon keep
        // their previous values.
        BumperCarAttribute config = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(data.data.id);
        if (config != null)
        {
            lblname.text = string.Format("{0}", config.name);
            iconcar.spriteName = config.UIItemIcon;
        }
        // A have value of 0 hides the owned marker; any other value shows it.
        if (data.have == 0)
        {
            alreadyget.gameObject.SetActive(false);
        }
        else
        {
            alreadyget.gameObject.SetActive(true);
        }
    }

    public void SetRedRot(bool active)
    {
        redRot.SetActive(active);
    }

    public void OnPressState(bool active)
    {
        pressbg.SetActive(active);
        normalbg.SetActive(!active);
    }
}
