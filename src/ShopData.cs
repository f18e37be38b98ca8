/*
 * Table row keyed by id, with a name, a resource name, buy type, price, day, icon id and car id.
 */
using UnityEngine;
using System.Collections;//价格表


public class ShopData : ITableItem {
    public int id;
    public string name;
	public string ResName;
    public int buytype;
    public int price;
    public int day;
	public int iconID;
	public int carID;
	#region ITableItem implementation
	public int Key ()
	{
		return id;
	}
	#endregion
}
