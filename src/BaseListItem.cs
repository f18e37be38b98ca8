using UnityEngine;

/// <summary>
/// One row of an AdvenceListContent list.
/// </summary>
public abstract class BaseListItem : MonoBehaviour
{
    [HideInInspector]
    public int itemIndex;

    /// <summary>
    /// Fills the row from the list's data at index.
    /// </summary>
    public virtual void OnSetItemData(int index, object obj)
    {
        itemIndex = index;
    }
}
