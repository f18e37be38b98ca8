/*
 * Table row keyed by ID, holding a Fraction number, a position string, three resource names, a
 * gold reward string and two AI level integers.
 */
using UnityEngine;

//家园据点
public class Fractionposition : ITableItem
{
		public int ID;
		public int Fraction;
		public string position;
		public string resname;
		public string resname2;
		public string resnameda;
		public string rewardGold;
		public int AICarLevel;
		public int AISkillLevel;
		#region ITableItem implementation
		
		public int Key ()
		{
				return ID;
		}
		#endregion
}
