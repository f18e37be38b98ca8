/*
 * Gives the TableManager base the table name "params" for ParamsData rows.
 */
using UnityEngine;

public class ParamsDataManager : TableManager<ParamsData, ParamsDataManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "params";
		}
		#endregion
}
