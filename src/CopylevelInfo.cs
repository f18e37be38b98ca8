/*
 * Table row keyed by id that places an entry in a chapter with prev and next fields, holds three
 * star and description string pairs, once-only and repeat rewards, enemy and wave settings, boss
 * values and an icon name.
 */
using UnityEngine;
public class CopylevelInfo : ITableItem{
	public int id;
	public string name;
	public int chapter;
	public string chaptername;
	public int levelindex;
	public int mapinfo;
	public int level;
	public int prev;
	public int next;
	public int carnum;
	public string star1;
	public string dscr1;
	public string star2;
	public string dscr2;
	public string star3;
	public string dscr3;
	public string onceReward;
	public string	reward;
	public string enemyinfo;
	public int wave;
	public string enemys;
	public int boss;
	public int bosstime;
	public string iconname;
	#region ITableItem implementation
	public int Key ()
	{
		return id;
	}
	#endregion
}
