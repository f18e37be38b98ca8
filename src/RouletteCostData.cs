/*
 * Table row keyed by count alone, with a type and a cost; type is not part of the key.
 */
using UnityEngine;

public class RouletteCostData : ITableItem{
    public int count;
    public int type;
    public int cost;
    #region ITableItem implementation
    public int Key()
    {
        return count;
    }
    #endregion
}
