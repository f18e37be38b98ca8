/*
 * Sets one status icon to one of three looks, chosen by an integer code.
 */
using UnityEngine;

public class BattleCaruseinfoItem : MonoBehaviour {
    [SerializeField]
    UISprite icon;
    [SerializeField]
    UISprite iconbg;
    [SerializeField]
    GameObject fail;
    [SerializeField]
    GameObject use;
    [SerializeField]
    GameObject nouse;

    private bool bInit;


    /// <summary>
    /// Type 1 shows the use marker, 2 the no-use marker and 3 the fail marker, each with its own
    /// pair of sprites. Any other value changes nothing.
    /// </summary>
    public void Init( int type)
    {
        if (type == 1)
        {
            fail.SetActive(false);
            use.SetActive(true);
            nouse.SetActive(false);
            icon.spriteName = "fubenche_0104";
            iconbg.spriteName = "fubenche_0101";
        }
        else if (type == 2)
        {
            fail.SetActive(false);
            use.SetActive(false);
            nouse.SetActive(true);
            icon.spriteName = "fubenche_0104";
            iconbg.spriteName = "fubenche_0102";
        }
        else if (type == 3)
        {
            fail.SetActive(true);
            use.SetActive(false);
            nouse.SetActive(false);
            icon.spriteName = "fubenche_0105";
            iconbg.spriteName = "fubenche_0103";
        }
    }

}
