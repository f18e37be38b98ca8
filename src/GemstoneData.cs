/*
 * Table row keyed by ID, with a resource name, Blood and Mp amounts, and Fraction, Type and effect
 * integers.
 */
using UnityEngine;

public class GemstoneData : ITableItem
{
		public int ID;
		public string Res_name;
		public int Blood;
		public int Mp;
		public int Fraction;
		public int Type;
		public int effect;
		#region ITableItem implementation
		
		public int Key ()
		{
				return ID;
		}
		#endregion
}
