/*
 * UIViewBase turns Unity's Awake, Start, Update and OnDestroy into overridable hooks. It attaches
 * a click handler to every child button, and that handler plays a click sound and then calls
 * OnGetBtnClick. UIWindowViewBase adds window grades and back navigation. Opening a mainpop window
 * closes the previous main or mainpop window. Closing a main or mainpop window records its id in
 * UIViewUtil's linkedWindows list. Pressing back reopens the last recorded id and removes it,
 * except for tips and secondary windows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 窗口视图
/// </summary>
public class UIViewBase : MonoBehaviour
{
	/// <summary>
	/// 按钮
	/// </summary>
	private UIButton[] btns;
	
	void Awake()
	{
		OnAwake();
	}

	void Start()
	{
		// The true argument includes inactive children. Buttons created after Start are never
		// hooked.
		btns = GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < this.btns.Length; ++i)
		{
			// This uses +=, so these handlers add to any existing ones, and Start runs only once
			// per component.
			UIEventListener.Get(this.btns[i].gameObject).onClick += BtnClick;
		}
		
		OnStart();
	}

	void Update()
	{
		OnUpdate();
	}

	void OnDestroy()
	{
		BeforeOnDestroy();
	}

	private void BtnClick(GameObject go)
	{
		// The click sound plays before the subclass handler runs.
		OnClickBtn(go);
		OnGetBtnClick(go);
	}
	
	protected virtual void OnAwake()
	{
	}

	protected virtual void OnStart()
	{}

	protected virtual void OnUpdate()
	{

	}


	//销毁前
	protected virtual void BeforeOnDestroy()
	{

	}
	
	protected virtual void OnClickBtn(GameObject go)
	{
		// Clicks on these two names play no sound. Every other button plays the standard click
		// sound.
		if (go.name == "endlessmodebtn" || go.name == "timedmodebtn")
		{
		}	
		else
		{
			SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK, false, 1f);
		}
	}

	protected virtual void OnGetBtnClick(GameObject go)
	{		
	}
}

/// <summary>
/// ui窗口基类
/// </summary>
public abstract class UIWindowViewBase : UIViewBase
{
	/// <summary>
	///  窗口层次
	/// </summary>
	public UIViewGrade ViewGrade;

	/// <summary>
	///  1.0版本返回键
	/// </summary>
	public GameObject btnBack;

	[HideInInspector]
	public UIASSETS_ID CurrUIASSETS_ID;

	[HideInInspector]
	private UIWindowViewBase PreUIViewPop;


	protected UIWindowViewBase()
	{
	
	}
	
	public void SetPreUIASSETSID(UIWindowViewBase _PreUIViewPop)
	{
		// A null argument is ignored, so the previously stored window is kept.
		if (_PreUIViewPop != null)
		{
			PreUIViewPop = _PreUIViewPop;
		}
	}
	
	public void SetUIASSETSID(UIASSETS_ID _CurrUIASSETS_ID)
	{
		CurrUIASSETS_ID = _CurrUIASSETS_ID;
	}
	
	protected override void OnStart()
	{
		// This assignment replaces the whole onClick delegate. If btnBack is also a UIButton, the
		// sound and click handler from Start are dropped for it. Subclasses must call base.OnStart
		// for the back button to work.
		if (btnBack != null)
			UIEventListener.Get(btnBack).onClick = OnBtnBack;
	}

	public void Open()
	{
		//打开窗口
		OnOpen();
		
		// The previous window is closed only when both it and this window are main-level. Tips and
		// secondary windows never close what is under them.
		if (this.ViewGrade == UIViewGrade.mainpop && PreUIViewPop != null)
		{
			if (PreUIViewPop.ViewGrade == UIViewGrade.mainpop || PreUIViewPop.ViewGrade == UIViewGrade.main)
			{
				PreUIViewPop.Close();
			}
		}

		if (this.CurrUIASSETS_ID == UIASSETS_ID.UIMainMenuView)
		{
			//主界面显示货币栏
			UISingleton<CurrencyResCtrl>.Instance.SetRootLocalPostion(false, false);
		}
		else if (this.ViewGrade == UIViewGrade.mainpop)
		{
			//其他一级界面隐藏货币栏
			UISingleton<CurrencyResCtrl>.Instance.SetRootLocalPostion(true, false);
		}
	}
	
	private void OnBtnBack(GameObject go)
	{	
		this.OnBack();	
	}

	public void Close()
	{
		// Order matters: the subclass hook runs first, then the id is recorded for back
		// navigation, and only after that is the window closed.
		BeforeClose();
		AddLinkedWindows();
		UISingleton<UIViewUtil>.Instance.OnClose(this.CurrUIASSETS_ID);
	}

	private void OnBack()
	{	
		//返回
		BeforeOnBack();
		
		//关闭自己
		UISingleton<UIViewUtil>.Instance.OnClose(this.CurrUIASSETS_ID);

		// Tips and secondary windows just close themselves. Every other grade also reopens the
		// last recorded window.
		if (this.ViewGrade == UIViewGrade.tips || this.ViewGrade == UIViewGrade.secondary)
		{
		}
		else
		{
			UISkip();
		}	
	}

	/// <summary>
	/// 关闭所有界面，GameMode中调用
	/// </summary>
	public void CloseAll()
	{
		UISingleton<UIViewUtil>.Instance.OnCloseAll();		
	}
	
	private void AddLinkedWindows()
	{
		// A mainpop id already in the list is moved to the end, so it appears only once. A main id
		// is appended again on every close.
		if (UISingleton<UIViewUtil>.Instance.linkedWindows.Contains(this.CurrUIASSETS_ID) && this.ViewGrade == UIViewGrade.mainpop)
		{
			//如果已存储，先移除
			UISingleton<UIViewUtil>.Instance.linkedWindows.Remove(this.CurrUIASSETS_ID);
		}
		
		if (this.ViewGrade == UIViewGrade.mainpop || this.ViewGrade == UIViewGrade.main)
		{
			//存储要关闭的界面
			UISingleton<UIViewUtil>.Instance.linkedWindows.AddLast(this.CurrUIASSETS_ID);	
		}
	}
	
	private void UISkip()
	{
		// The last id is reopened and then removed, so repeated back presses walk the list from
		// newest to oldest.
		if (UISingleton<UIViewUtil>.Instance.linkedWindows.Count > 0)
		{
			//打开前一个界面
			LinkedListNode<UIASSETS_ID> UIAssetsList = UISingleton<UIViewUtil>.Instance.linkedWindows.Last;
			if (UIAssetsList != null)
			{
				UIASSETS_ID LastUIASSETS_ID = UIAssetsList.Value;
				UISingleton<UIViewMgr>.Instance.OpenWindow(LastUIASSETS_ID);
			}
			
			UISingleton<UIViewUtil>.Instance.linkedWindows.RemoveLast();
		}	
	}
	
	public virtual void CloseSecondLevelUI()
	{
		OnBack();
	}

	protected virtual void SetOpenNext(bool m_openNext)
	{ }
	
	//销毁前
	protected override void BeforeOnDestroy()
	{

	}

	//关闭前
	protected virtual void BeforeClose()
	{

	}

	//返回前
	protected virtual void BeforeOnBack()
	{
	
	}

	//打开窗口
	protected abstract void OnOpen();
}
