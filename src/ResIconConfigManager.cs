/*
 * Gives the TableManager base the table name "ResIconConfig" for ResIconConfig rows.
 */
using UnityEngine;

public class ResIconConfigManager : TableManager<ResIconConfig, ResIconConfigManager>
{
		
		#region implemented abstract members of TableManager
		
		public override string TableName ()
		{
				return "ResIconConfig";
		}
		#endregion
}
