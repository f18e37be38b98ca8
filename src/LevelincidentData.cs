/*
 * Table row keyed by id, with a time, a position string, a buff id, a radius, a continuedtime and
 * an effect id.
 */
using UnityEngine;

public class LevelincidentData : ITableItem
{
	public int id;
	public float time;
	public string pos;
	public int buffid;
	public float radius;
	public float continuedtime;
	public int effect_id;
	#region ITableItem implementation

	public int Key ()
	{
		return id;
	}
	#endregion
}
