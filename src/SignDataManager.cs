/*
 * Gives the TableManager base the table name "7day" for SignData rows.
 */
using UnityEngine;

public class SignDataManager : TableManager<SignData, SignDataManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "7day";
		}
		#endregion
}
