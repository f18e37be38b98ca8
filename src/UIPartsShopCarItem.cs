/*
 * Per-item helper for the PartsShopCar carousel. SetDepth shifts the depth of every widget under
 * the item and shows the effect only on the centred item. Init fills the car icon, in-use mark and
 * level from a stMyCar entry, or shows the empty placeholder for null. PartsShopCarModeInfo is a
 * plain data holder.
 */
using UnityEngine;


public class PartsShopCarItem : MonoBehaviour
{
    UIWidget[] m_widgetArray;

    int m_curDepthIncrement;

    [SerializeField]
    UISprite iconcar;
    [SerializeField]
    UISprite iconcarno;
    [SerializeField]
    GameObject zhan;
    [SerializeField]
    GameObject alreadypunching;
    [SerializeField]
    UILabel lblLevel;

    [SerializeField]
    public GameObject effect;
    void Awake()
    {
        // Includes inactive children, so widgets switched on later are shifted too.
        m_widgetArray = this.gameObject.GetComponentsInChildren<UIWidget>(true);
        m_curDepthIncrement = 0;
    }

    public void SetDepth(int depthIncrement, bool iseffect)
    {
        if (m_widgetArray == null)
            return;

        // Only the difference from the increment already applied is added, which keeps widget
        // order within the item: going from 20 to 40 adds 20 to every depth, and passing the same
        // value twice changes nothing.
        if (m_curDepthIncrement != depthIncrement)      //是否改变深度值
        {
            int delta = depthIncrement - m_curDepthIncrement;
            for (int i = 0; i < m_widgetArray.Length; i++)
            {
                m_widgetArray[i].depth += delta;
            }
            m_curDepthIncrement = depthIncrement;
        }
        if (effect != null)
        {
            if (iseffect == true)
            {
                effect.SetActive(true);
            }
            else
            {
                effect.SetActive(false);
            }
        }
    }

    public void Init(stMyCar _stMyCar, bool iswu = false)
    {
        // Null shows the placeholder icon and hides the car, owned and in-use marks; lblLevel
        // keeps its old text.
        if (_stMyCar == null)
        {
            iconcarno.gameObject.SetActive(true);
            alreadypunching.SetActive(false);
            zhan.SetActive(false);
            iconcar.gameObject.SetActive(false);
        }
        else
        {
            BumperCarAttribute _BumperCarAttribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(_stMyCar.carid);
            iconcar.spriteName = _BumperCarAttribute.UIItemIcon;
            iconcarno.gameObject.SetActive(false);
            iconcar.gameObject.SetActive(true);
            alreadypunching.SetActive(true);
            // zhan marks the car the player currently has selected.
            if (CoreGame.Instance.ClientPlayerInstance.carID == _stMyCar.carid)
            {
                zhan.SetActive(true);
            }
            else
            {
                zhan.SetActive(false);
            }

            lblLevel.text = string.Format("{0}", _stMyCar.level);
        }
    }
}

/// <summary>
/// Plain data holder with no behaviour of its own.
/// </summary>
public class PartsShopCarModeInfo
{
    public int CurResID;
    public GameObject CurGameObject;
    public GameObject ObjPoint;
}
