/*
 * Gives the TableManager base the table name "Headportrait" for HeadIconData rows.
 */
using UnityEngine;

public class HeadIconManager : TableManager<HeadIconData, HeadIconManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "Headportrait";
		}
		#endregion
}
