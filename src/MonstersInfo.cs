//怪物表
public class MonstersInfo : ITableItem{	 
	/// <summary>
	/// Row key returned by Key; the fields after it hold a car id, skill settings and base combat
	/// values.
	/// </summary>
	public  int id;	
	public  string name;
	public  int type;
	public  int carid;
	public  string skills;
	public  int skilllevel;
	public  int baseHP;
	public  int baseHurt;
	public  int baseMP;
	public  int baseVel;
	public int crit;
		#region ITableItem implementation
	public int Key ()
	{
			return id;
	}
		#endregion
}
