using UnityEngine;

public class SoundDataManager : TableManager<SoundConfigData, SoundDataManager>
{
		
		#region implemented abstract members of TableManager
		
		/// <summary>
		/// Selects the "sound" table, whose name differs from the class name.
		/// </summary>
		public override string TableName ()
		{
				return "sound";
		}
		#endregion
}
