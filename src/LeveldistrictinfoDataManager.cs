/*
 * Gives the TableManager base the table name "map_info" for LeveldistrictinfoData rows.
 */
using UnityEngine;
public class LeveldistrictinfoDataManager : TableManager<LeveldistrictinfoData, LeveldistrictinfoDataManager>{
	#region implemented abstract members of TableManager
	
	public override string TableName ()
	{
		return "map_info";
	}
	#endregion
}
