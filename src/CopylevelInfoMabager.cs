/*
 * Gives the TableManager base the table name "copylevel" for CopylevelInfo rows.
 */
using UnityEngine;

public class CopylevelInfoMabager : TableManager<CopylevelInfo, CopylevelInfoMabager> {
	public override string TableName ()
	{
		return "copylevel";
	}
}
