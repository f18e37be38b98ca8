/*
 * Queues messages from the message table and shows them one at a time in UIMessageView. Each Show
 * looks up the id, builds a MessageParam and adds it to dicparams with its id queued in
 * messageIds, unless that id is already pending. bFirsrParam is true while nothing is shown, and
 * only then does Show call OnDequeue, which pops the next id and opens or updates the view. When
 * OnDequeue finds nothing pending, it resets to the idle state.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Passed through to the view's SetUI together with the text; none is the default.
/// </summary>
public enum UIMessageType{
	none,
	OpenRank,
	WaitGiveGirl,
	OKBtn,
	Ok_CanelBtn,
}

public class MessageCtrl : UISingleton<MessageCtrl>, ISystemCtrl
{
	private UIMessageView m_UIMessageView = null;
	/// <summary>
	/// Set by the Show overload that takes a callback and run once by MessageOK.
	/// </summary>
	private System.Action OnClickOKBack = null;
	private System.Action <MessageParam>OnShowBack = null;
	private bool bFirsrParam;
	private MessageParam msgparam;
	private System.Collections.Generic.Dictionary<int, MessageParam> dicparams = new System.Collections.Generic.Dictionary<int, MessageParam>();
	private System.Collections.Generic.Queue<int> messageIds = new System.Collections.Generic.Queue<int>();

	public MessageCtrl()
	{
		bFirsrParam = true;
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMessageView_OKbtn", MessageOK);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMessageView_Cancelbtn", MessageCancel);
	}
	
	private void MessageCancel(object[] p)
	{
		// Cancel closes the view without running OnClickOKBack.
		m_UIMessageView.CloseOk_Canel();
	}
	
	private void MessageOK(object[] p)
	{
		// The field is cleared before invoking, so a callback that calls Show with a new callback
		// keeps that new one.
		System.Action back = OnClickOKBack;
		OnClickOKBack = null;
		if(back != null)
			back();
		m_UIMessageView.CloseOk_Canel();
	}
	
	public void OpenView(UIASSETS_ID type)
	{
		// The first time, the window is loaded and filled in the callback; after that the existing
		// view is updated directly.
		if(m_UIMessageView == null){
			UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
		}else{
			m_UIMessageView.SetUI(msgparam.message, msgparam.type);
		}
	}
	
	private void GetUIWindowViewBase(GameObject obj)
	{
		m_UIMessageView = obj.GetComponent<UIMessageView>();
		m_UIMessageView.SetUI(msgparam.message, msgparam.type);
	}

	public void Show(string message, int messageId, UIMessageType type = UIMessageType.none)
	{
		MessageInfo messageinfo = SingletonTable<MessageInfoManager>.Instance.GetItem(messageId);
		if (messageinfo != null) {
			if (message != null) {
				// The caller's text goes before the table text, so "A" plus table text "B" gives
				// "AB"; a null message shows the table text alone.
				message = message + messageinfo.Message;
				MessageParam param = new MessageParam(message, type);
				// A duplicate pending id keeps its first text, and the new one is dropped.
				if (!dicparams.ContainsKey(messageId)) {
					messageIds.Enqueue(messageId);
					dicparams.Add(messageId, param);
				}
				if (bFirsrParam) {
					OnDequeue();
				}
			} else {
				MessageParam param = new MessageParam(messageinfo.Message, type);
				if (!dicparams.ContainsKey(messageId)) {
					messageIds.Enqueue(messageId);
					dicparams.Add(messageId, param);
				}
				if (bFirsrParam) {
					OnDequeue();
				}
			}  
			
		} else {
			// Unknown ids are only logged; nothing is queued or shown.
			ClientLog.Instance.LogError("messageId is null.................");
		}
	}

	public void Show(int messageId, System.Action onClickOKBack, UIMessageType type = UIMessageType.none)
	{
		MessageInfo messageinfo = SingletonTable<MessageInfoManager>.Instance.GetItem(messageId);
		if (messageinfo != null) {
			// The callback is replaced even when the id is already pending, so the latest caller's
			// callback is run on OK.
			OnClickOKBack = onClickOKBack;
			MessageParam param = new MessageParam(messageinfo.Message, type);
			if (!dicparams.ContainsKey(messageId)) {
				messageIds.Enqueue(messageId);
				dicparams.Add(messageId, param);
			}
			if (bFirsrParam) {
				OnDequeue();
			}
		} else {
			ClientLog.Instance.LogError("messageId is null.................");
		}
	}

	public void Show(int messageId, UIMessageType type = UIMessageType.none)
	{
		MessageInfo messageinfo = SingletonTable<MessageInfoManager>.Instance.GetItem(messageId);
		if (messageinfo != null) {
			MessageParam param = new MessageParam(messageinfo.Message, type);
			if (!dicparams.ContainsKey(messageId)) {
				messageIds.Enqueue(messageId);
				dicparams.Add(messageId, param);
			}
			if (bFirsrParam) {
				OnDequeue();
			}
		} else {
			ClientLog.Instance.LogError("messageId is null.................");
		}
	}

	public void OnDequeue()
	{
		// Emptiness is judged by dicparams, which holds one entry per queued id.
		if (dicparams.Count <= 0) {
			SetEmpty();
			return;
		}
		int num = messageIds.Dequeue();
		if (dicparams.ContainsKey(num)) {
			msgparam = dicparams[num];
			dicparams.Remove(num);
		}
		OpenView (UIASSETS_ID.UIMessageView);
		// Marks a message as showing, so later Show calls only queue until OnDequeue is called
		// again.
		bFirsrParam = false;
	}

	public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMessageView_OKbtn", MessageOK);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMessageView_Cancelbtn", MessageCancel);
    }

	public void SetEmpty()
	{
		// Returns to idle, so the next Show opens its message at once.
		bFirsrParam = true;
		dicparams.Clear();
		messageIds.Clear();
	}

	/// <summary>
	/// Pairs the final text with its display type and is stored per id in dicparams.
	/// </summary>
	private struct MessageParam
	{
		public string message;
		public UIMessageType type;

		public MessageParam (string _message, UIMessageType _type)
		{
			message = _message;
			type = _type;
		}
	}
}
