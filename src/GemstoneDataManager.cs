/*
 * Gives the TableManager base the table name "map_stone" for GemstoneData rows.
 */
using UnityEngine;

public class GemstoneDataManager : TableManager<GemstoneData, GemstoneDataManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "map_stone";
		}
		#endregion
}
