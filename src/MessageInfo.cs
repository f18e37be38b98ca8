/*
 * Table row keyed by ID that carries a single Message string.
 */
using UnityEngine;

public class MessageInfo : ITableItem
{

	public int ID;
	public string Message;
		#region ITableItem implementation
	public int Key ()
	{
			return ID;
	}
		#endregion
}
