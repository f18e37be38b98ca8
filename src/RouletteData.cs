/*
 * Table row keyed by id that names an item and its count, with separate gold and diamond weights
 * and a lucky value.
 */
using UnityEngine;

public class RouletteData : ITableItem{
    public int id;
    public int type;
    public int itemid;
    public string name;
    public int itemcount;
    public int goldweight;
    public int diamondweight;
     public int lucky;

	#region ITableItem implementation
	public int Key ()
	{
		return id;
	}
	#endregion
}
