/*
 * Gives the TableManager base the table name "map_incident" for LevelincidentData rows.
 */
using UnityEngine;

public class LevelincidentDataManager : TableManager<LevelincidentData, LevelincidentDataManager> {
	#region implemented abstract members of TableManager

	public override string TableName ()
	{
		return "map_incident";
	}
	#endregion
}
