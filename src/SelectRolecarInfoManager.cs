/*
 * Gives the TableManager base the table name "select_rolecar_info" for SelectRolecarInfo rows.
 */
using UnityEngine;

public class SelectRolecarInfoManager : TableManager<SelectRolecarInfo, SelectRolecarInfoManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "select_rolecar_info";
		}
		#endregion
}
