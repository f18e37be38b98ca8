/*
 * Gives the TableManager base the table name "role" for RoleConfigData rows.
 */
using UnityEngine;

public class RoleConfigDataManager : TableManager<RoleConfigData,RoleConfigDataManager>
{
		
		#region implemented abstract members of TableManager
		
		public override string TableName ()
		{
				return "role";
		}
		#endregion
}
