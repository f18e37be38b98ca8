/*
 * Table row keyed by id, with an ItemType for grouping, a name, an icon and three count fields.
 */
using UnityEngine;

public class GoldShopData : ITableItem
{
		#region ITableItem implementation
		public int id;
		public int ItemType;
		public string name;
		public int convertNum;
		public int needNum;
		public int giveNum;
		public string icon;
		public int Key ()
		{
				return id;
		}
		#endregion
		
}
