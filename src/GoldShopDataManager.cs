/*
 * Gives the TableManager base the table name "shop_convert", and filters its rows by ItemType.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldShopDataManager : TableManager<GoldShopData, GoldShopDataManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "shop_convert";
		}
		#endregion
		
		/// <summary>
		/// Builds a new list on every call, holding each row whose ItemType equals _Type in table
		/// order; no match yields an empty list, not null.
		/// </summary>
		public List<GoldShopData> GetTypeData (int _Type)
		{
				List<GoldShopData> _list = new List<GoldShopData> ();
				GoldShopData[] arr = GetAllItem ();
				for (int index = 0; index < arr.Length; ++index) {
						if (arr [index].ItemType == _Type) {
								_list.Add (arr [index]);
						}
				}
				return _list;
		}
		
}
