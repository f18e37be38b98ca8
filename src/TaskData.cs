/*
 * Table row keyed by id, with a name, a finish string, and gold, diamond, car and exp integers.
 */
using UnityEngine;

public class TaskData : ITableItem
{
		public int id;
		public string name;
		public string finish;
		public int gold;
		public int diamond;
		public int car;
		public int exp;
		#region ITableItem implementation
		
		public int Key ()
		{
				return id;
		}
		#endregion
}
