/*
 * Gives the TableManager base the table name "chapter" for ChapterInfo rows.
 */
using UnityEngine;

public class ChapterInfoManager : TableManager<ChapterInfo, ChapterInfoManager> {
	public override string TableName ()
	{
		return "chapter";
	}
}
