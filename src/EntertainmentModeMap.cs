/*
 * Table row keyed by Id that pairs a MapId with a ModelType.
 */
using UnityEngine;

public class EntertainmentModeMap : ITableItem
{
		public int Id;
		public int MapId;
		public int ModelType;
		#region ITableItem implementation
		
		public int Key ()
		{
				return Id;
		}
		#endregion
}
