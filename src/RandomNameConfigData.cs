/*
 * Table row keyed by id holding three name strings, name1 to name3.
 */
using UnityEngine;

public class RandomNameConfigData : ITableItem
{	
	public int id;
	public string name1;
	public string name2;
	public string name3;
	#region ITableItem implementation
	
	public int Key ()
	{
		return id;
	}
	#endregion
}
