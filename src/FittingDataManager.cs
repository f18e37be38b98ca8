/*
 * Gives the TableManager base the table name "fitting" for FittingData rows.
 */
using UnityEngine;

public class FittingDataManager : TableManager<FittingData, FittingDataManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "fitting";
		}
		#endregion
}
