/*
 * Gives the TableManager base the table name "Data" for Data rows.
 */
using UnityEngine;

public class DataManager : TableManager<Data,DataManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "Data";
		}
		#endregion
}
