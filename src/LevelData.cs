/*
 * Table row keyed by id, with an exp amount and a skills string.
 */
using UnityEngine;

public class LevelData : ITableItem
{
		public int id;
		public int exp;
		public string skills;
		#region ITableItem implementation
		
		public int Key ()
		{
				return id;
		}
		#endregion
}
