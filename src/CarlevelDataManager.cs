/*
 * Gives the TableManager base the table name "carlevel" for its CarlevelConfig rows.
 */
using UnityEngine;

public class CarlevelDataManager : TableManager<CarlevelConfig, CarlevelDataManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "carlevel";
		}
		#endregion
}
