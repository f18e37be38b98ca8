/*
 * Gives the TableManager base the table name "name" for RandomNameConfigData rows.
 */
using UnityEngine;

public class RandomNameConfigManager : TableManager<RandomNameConfigData,RandomNameConfigManager>
{
	#region implemented abstract members of TableManager
	public override string TableName ()
	{
		return "name";
	}
	#endregion
}
