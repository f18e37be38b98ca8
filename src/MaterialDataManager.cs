/*
 * Gives the TableManager base the table name "material" for MaterialData rows.
 */
using UnityEngine;

public class MaterialDataManager : TableManager<MaterialData, MaterialDataManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "material";
		}
		#endregion
}
