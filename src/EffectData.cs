/*
 * Table row keyed by effectID, with a resource name and a position kept as a string.
 */
using UnityEngine;

public class EffectData : ITableItem {
		public int effectID;
		public string ResourceName;
		public string pos;


		#region ITableItem implementation
		public int Key ()
		{
				return effectID;
		}
		#endregion



}
