/*
 * Shows the room matching window with a friend list and an online counter. Every 15 seconds it
 * asks RoomMatchingCtrl to refresh the friends, and the controller's reply arrives through
 * UpdateFriends. The start and close buttons only dispatch named events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRoomMatchingView : UIWindowViewBase
{
	public GameObject guideDefaultObj;

	[SerializeField]
	public GameObject beganBtn;
	[SerializeField]
	private GameObject CloseBtn;
	[SerializeField]
	private UILabel lblOnlineNumber;
	private int Online;
	/// <summary>
	/// This is a countdown in seconds, so the first refresh happens 15 seconds after the view
	/// starts updating.
	/// </summary>
	private float intervalTime = 15;
	public List<HeadPortraitItem> HeadPortraitItemList;
	[SerializeField]
	private UIScrollView scrollView;
	[SerializeField]
	private AdvenceListContent AdvenceList;
	public GameObject RightBox;

	protected override void OnStart()
	{
		base.OnStart();
		
		UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UIRoomMatchingView, this);
	}
	
	protected override void OnGetBtnClick(GameObject go)
	{
		if (beganBtn != null && go.name.Equals(beganBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIRoomMatchingView_beganBtn");
		}	
		else if (CloseBtn != null && go.name.Equals(CloseBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIRoomMatchingView_CloseBtn");
		}	
	}
	public void UpdateFriends(ZalviTix.s2c_syn_friends msg)
	{
		List<object> _data = new List<object>();
		
		// With no entries, only the counter is reset to 0/0. The list and the scroll view keep
		// their previous contents.
		if(msg.infoss == null)
		{
			lblOnlineNumber.text = "0/0";
			return;
		}
		stFrindInfo[] _infoss = msg.infoss;

		Online = 0;
		for (int i = 0; i < _infoss.Length; i++)
		{
			_data.Add(_infoss[i]);
			// Any non-zero onlineState counts as online, so 5 friends with 2 non-zero entries
			// display 2/5.
			if (_infoss[i].onlineState != 0)
			{
				Online++;
			}
		}
		AdvenceList.setData(_data);
		lblOnlineNumber.text = string.Format("{0}/{1}", Online, _infoss.Length);
		// After the reset, the clip offset and the local position are forced to fixed values so
		// that the list always starts from the same spot.
		scrollView.ResetPosition();
		scrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0,-142);
		scrollView.transform.localPosition = new Vector3(59, 65.4f,0);
	}
	
	protected override void OnUpdate()
	{
		base.OnUpdate();
		intervalTime -= Time.deltaTime;
		if (intervalTime <= 0)
		{
			intervalTime = 15;
			UISingleton<RoomMatchingCtrl>.Instance.UpdateTypeFriends();
		}
	}
	
	protected override void OnOpen()
	{
		
	}
}
