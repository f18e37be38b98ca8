/*
 * Table row keyed by ID for one map, with name, resource, roadSize and start position strings,
 * IncidentID and gemstones strings, cycle and Gametime, a float Refresh, destruction tags, a sound
 * id and a day.
 */
using UnityEngine;

public class LeveldistrictinfoData : ITableItem
{
	public  int ID;
	public  string Name;
	public  string ResourceName;
	public  string roadSize;
	public  string playerInitialPosition;
	public  string IncidentID ;
	public  int cycle ;
	public int Gametime ;
	public  string gemstones;
	public  float Refresh;
	public  string DestructionTags;
	public int soundid;
	public int day;

	#region ITableItem implementation
	
	public int Key ()
	{
		return ID;
	}
	#endregion
}
