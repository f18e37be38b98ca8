/*
 * Gives the TableManager base the table name "skill", and looks up a row by skill ID and level.
 */
using UnityEngine;

public class SkillConfigManager : TableManager<SkillConfig,SkillConfigManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "skill";
		}
		#endregion


	/// <summary>
	/// Returns the first row matching both skillId and level, or null when no row matches.
	/// </summary>
	public SkillConfig GetItemByLevel(int skillId,int level) {
		SkillConfig[] all = this.GetAllItem();
		for (int i = 0; i < all.Length; i++) {
						if (all [i].ID == skillId && all [i].level == level) {
								return all [i];
						}
		}
		return null;
	}
}
