/*
 * Table row keyed by ID, holding a type and a number.
 */
using UnityEngine;

public class ResurrectionData : ITableItem
{
		public int ID;
		public int type;
		public int number;

		#region ITableItem implementation
		public int Key ()
		{
				return ID;
		}
		#endregion
}
