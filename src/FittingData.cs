/*
 * Table row keyed by id, with type, display and icon strings, insale and isnew integers, token,
 * price, day, attribute text and a role number.
 */
using UnityEngine;

public class FittingData : ITableItem
{
		public int id;
		public int type;
		public string modename;
		public string effect_ui;
		public string icon;
		public int insale;
		public int isnew;
		public int token;
		public int price;
		public int day;
		public string name;
		public string dscr;
		public string attribute;
		public string attrdscr;
		public int role;
		
		#region ITableItem implementation
		
		public int Key ()
		{
				return id;
		}
		#endregion
}
