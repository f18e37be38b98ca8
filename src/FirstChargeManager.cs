/*
 * Gives the TableManager base the table name "First_recharge" for FirstCharge rows.
 */
using UnityEngine;

public class FirstChargeManager : TableManager<FirstCharge, FirstChargeManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "First_recharge";
		}
		#endregion
		
		
}
