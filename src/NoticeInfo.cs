/*
 * Table row keyed by id, with a name, start and end times kept as strings, an icon name and
 * content text.
 */
using UnityEngine;

/// <summary>
/// 公告信息表
/// </summary>
public class NoticeInfo : ITableItem
{
		public 	int id;
		public string 	name;
		public string 	starttime;
		public string 	endtime;
		public string 	iconname;
		public string content;
		#region ITableItem implementation
		
		public int Key ()
		{
				return id;
		}
		#endregion
}
