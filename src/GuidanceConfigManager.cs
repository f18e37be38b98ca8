/*
 * Gives the TableManager base the table name "GuidanceConfig" for GuidanceConfig rows.
 */
using UnityEngine;

public class GuidanceConfigManager : TableManager<GuidanceConfig, GuidanceConfigManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "GuidanceConfig";
		}
		#endregion
}
