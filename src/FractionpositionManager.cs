/*
 * Gives the TableManager base the table name "Fractionposition" for Fractionposition rows.
 */
using UnityEngine;

public class FractionpositionManager : TableManager<Fractionposition, FractionpositionManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "Fractionposition";
		}
		#endregion
}
