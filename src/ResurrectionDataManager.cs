/*
 * Gives the TableManager base the table name "resurrection" for ResurrectionData rows.
 */
using UnityEngine;

public class ResurrectionDataManager : TableManager<ResurrectionData, ResurrectionDataManager>
{
	#region implemented abstract members of TableManager

	public override string TableName ()
	{
		return "resurrection";
	}
	#endregion
	
	
}
