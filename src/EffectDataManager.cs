/*
 * Gives the TableManager base the table name "Effect", and counts the rows that name a resource.
 */
using UnityEngine;

public class EffectDataManager : TableManager<EffectData, EffectDataManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "Effect";
		}
		#endregion

		/// <summary>
		/// Skips rows whose ResourceName is null or empty, the same test as string.IsNullOrEmpty,
		/// so a whitespace-only name is still counted.
		/// </summary>
		public int GetItemCount ()
		{
				EffectData[] datas = GetAllItem ();
				int count = 0;
				for (int i = 0; i < datas.Length; i++) {
						if (datas [i].ResourceName == null || datas [i].ResourceName == string.Empty) {
								continue;
						}
						count++;
				}
				return count;
		}
}
