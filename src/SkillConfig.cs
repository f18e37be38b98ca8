/*
 * Table row keyed by ID for one skill level, with upgrade materials and gold, a next level,
 * targeting and range settings, mp cost, cooldown, damage, buff, icons, three effect ids and a
 * sound.
 */
using UnityEngine;

public class SkillConfig : ITableItem
{
		public int ID;
		public string name;
		public string dscr;
		public int level;
	public int nextlevel;
		public string materialA;
		public string materialB;
		public string materialC;
		public int gold;
		public int type;
	public int targettype;
	public int attackcount;
	public int attackrangetype;
		public int costmp;
	public int cdtime;
	public int distance;
	public int damagerange;
	public float damage;
	public int buff;
	public string icon;
	public int effect1;
	public int effect2;
	public int effect3;
	public int sound;

	public int effecttype;
	public string iconxiao;
		#region ITableItem implementation
		
		/// <summary>
		/// Key is ID alone; SkillConfigManager.GetItemByLevel matches ID and level together when it
		/// needs one particular level.
		/// </summary>
		public int Key ()
		{
				return ID;
		}
		#endregion
}
