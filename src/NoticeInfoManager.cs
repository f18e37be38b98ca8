/*
 * Gives the TableManager base the table name "notice" for NoticeInfo rows.
 */
using UnityEngine;

public class NoticeInfoManager : TableManager<NoticeInfo, NoticeInfoManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "notice";
		}
		#endregion
}
