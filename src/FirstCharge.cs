/*
 * Table row keyed by id, with reward, name and icon strings.
 */
using UnityEngine;

//首充
public class FirstCharge : ITableItem
{
		public int id;
		public string reward;
		public string name;
		public string icon;
		#region ITableItem implementation
		
		public int Key ()
		{
				return id;
		}
		#endregion
}
