/*
 * Login screen that turns clicks on its two login buttons into UIDispatcher events and gives the
 * typed account and password to whoever handles those events. Buttons are matched by GameObject
 * name, ignoring case, so renaming a button stops its event. On start it shows either the account
 * panel or the no-account panel, depending on the channel type.
 */
using System;
using UnityEngine;

public class UILogOnView : UIWindowViewBase
{
	[SerializeField]
	private GameObject LoginBtn;

	[SerializeField]
	private GameObject Btn_Loginnoacc;

	[SerializeField]
	private UIInput Accountnumber;

	[SerializeField]
	private UIInput Password;

	[SerializeField]
	private GameObject Acc;

	[SerializeField]
	private GameObject noacc;

	protected override void OnGetBtnClick(GameObject go)
	{
		// LoginBtn is tested first, so if both buttons share a name only the log-on event fires.
		if (this.LoginBtn != null && go.name.Equals(this.LoginBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UILogOnView_btnLogOn", new object[0]);
		}
		else if (this.Btn_Loginnoacc != null && go.name.Equals(this.Btn_Loginnoacc.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UILogOnView_Btn_Loginnoacc", new object[0]);
		}
	}

	protected override void OnStart()
	{
		base.OnStart();
		// With no channel (None) the no-account panel shows; any other channel shows the account
		// panel.
		if (CommonDefines._EchannelType == CommonDefines.EchannelType.None)
		{
			this.Acc.SetActive(false);
			this.noacc.SetActive(true);
		}
		else
		{
			this.Acc.SetActive(true);
			this.noacc.SetActive(false);
		}
	}

	protected override void OnOpen()
	{
	}

	public string GetAccountnumber()
	{
		return this.Accountnumber.value;
	}

	public string GetPassword()
	{
		// With no password input assigned, the caller gets an empty string rather than an error.
		if (this.Password == null)
		{
			return string.Empty;
		}
		return this.Password.value;
	}
}
