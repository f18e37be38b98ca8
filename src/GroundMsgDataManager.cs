/*
 * Gives the TableManager base the table name "announce" for GroundMsgConfigData rows.
 */
using UnityEngine;

public class GroundMsgDataManager : TableManager<GroundMsgConfigData, GroundMsgDataManager> {
	public override string TableName ()
	{
		return "announce";
	}
}
