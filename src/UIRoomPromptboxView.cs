/*
 * Shows a prompt box with two mutually exclusive panels: one for a battle invitation from another
 * player, one for confirming a friend deletion. The setter for each panel hides the other. The
 * four buttons only dispatch named events, and RoomPromptboxCtrl is told when the view is being
 * destroyed.
 */
using System;
using UnityEngine;

public class UIRoomPromptboxView : UIWindowViewBase
{
	[SerializeField]
	private GameObject InvitationBattle;
	[SerializeField]
	private GameObject Deletefriends;
	[SerializeField]
	private GameObject Btn_refuse;
	[SerializeField]
	private GameObject Btn_accept;
	[SerializeField]
	private GameObject Btn_Delete;

	[SerializeField]
	private GameObject Btn_cancel;

	[SerializeField]
	private UISprite icondangrading;
	[SerializeField]
	private UISprite iconhead;
	[SerializeField]
	private UILabel lbldangradingText;

	[SerializeField]
	private UILabel lbmodel;

	[SerializeField]
	private UILabel lbback;

	[SerializeField]
	private UILabel lblplayername;


	[SerializeField]
	private UILabel lblDeleteplayername;
	protected override void OnGetBtnClick(GameObject go)
	{
		if (Btn_refuse != null && go.name.Equals(Btn_refuse.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIRoomPromptboxView_Btn_refuse");
		}
		else if (Btn_accept != null && go.name.Equals(Btn_accept.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIRoomPromptboxView_Btn_accept");
		}
		else if (Btn_Delete != null && go.name.Equals(Btn_Delete.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIRoomPromptboxView_Btn_Delete");
		}
		else if (Btn_cancel != null && go.name.Equals(Btn_cancel.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIRoomPromptboxView_Btn_cancel");
		}
	
	
	}

	public void SetDeletefriends(string name)
	{
		// Switching panels deactivates the invitation panel so that only the deletion prompt is
		// visible.
		InvitationBattle.SetActive(false);
		Deletefriends.SetActive(true);
		lblDeleteplayername.text = name;
	}
	public void SetInvitationBattleUI(ZalviTix.s2c_beinvited _s2c_beinvited)
	{
		// A null message leaves both panels exactly as they were.
		if (_s2c_beinvited == null)
		{
			return;
		}
		InvitationBattle.SetActive(true);
		Deletefriends.SetActive(false);

		HeadIconData headIconData = SingletonTable<HeadIconManager>.Instance.GetItem(_s2c_beinvited.info.headid);
		Fractionposition fractionposition;
		// A duan of 0 falls back to entry 101. Any other value is used directly as the table key.
		if (_s2c_beinvited.info.duan == 0)
		{
			fractionposition = SingletonTable<FractionpositionManager>.Instance.GetItem(101);
		}
		else
		{
			fractionposition = SingletonTable<FractionpositionManager>.Instance.GetItem(_s2c_beinvited.info.duan);
		}

		iconhead.spriteName = headIconData.resource_name_middle;
		icondangrading.spriteName = fractionposition.resname;
		lbldangradingText.text = fractionposition.position;
		lblplayername.text = _s2c_beinvited.info.name;

		// Mode 0 sets the 3对3 text with the first back label. Modes 1 to 3 produce N对N with the
		// other label. Any other non-zero mode updates only the back label and leaves lbmodel
		// unchanged.
		if (_s2c_beinvited.mode == 0)
		{
			lbmodel.text = "3对3";
			lbback.text = "分组模式";
		}
		else
		{
			lbback.text = "娱乐模式";
			if(_s2c_beinvited.mode == 1)
			{
				lbmodel.text = string.Format("{0}对{1}",1,1);	
			}
			else if(_s2c_beinvited.mode == 2)
			{
				lbmodel.text = string.Format("{0}对{1}",2,2);
			}
			else if(_s2c_beinvited.mode == 3)
			{
				lbmodel.text = string.Format("{0}对{1}",3,3);
			}
		}
		
	}
	protected override void OnOpen()
	{
		
	}
	//销毁前
	protected override void BeforeOnDestroy()
	{
		base.BeforeOnDestroy();
		// Lets RoomPromptboxCtrl react before this view goes away.
		UISingleton<RoomPromptboxCtrl>.Instance.BeforeOnDestroy();
	}
}
