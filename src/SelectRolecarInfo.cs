/*
 * Table row keyed by ID that pairs a CarID with a PersonID, with a CarType string and four maximum
 * stat values.
 */
using UnityEngine;

public class SelectRolecarInfo : ITableItem{	 
	 public int   ID ;
	 public int   CarID ; 
	 public int   PersonID ;
	 public string CarType;
	 public int   MaxBlood;
	 public int   MaxAttack;
	 public int   MaxEnergy;
	 public int   MaxSpeed;
	#region ITableItem implementation
	public int Key ()
	{
			return ID;
	}
	#endregion
}
