/*
 * Table row keyed by id, with a resource name and four voice integers, voice_1 to voice_4.
 */
using UnityEngine;

public class RoleConfigData : ITableItem
{
		public int id;
		public string resource;
	public int voice_1;
	public int voice_2;
	public int voice_3; 
	public int voice_4;
	
		#region ITableItem implementation
		
		public int Key ()
		{
				return id;
		}
		#endregion
	
}
