/*
 * Table row keyed by id, with a levels string, an icon name, a chapter name and an integer level
 * limit.
 */
using UnityEngine;
public class ChapterInfo : ITableItem{	
	public  int id;
	public  string levels;
	public  string iconname;
	public  string chaptername;
	public  int levellimit;

	#region ITableItem implementation
	public int Key ()
	{
		return id;
	}
	#endregion
}
