/*
 * Gives the TableManager base the table name "level" for LevelData rows.
 */
using UnityEngine;

public class LevelDataManager : TableManager<LevelData, LevelDataManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "level";
		}
		#endregion
}
