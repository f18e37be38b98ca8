/*
 * Gives the TableManager base the table name "monsters" for MonstersInfo rows.
 */
using UnityEngine;

public class MonstersInfoManager : TableManager<MonstersInfo, MonstersInfoManager>
{
		
		#region implemented abstract members of TableManager
		
		public override string TableName ()
		{
				return "monsters";
		}
		#endregion
}
