using UnityEngine;

public class StarRewardData : ITableItem
{
		public int id;
	public string star12;
	public string star18;
	public string star24;

		#region ITableItem implementation
		
		/// <summary>
		/// Keyed by id; the three star columns are kept as raw text.
		/// </summary>
		public int Key ()
		{
				return id;
		}
		#endregion
}
