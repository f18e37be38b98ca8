/*
 * Shows one material slot: the name from the material table, and either an empty placeholder or
 * the material icon with a count.
 */
using UnityEngine;

public class CarModuleItem : MonoBehaviour {

    
    [SerializeField]
    GameObject baseiconcar;
    [SerializeField]
    GameObject baseiconempty;

    [SerializeField]
    UISprite iconcar;

    [SerializeField]
    UILabel lblname;
    [SerializeField]
    UILabel lblnum;

    /// <summary>
    /// Sprite used for an empty slot. Inside this class, name means this field, not the inherited
    /// object name.
    /// </summary>
    string name = "renwu_wu";
    public void Init(int id , int num)
    {

        SetUI(id, num);
    }


    void SetUI(int id,int num)
    {
        MaterialData config = SingletonTable<MaterialDataManager>.Instance.GetItem(id);
        if (config != null)
        {
            lblname.text = string.Format("{0}", config.name);
        }
        // A count of 0 shows the placeholder and a blank count. Any other count shows the material
        // icon and, for example, X3 for 3.
        if(num ==0)
        {
            lblnum.text = string.Empty;
            iconcar.spriteName = name;
            baseiconempty.SetActive(true);
            baseiconcar.SetActive(false);
        }
        else
        {
            baseiconempty.SetActive(false);
            baseiconcar.SetActive(true);
            iconcar.spriteName = config.icon;
            lblnum.text = string.Format("X{0}", num);
        }
        

    }
}
