/*
 * Table row keyed by id, with reward, name and icon strings.
 */
using UnityEngine;
//七日登陆
public class SignData : ITableItem
{
		public int id;
		public string reward;
		public string	name;
		public string	icon;
		#region ITableItem implementation
		
		public int Key ()
		{
				return id;
		}
		#endregion
}
