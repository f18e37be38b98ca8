/*
 * Gives the TableManager base the table name "roulette" for RouletteData rows.
 */
using UnityEngine;

public class RouletteDataManager : TableManager<RouletteData, RouletteDataManager> {

	#region implemented abstract members of TableManager

	public override string TableName ()
	{
		return "roulette";
	}
	#endregion
	
}
