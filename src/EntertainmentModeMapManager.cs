/*
 * Gives the TableManager base the table name "EntertainmentModeMap", and filters map ids by
 * ModelType.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntertainmentModeMapManager : TableManager<EntertainmentModeMap, EntertainmentModeMapManager>
{
		/// <summary>
		/// Filled from GetAllItem on the first GetMapIds call and reused after that.
		/// </summary>
		EntertainmentModeMap[] alls;
		/// <summary>
		/// Scratch list that is cleared on every call; callers receive a copy made by ToArray.
		/// </summary>
		List<int> mapIds;

		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "EntertainmentModeMap";
		}

		/// <summary>
		/// Returns the MapId of each row whose ModelType equals type, in table order; no match
		/// gives an empty array.
		/// </summary>
		public int[] GetMapIds (int type)
		{
				if (alls == null) {
						alls = GetAllItem ();
				}
				if (mapIds == null) {
						mapIds = new List<int> ();
				}
				mapIds.Clear ();
				for (int i = 0; i < alls.Length; i++) {
						if (type == alls [i].ModelType) {
								mapIds.Add (alls [i].MapId);
						}
				}
				return mapIds.ToArray ();
		}
		#endregion
}
