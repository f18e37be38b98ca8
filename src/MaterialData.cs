/*
 * Table row keyed by id, with type, name, description, icon, token, price and weight fields.
 */
using UnityEngine;

public class MaterialData : ITableItem
{
		public int id;
		public int type;
		public string name;
		public string dscr;
		public string icon;
		public int token;
		public int price;
		public int weight ;
		#region ITableItem implementation
		
		public int Key ()
		{
				return id;
		}
		#endregion
}
