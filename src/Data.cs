/*
 * Minimal table row that holds only Id and returns it as its key.
 */
using UnityEngine;

//家园数据
public class Data : ITableItem
{
		public int Id;
		#region ITableItem implementation
		
		public int Key ()
		{
				return Id;
		}
		#endregion
}
