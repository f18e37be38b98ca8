/*
 * Gives the TableManager base the table name "question_box" for TreasureBoxConfigData rows.
 */
using UnityEngine;

public class TreasureBoxConfigManager : TableManager<TreasureBoxConfigData,TreasureBoxConfigManager>
{
		
		#region implemented abstract members of TableManager
		
		public override string TableName ()
		{
				return "question_box";
		}
		#endregion
}
