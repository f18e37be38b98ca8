/*
 * Gives the TableManager base the table name "car_shop", and finds a row by its carID.
 */
using UnityEngine;

public class ShopDataManager : TableManager<ShopData, ShopDataManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "car_shop";
		}
		#endregion

		/// <summary>
		/// Linear scan that returns the first row whose carID matches, or null; a later row with
		/// the same carID is never returned.
		/// </summary>
		public ShopData GetItemByCarID (int carId)
		{
				ShopData[] arr = GetAllItem ();
				ShopData retData = null;
				for (int index=0; index < arr.Length; ++index) {
						if (carId == arr[index].carID) {
								retData = arr [index];
								break;
						}
				}
				return retData;
		}
}
