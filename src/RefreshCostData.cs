/*
 * Table row keyed by count instead of an id, with a cost for that count.
 */
using UnityEngine;

public class RefreshCostData : ITableItem{
    public int count;
    public int cost;
    #region ITableItem implementation
    public int Key()
    {
        return count;
    }
    #endregion
}
