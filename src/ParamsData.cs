/*
 * Table row keyed by id that pairs an integer value with a name.
 */
using UnityEngine;

public class ParamsData : ITableItem
{
		public int id;
		public int value;
		public string name;
		#region ITableItem implementation
		
		public int Key ()
		{
				return id;
		}
		#endregion
}
