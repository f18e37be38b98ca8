/*
 * Gives the TableManager base the table name "task" for TaskData rows.
 */
using UnityEngine;

public class TaskDataManager : TableManager<TaskData,TaskDataManager>
{
		#region implemented abstract members of TableManager
		public override string TableName ()
		{
				return "task";
		}
		#endregion
}
