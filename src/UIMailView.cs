/*
 * Mail list window that forwards quick-collect and delete clicks as UIDispatcher events. It lets
 * outside code toggle the empty-list label and the quick-collect button state. MailList, the
 * scroll view and the wrap content are public for outside code, and nothing here reads or fills
 * them.
 */
using System;
using System.Collections.Generic;
using GameData;
using LinkGame.Common;
using UnityEngine;

public class UIMailView : UIWindowViewBase
{
	public List<mailItem> MailList;

	public UIScrollView MailscrollView;

	public UIWrapContent MailUIWrapContent;

	[SerializeField]
	private GameObject Btn_Quickcollection;

	[SerializeField]
	private GameObject Btn_noQuickcollection;

	[SerializeField]
	private GameObject Btn_delete;

	[SerializeField]
	private UILabel nomailLb;

    protected override void OnGetBtnClick(GameObject go)
	{
		base.OnGetBtnClick(go);
		// Btn_noQuickcollection has no branch of its own, so a click on it reaches only the base
		// handler.
		if (this.Btn_Quickcollection != null && go.name.Equals(this.Btn_Quickcollection.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIMailView_Btn_Quickcollection", new object[0]);
		}
		else if (this.Btn_delete != null && go.name.Equals(this.Btn_delete.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIMailView_Btn_delete", new object[0]);
		}
	}

	public void SetnomailLb(bool b)
	{
		// Passing true shows the empty-mailbox label.
		this.nomailLb.gameObject.SetActive(b);
	}

	public void SetQuickcollectionType(bool isboo)
	{
		// Exactly one of the two buttons is visible at a time: true shows Btn_Quickcollection, and
		// false shows Btn_noQuickcollection.
		if (isboo)
		{
			this.Btn_Quickcollection.SetActive(true);
			this.Btn_noQuickcollection.SetActive(false);
		}
		else
		{
			this.Btn_Quickcollection.SetActive(false);
			this.Btn_noQuickcollection.SetActive(true);
		}
	}

	protected override void OnOpen()
	{
	}
}
