/*
 * Gives the TableManager base the table name "refresh_cost" for RefreshCostData rows.
 */
using UnityEngine;

public class RefreshCostDataManager : TableManager<RefreshCostData, RefreshCostDataManager> {
	#region implemented abstract members of TableManager
	public override string TableName ()
	{
		return "refresh_cost";
	}
	#endregion
}
