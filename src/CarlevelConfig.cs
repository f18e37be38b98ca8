/*
 * Holds one table row keyed by its level number, with three material strings and a gold amount.
 */
using UnityEngine;

public class CarlevelConfig : ITableItem
{
		public int level;
		public string materialA;
		public string materialB;
		public string materialC;
		public int gold;
		#region ITableItem implementation
		
		public int Key ()
		{
				return level;
		}
		#endregion
}
