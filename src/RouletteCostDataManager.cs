/*
 * Gives the TableManager base the table name "roulette_cost" for RouletteCostData rows.
 */
using UnityEngine;

public class RouletteCostDataManager : TableManager<RouletteCostData,RouletteCostDataManager>{
	#region implemented abstract members of TableManager

	public override string TableName ()
	{
		return "roulette_cost";
	}
	#endregion
}
