/*
 * Table row keyed by ID, with dialog text, a UISystem number, a button name, an explanation image
 * and a guidance type.
 */
using UnityEngine;

public class GuidanceConfig : ITableItem
{
		public int ID;
		public string Dialog;
		public int UISystem;
		public string UIButton;
		public string ExplainImg;
		public int GuidanceType;
		#region ITableItem implementation
		public int Key ()
		{
				return ID;
		}
		#endregion
}
