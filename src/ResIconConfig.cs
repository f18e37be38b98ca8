/*
 * Table row keyed by ID that pairs an icon name with an icon type.
 */
using UnityEngine;

public class ResIconConfig : ITableItem
{
		public int ID;
		public string IconName;
		public int IconType;

		#region ITableItem implementation
		public int Key ()
		{
				return ID;
		}
		#endregion
}
