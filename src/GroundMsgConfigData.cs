/*
 * Table row keyed by id, with type, priority, condition and paramcount integers plus an info
 * string.
 */
using UnityEngine;

public class GroundMsgConfigData : ITableItem
{
		public int id;
		public int type;
		public int priority;
		public int condition;
		public string info;
		public int paramcount;//参数个数
		#region ITableItem implementation
		
		public int Key ()
		{
				return id;
		}
		#endregion
}
