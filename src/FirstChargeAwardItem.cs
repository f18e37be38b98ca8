/*
 * Shows one first-charge reward, whose name field holds the item name and the count separated by a
 * comma.
 */
using UnityEngine;

public class FirstChargeAwardItem : MonoBehaviour {

    [SerializeField]
    private UILabel Name;

    [SerializeField]
    private UILabel Num;

    [SerializeField]
    private UISprite Icon;

    public void OnInit(FirstCharge data)
    {
        string[] text = data.name.Split(',');
        // For example, "Gold,100" gives Gold and x100; without a comma both labels keep their old
        // text.
        if (text.Length >= 2)
        {
            Name.text = string.Format("{0}", text[0]);
            Num.text = string.Format("x{0}", text[1]);
        }
        Icon.spriteName = data.icon;
    }
}
