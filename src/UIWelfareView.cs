/*
 * Window view with no behavior beyond the base click handling and lifecycle.
 */
using UnityEngine;

public class UIWelfareView : UIWindowViewBase
{
	protected override void OnGetBtnClick(GameObject go)
	{
		base.OnGetBtnClick(go);
	}

	protected override void OnOpen()
	{
		
	}
}
