/*
 * Table row keyed by deadid that names one resource in max, middle and min variants.
 */
using UnityEngine;

public class HeadIconData : ITableItem
{
		public int deadid;
		public string resource_name_max;
		public string resource_name_middle;
		public string resource_name_min;
		#region ITableItem implementation
		
		public int Key ()
		{
				return deadid;
		}
		#endregion
}
