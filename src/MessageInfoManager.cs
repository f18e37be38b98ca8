/*
 * Gives the TableManager base the table name "MessageInfo" for MessageInfo rows.
 */
using UnityEngine;

public class MessageInfoManager : TableManager<MessageInfo, MessageInfoManager>  {
 
		#region implemented abstract members of TableManager
	public override string TableName ()
	{
			return  "MessageInfo";
	}
		#endregion
	
}
