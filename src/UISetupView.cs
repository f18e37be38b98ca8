/*
 * Drives the setup window. Its layout depends on SetupCtrl's bOutside flag. From inside a match,
 * it becomes a secondary window drawn above others and blocks car control until it is destroyed.
 * Each button click is dispatched as a named event, and the controller then calls the toggle
 * methods here to swap the on and off buttons. The rotate rate slider maps to the player's rotate
 * rate with a half-unit offset. The exchange code and feedback inputs are read back through the
 * getters.
 */
using System;
using UnityEngine;

public class UISetupView : UIWindowViewBase
{
	[SerializeField]
	private UIPanel root;
	[SerializeField]
	private GameObject soundOffBtn;
	[SerializeField]
	private GameObject soundOffgrayBtn;
	[SerializeField]
	private GameObject musicOffBtn;
	[SerializeField]
	private GameObject musicOffgrayBtn;
	[SerializeField]
	private GameObject shockOffBtn;
	[SerializeField]
	private GameObject shockOffgrayBtn;
	[SerializeField]
	private GameObject PatternSwitchover;
	public GameObject PatternSwitchoverBtn;
	[SerializeField]
	public GameObject TouchSprite;
	[SerializeField]
	private GameObject JoystickSprite;
	[SerializeField]
	private UISprite TouchBackground;
	[SerializeField]
	private UISprite JoysticBackground;
	[SerializeField]
	private GameObject CameraAngleSwitchover;
	[SerializeField]
	private GameObject LowAngleBtn;
	[SerializeField]
	private GameObject HighAngleBtn;
	[SerializeField]
	private UISprite LowAngleBackground;
	[SerializeField]
	private UISprite HighAngleBackground;
	[SerializeField]
	private GameObject ExitCouncilBtn;
	[SerializeField]
	private GameObject Outside;
	[SerializeField]
	private GameObject InSide;
	[SerializeField]
	private GameObject about;
	[SerializeField]
	private GameObject BackBtnAbout;
	[SerializeField]
	private GameObject AboutBtn;
	[SerializeField]
	private GameObject ExitGameBtn;
	[SerializeField]
	private UISlider RotateRateSlider;
	
	[SerializeField]
	private UIInput exchangeCodeInput;
	[SerializeField]
	private GameObject exchangeBtn;
	[SerializeField]
	private GameObject SubmitBtn;

	[SerializeField]
	private UIInput ProblemfeedInput;
	private string spritename = "shengdding_0007";
	private string spritenamestay = "shengdding_0011";

	protected override void OnAwake()
	{
		base.OnAwake();

		// This runs in Awake, before Start, so the grade and panel settings are in place before
		// the base class wires the buttons.
		SetOutside(UISingleton<SetupCtrl>.Instance.bOutside);
	}
	protected override void OnStart()
	{
		base.OnStart();

		UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UISetupView, this);

