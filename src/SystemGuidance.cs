/*
 * Table row keyed by ID for one guidance step, located by step and childstep and linked to the
 * next pair, with a level, target system and button, a delay, dialog text and position, and save
 * and constraint settings.
 */
using UnityEngine;

public class SystemGuidance : ITableItem
{
		public int ID;
		public int level;
		public int step;
	    public int childstep;
		public int nextstep;
	    public int nextchildstep;
		public int systemId;
		public string btnname;
	    public int childIndex;
        public float delayTime;
		public int type;
		public string dialog;
		public int constraint;
		public int savestep;
		public float dialog_x;
		public float dialog_y;
		public int allregion;
		#region ITableItem implementation
		
		public int Key ()
		{
				return ID;
		}
		#endregion
}
