using UnityEngine;

public class StarRewardDataManager : TableManager<StarRewardData, StarRewardDataManager>
{
		#region implemented abstract members of TableManager
		/// <summary>
		/// Selects the "star_reward" table; match the table name exactly.
		/// </summary>
		public override string TableName ()
		{
				return "star_reward";
		}
		#endregion
}
