/*
 * Friends window. The buttons for the friend list, the audit list, the add-friend tab and search
 * are turned into UI events, and the controller decides what to show through the public setters.
 * SetBtnClickState switches between the friend/audit panel and the add-friend panel. Every 15
 * seconds of frame time the window asks the FriendsCtrl singleton to refresh its items, and
 * ShowReddot toggles a red dot on the audit button from a bit flag.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;
using ZalviTix;

public class UIFriendsView : UIWindowViewBase
{
    #region Serializable Fields

    [SerializeField]
    private GameObject friendbtn;

    [SerializeField]
    private GameObject auditbtn;

    [SerializeField]
    private GameObject addFriendbtn;

    [SerializeField]
    private GameObject FriendAndAudit;

    [SerializeField]
    private GameObject addFriend;

    [SerializeField]
    private GameObject searchbtn;

    [SerializeField]
    private UILabel meidLabel; //我的meid

    [SerializeField]
    private UIInput inputLabel;// 输入框

    public UIRankPlayerInfoFrame UIRankPlayerInfoFrame;

    [SerializeField]
    private UILabel friendsnullLb;

    public UIWrapContent FriendAndAuditUIWrapContent;
    public UIWrapContent addFriendUIWrapContent;

    public UIScrollView FriendAndAuditscrollView;
    public UIScrollView addFriendscrollView;

    public List<FriendItem> FriendAndAudits;
    public List<FriendItem> addFriends;

    #endregion Serializable Fields

    #region Private/Protected Methods

    /// <summary>
    /// Holds, as an int, the last FriendType passed to SetBtnClickState.
    /// </summary>
    private int lastIndex = 2;

    /// <summary>
    /// Countdown in seconds until the next RefreshItem call; OnUpdate resets it to 15.
    /// </summary>
    private float intervalTime = 15f;

    #endregion Private/Protected Methods

    #region Public Methods

    protected override void OnStart()
	{
        base.OnStart();
    }
    protected override void OnGetBtnClick(GameObject go)
	{
        base.OnGetBtnClick(go);

        // Buttons are matched by name, ignoring case, and each match returns, so only one event is
        // sent per click.
        if (friendbtn != null && go.name.Equals(friendbtn.name, System.StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIFriendsView_Btn_friendbtn);
			return;
		}

		if (auditbtn != null && go.name.Equals(auditbtn.name, System.StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIFriendsView_Btn_auditbtn);
			return;
		}

		if (addFriendbtn != null && go.name.Equals(addFriendbtn.name, System.StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIFriendsView_Btn_addFriendbtn);
			return;
		}
		if (searchbtn != null && go.name.Equals(searchbtn.name, System.StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIFriendsView_Btn_searchbtn);
			return;
		}
    }


    public void SetfriendsnullLb(bool b, string s = "")
    {
        // Shows or hides the empty-list label and always sets its text; the default argument
        // clears it.
        friendsnullLb.gameObject.SetActive(b);

        friendsnullLb.text = s;
     
    }

    public string GetinputLabel()
    {
        // Returns the input text as typed; no trimming or checking is done here.
        return inputLabel.value;
    }

    public void SetmeidLabel(string str)
    {
        meidLabel.text = str;
    }


    #region Add methods hereafter.
    /// <summary>
    /// 按钮样式切换
    /// </summary>
    /// <param name="indexp"></param>
    public void SetBtnClickState(FriendType indexp)
    {
        lastIndex = (int)indexp;
      
        // Only FriendType.addFriend shows the add-friend panel; every other type shows the shared
        // friend/audit panel.
        if (indexp == FriendType.addFriend)
        {
            FriendAndAudit.SetActive(false);
            addFriend.SetActive(true);
        }
        else
        {
            FriendAndAudit.SetActive(true);
            addFriend.SetActive(false);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // The timer is reset to a flat 15 seconds, so any overshoot from the last frame is dropped
        // and each interval runs slightly over 15 seconds.
        intervalTime -= Time.deltaTime;
        if (intervalTime <= 0f)
        {
            intervalTime = 15f;
            UISingleton<FriendsCtrl>.Instance.RefreshItem();
        }
    }

    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
    }

    public void ShowReddot(int reddotcount)
    {
        // Only the bit with value 8 is tested; for example, 12 adds the dot and 4 removes it.
        if ((reddotcount & 8) != 0)
        {
            UIRedDotPromptMgr.AddRedDot(auditbtn);
        }
        else
        {
            UIRedDotPromptMgr.RemoveRedDot(auditbtn);
        }
    }

    #endregion Add methods hereafter.

    protected override void OnOpen()
    {
    }

    #endregion Public Methods

}
