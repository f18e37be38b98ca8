/*
 * Table row keyed by ID, with a resource name, an integer weight and a buff id.
 */
using UnityEngine;

public class TreasureBoxConfigData : ITableItem
{
    public int ID;
    public string resname;
    public int weight;
	public int buffid;
    #region ITableItem implementation
    public int Key()
    {
        return ID;
    }
    #endregion
}
