/*
 * Popup for a single mail. Button clicks become named UIDispatcher events, and SetType fills the
 * popup from a maildata record. The type chooses between the mail detail panel and the
 * receive-success panel. The reward id decides whether the receive button and reward icons appear.
 * Both panels get the same title and count, so either one can be shown.
 */
using GameData;
using LinkGame.Common;
using System;
using UnityEngine;

public class UIMailPromptboxView : UIWindowViewBase
{
	[SerializeField]
	private GameObject Btn_Receive;

	[SerializeField]
	private GameObject Btn_confirm;

	[SerializeField]
	private GameObject Btn_Back;

	[SerializeField]
	private UISprite mailIcon;

	[SerializeField]
	private UISprite receiveIcon;

	[SerializeField]
	private UILabel maillb;

	[SerializeField]
	private UILabel ReceiveLb;

	[SerializeField]
	private UILabel titlelb;

	[SerializeField]
	private UILabel contentlb;

	[SerializeField]
	private UILabel receivelb;

	[SerializeField]
	private GameObject mail;

	[SerializeField]
	private GameObject ReceiveSuccess;

	protected override void OnGetBtnClick(GameObject go)
	{
		base.OnGetBtnClick(go);
		// Buttons are checked in the order Receive, confirm, Back, each matched by name ignoring
		// case, and only the first match dispatches.
		if (this.Btn_Receive != null && go.name.Equals(this.Btn_Receive.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIMailPromptboxView_Btn_Receive", new object[0]);
		}
		else if (this.Btn_confirm != null && go.name.Equals(this.Btn_confirm.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIMailPromptboxView_Btn_confirm", new object[0]);
		}
		else if (this.Btn_Back != null && go.name.Equals(this.Btn_Back.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIMailPromptboxView_Btn_Back", new object[0]);
		}
	}

	protected override void BeforeOnDestroy()
	{
		base.BeforeOnDestroy();
	}

	public void SetType(int type, maildata _maildata)
	{
		// A null record is logged and leaves every widget as it was.
		if (_maildata == null)
		{
            ClientLog.Instance.Log("_maildata is null.....................");
            return;
		}
		// Type 0 shows the receive-success panel, and any other value shows the mail panel.
		if (type == 0)
		{
			this.mail.SetActive(false);
			this.ReceiveSuccess.SetActive(true);
		}
		else
		{
			this.mail.SetActive(true);
			this.ReceiveSuccess.SetActive(false);
		}
		this.titlelb.text = _maildata.title;
		this.ReceiveLb.text = _maildata.title;
		this.contentlb.text = _maildata.content;
		// Reward ids 1 and 2 both show the receive button and write the count on both panels. They
		// differ only in sprite name: "5" for id 1 and "4" for id 2, so the atlas must hold
		// sprites with those names.
		if (_maildata.rewardid == 1)
		{
			this.Btn_Receive.SetActive(true);
			this.mailIcon.gameObject.SetActive(true);
			this.maillb.text = _maildata.count.ToString();
			this.mailIcon.spriteName = 5.ToString();
			this.receivelb.text = _maildata.count.ToString();
			this.receiveIcon.spriteName = 5.ToString();
		}
		else if (_maildata.rewardid == 2)
		{
			this.Btn_Receive.SetActive(true);
			this.mailIcon.gameObject.SetActive(true);
			this.maillb.text = _maildata.count.ToString();
			this.mailIcon.spriteName = 4.ToString();
			this.receivelb.text = _maildata.count.ToString();
			this.receiveIcon.spriteName = 4.ToString();
		}
		else
		{
			// For any other reward id the receive button and mail icon are hidden. maillb,
			// receivelb and receiveIcon keep whatever they held before.
			this.Btn_Receive.SetActive(false);
			this.mailIcon.gameObject.SetActive(false);
		}
	}

	protected override void OnOpen()
	{
	}
}