		SetUI();
	}

	public void SetOutside(bool bOutside)
	{
		Outside.SetActive(bOutside);
		InSide.SetActive(!bOutside);
		
		// Inside a match the window becomes secondary, so the base OnBack only closes it and does
		// not reopen a linked window. Its panel also renders from queue 5000 at depth 100.
		if(!bOutside)
		{		
			ViewGrade = UIViewGrade.secondary;
			root.depth = 100;
			root.renderQueue = UIPanel.RenderQueue.StartAt;
			root.startingRenderQueue = 5000;

			// Car control is only blocked when game logic exists. BeforeOnDestroy re-enables it
			// under the same condition.
			if(CoreGame.Instance.GameLogicInstance != null)
				CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.SetCanOperation(false);
		}
		else
		{
			// As mainpop, Open closes the previous main or mainpop window and hides the currency
			// bar.
			ViewGrade = UIViewGrade.mainpop;
		}
	}
	protected override void OnGetBtnClick(GameObject go)
	{
		base.OnGetBtnClick(go);
		
		// Buttons are matched by name, ignoring case, and the first matching branch wins. Each
		// branch only dispatches an event string, and the controller listening for it decides what
		// happens.
		if (soundOffBtn != null && go.name.Equals(soundOffBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UISetupView_soundoffbtn");
		}
		else if (soundOffgrayBtn != null && go.name.Equals(soundOffgrayBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UISetupView_soundoffgraybtn");
		}
		else if (musicOffBtn != null && go.name.Equals(musicOffBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UISetupView_musicoffbtn");
		}
		else if (musicOffgrayBtn != null && go.name.Equals(musicOffgrayBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UISetupView_musicoffgraybtn");
		}
		else if (shockOffBtn != null && go.name.Equals(shockOffBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UISetupView_shockOffBtn");
		}
		else if (shockOffgrayBtn != null && go.name.Equals(shockOffgrayBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UISetupView_shockOffgrayBtn");
		}
		else if (BackBtnAbout != null && go.name.Equals(BackBtnAbout.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UISetupView_BackBtnAbout");
		}
		else if (AboutBtn != null && go.name.Equals(AboutBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UISetupView_AboutBtn");
		}
		else if (ExitGameBtn != null && go.name.Equals(ExitGameBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UISetupView_ExitGameBtn");
		}
		else if (ExitCouncilBtn != null && go.name.Equals(ExitCouncilBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UISetupView_ExitCouncilBtn");
		}
		else if (PatternSwitchoverBtn != null && go.name.Equals(PatternSwitchoverBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UISetupView_PatternSwitchoverBtn");	
		}
		else if (LowAngleBtn != null && go.name.Equals(LowAngleBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UISetupView_LowAngleBtn");
		}
		else if (HighAngleBtn != null && go.name.Equals(HighAngleBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UISetupView_HighAngleBtn");
		}
		else if (exchangeBtn != null && go.name.Equals(exchangeBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UISetupView_exchangeBtn");
		}
		else if (SubmitBtn != null && go.name.Equals(SubmitBtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UISetupView_SubmitBtn");
		}
	}
	public string GetExchangeCode()
	{
		// Returns the raw input text with no trimming or validation.
		return exchangeCodeInput.value;
	}

	public string GetProblemfeed()
	{
		return ProblemfeedInput.value;
	}

	public void ClearContent()
	{
		// Clears only the feedback input. The exchange code input keeps its text.
		ProblemfeedInput.value = string.Empty;
	}

	protected override void OnOpen()
	{
		
	}

	public void SetUI()
	{
		// The player's rate is shifted up by 0.5 for display, so a rate of 0 puts the slider at
		// 0.5.
		float rate = CoreGame.Instance.ClientPlayerInstance.CarRotateRate+0.5f;
		
		RotateRateSlider.value = rate;
	}

	public void OnRotateRateSlider()
	{
		// This is the inverse of SetUI. A slider value of 0.8 stores a rate of 0.3.
		float rate = RotateRateSlider.value - 0.5f;

		CoreGame.Instance.ClientPlayerInstance.SetCarRotateRate(rate);
	}

	public void SetaboutUI(bool boo)
	{
		about.SetActive(boo);
	}

	public void OnSoundOff(bool off)
	{
		// true shows the gray button and hides the normal one. false does the reverse, so exactly
		// one of the pair is active.
		if(off)
		{
			soundOffgrayBtn.SetActive(true);
			soundOffBtn.SetActive(false);
		}
		else
		{
			soundOffgrayBtn.SetActive(false);
			soundOffBtn.SetActive(true);
		}
	}

	public void OnMusicOff(bool off)
	{
		if(off)
		{
			musicOffgrayBtn.SetActive(true);
			musicOffBtn.SetActive(false);
		}
		else
		{
			musicOffgrayBtn.SetActive(false);
			musicOffBtn.SetActive(true);
		}
	}

	public void OnShockOff(bool off)
	{
		if(off)
		{
			shockOffgrayBtn.SetActive(true);
			shockOffBtn.SetActive(false);
		}
		else
		{
			shockOffgrayBtn.SetActive(false);
			shockOffBtn.SetActive(true);
		}
	}

	/// <summary>
	/// true shows TouchSprite and hides JoystickSprite. false shows JoystickSprite instead.
	/// </summary>
	public void SetPatternSwitchover(bool bJoystick)
	{
		JoystickSprite.SetActive(!bJoystick);
		TouchSprite.SetActive(bJoystick);		
	}

	public void SetCameraAngleSwitchover(bool blow)
	{
		// true shows HighAngleBtn and hides LowAngleBtn. false shows LowAngleBtn.
		LowAngleBtn.SetActive(!blow);
		HighAngleBtn.SetActive(blow);
	}

	
	//销毁前
	protected override void BeforeOnDestroy()
	{
		base.BeforeOnDestroy();


		// This runs on every destroy, whether the window was opened inside or outside a match.
		UISingleton<CurrencyResCtrl>.Instance.SetRootLocalPostion(false, true);

		// This restores the car control that SetOutside(false) blocked. It runs whenever game
		// logic exists.
		if(CoreGame.Instance.GameLogicInstance != null)
			CoreGame.Instance.GameLogicInstance.CarOwner.m_CarBehaviour.m_CarOperationMgr.SetCanOperation(true);
	}
}
