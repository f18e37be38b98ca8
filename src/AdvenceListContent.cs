using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out one row per data entry under this object, made from itemPrefab (which carries a
/// BaseListItem) and stacked downwards cellHeight apart from the top. Rows are reused across
/// setData calls, and rows beyond the data are hidden.
/// </summary>
public class AdvenceListContent : MonoBehaviour
{
    [SerializeField]
    private GameObject itemPrefab;
    [SerializeField]
    private float cellHeight = 100f;

    private List<BaseListItem> m_Items = new List<BaseListItem>();

    public void setData(List<object> datas)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            if (i == m_Items.Count)
            {
                GameObject obj = (GameObject)Instantiate(itemPrefab);
                obj.transform.SetMountPoint(transform);
                m_Items.Add(obj.GetComponent<BaseListItem>());
            }
            m_Items[i].gameObject.SetActive(true);
            m_Items[i].transform.localPosition = new Vector3(0, -cellHeight * i, 0);
            m_Items[i].OnSetItemData(i, datas[i]);
        }
        for (int i = datas.Count; i < m_Items.Count; i++)
            m_Items[i].gameObject.SetActive(false);
    }
}
