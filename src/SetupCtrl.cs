/*
 * Controller for the settings panel. Its constructor subscribes fifteen handlers to UISetupView
 * button events on the shared UIDispatcher, and Dispose unsubscribes the same keys. OpenView opens
 * the panel window; the load callback stores the UISetupView and sets its switches from the client
 * player's sound, music, shock, operation-mode and camera-angle values. Each switch handler
 * updates the view, applies the change, saves it to PlayerPrefs and has the player or BattleCtrl
 * refresh. The other handlers show or hide the about section, open the exit prompt, and send
 * exchange codes or feedback text through NetRequest.
 */
using PureMVC.Interfaces;
using DMProtocol;
using ZalviTix;
using UnityEngine;

/// <summary>
/// 设置-控制器
/// </summary>
public class SetupCtrl : UISingleton<SetupCtrl>, ISystemCtrl
{
	/// <summary>
	/// 设置面板
	/// </summary>
	public UISetupView m_UISetupView;
	
	public bool bOutside = false;

    /// <summary>
    /// Registration happens once per controller instance. Each key is paired with the method that
    /// Dispose later removes, so a key renamed here must also be renamed there, or the old handler
    /// stays subscribed.
    /// </summary>
    public SetupCtrl()
    {
        //音效按钮(默认switchoff)
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UISetupView_soundoffbtn", SetupViewSoundoff);
        // Each setting has two buttons. The plain one turns the setting off by storing 0, and the
        // gray one turns it back on by storing 1.
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UISetupView_soundoffgraybtn", SetupViewSoundoffgray);
        //音乐按钮(默认switchoff)
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UISetupView_musicoffbtn", SetupViewMusic);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UISetupView_musicoffgraybtn", SetupViewMusicoffgray);
        //震动按钮(默认switchoff)
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UISetupView_shockOffBtn", SetupViewShock);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UISetupView_shockOffgrayBtn", SetupViewShockoffgray);        //返回按钮
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UISetupView_BackBtnAbout", SetupViewBackBtnAbou);
        //关于按钮
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UISetupView_AboutBtn", SetupAboutBtn);
        //退出按钮
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UISetupView_ExitGameBtn", SetupViewExitGameBtn);
		//退出按钮
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UISetupView_ExitCouncilBtn", OnExitCouncil);
        //视角按钮
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UISetupView_LowAngleBtn", OnLowAngleBtn);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UISetupView_HighAngleBtn", OnHighAngleBtn);

        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UISetupView_exchangeBtn", SetUpExchangeBtn);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UISetupView_PatternSwitchoverBtn", OnPatternSwitchover);

        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UISetupView_SubmitBtn", SetUpSubmitBtn);
    }

    private void SetUpSubmitBtn(object[] p)
    {
        string strContent = m_UISetupView.GetProblemfeed();
        // Feedback shorter than 20 characters is refused with message 1011 and stays in the box.
        // For example, 19 characters stops here and 20 characters goes through.
        if (strContent.Length < 20)
        {
            UISingleton<MessageCtrl>.Instance.Show(1011, UIMessageType.none);
            return;
        }
        NetRequest.Send_Mail(strContent);
        // The input is cleared only after Send_Mail has been called, so rejected text is never
        // lost.
        m_UISetupView.ClearContent();
    }

    /// <summary>
    /// The new mode is chosen from the player's current gOperationType, not from the state of the
    /// view's switch.
    /// </summary>
    private void OnPatternSwitchover(object[] p)
    {
        // The stored mode is toggled. The names are crossed: OnJoystickBtn sets Touch (saved 0) and
        // OnTouchBtn sets Joystick (saved 1), so Joystick goes to OnJoystickBtn.
        if (CoreGame.Instance.ClientPlayerInstance.gOperationType == OperationType.Joystick)
        {
            OnJoystickBtn();
        }
        else
        {
            OnTouchBtn();
        }
    }

    /// <summary>
    /// This handler stores 0 and applies CameraAngle.low. OnLowAngleBtn stores 1 and applies high.
    /// Each one's view flag matches what GetUIWindowViewBase would show for the angle it sets.
    /// </summary>
    private void OnHighAngleBtn(object[] p)
    {
        m_UISetupView.SetCameraAngleSwitchover(false);
        PlayerPrefs.SetInt("Prefs_CameraAngle", 0);
        CoreGame.Instance.ClientPlayerInstance.SetCameraAngel(CameraAngle.low);
        // BattleCtrl is called after the player's angle has changed, so any read of that angle
        // inside SetCameraAngle sees the new value.
        UISingleton<BattleCtrl>.Instance.SetCameraAngle();
    }

    private void OnLowAngleBtn(object[] p)
    {
        m_UISetupView.SetCameraAngleSwitchover(true);
        PlayerPrefs.SetInt("Prefs_CameraAngle", 1);
        CoreGame.Instance.ClientPlayerInstance.SetCameraAngel(CameraAngle.high);
        UISingleton<BattleCtrl>.Instance.SetCameraAngle();
    }

    /// <summary>
    /// Both mode setters write the view switch, then the PlayerPrefs value, then the player's mode,
    /// and finally ask BattleCtrl to refresh. The pairs are (true, 0, Touch) here and (false, 1,
    /// Joystick) in OnTouchBtn, which matches what GetUIWindowViewBase shows when the panel
    /// reopens.
    /// </summary>
    private void OnJoystickBtn()
    {
        m_UISetupView.SetPatternSwitchover(true);
        PlayerPrefs.SetInt("Prefs_OperationPattern", 0);
        CoreGame.Instance.ClientPlayerInstance.SetOperationType(OperationType.Touch);
        UISingleton<BattleCtrl>.Instance.SetOperatingMode();
    }

    private void OnTouchBtn()
    {
        m_UISetupView.SetPatternSwitchover(false);
        PlayerPrefs.SetInt("Prefs_OperationPattern", 1);
        CoreGame.Instance.ClientPlayerInstance.SetOperationType(OperationType.Joystick);
        UISingleton<BattleCtrl>.Instance.SetOperatingMode();
    }

    /// <summary>
    /// This handler and SetupViewExitGameBtn open the same prompt panel. They differ only in the
    /// value given to SetData before opening: 1 here, 0 there.
    /// </summary>
    private void OnExitCouncil(object[] p)
	{
		UISingleton<ExitPromptboxCtrl>.Instance.SetData(1);
		UIViewMgr.Instance.OpenWindow(UIASSETS_ID.UIExitPromptboxpanel);
	}

	/// <summary>
	/// 退出游戏按钮
	/// </summary>
	/// <param name="p"></param>
    void SetupViewExitGameBtn(object[] p)
    {
		UISingleton<ExitPromptboxCtrl>.Instance.SetData(0);
		UIViewMgr.Instance.OpenWindow(UIASSETS_ID.UIExitPromptboxpanel);
    }
    /// <summary>
    /// 关于按钮
    /// </summary>
    /// <param name="p"></param>
    void SetupAboutBtn(object[] p)
    {
        m_UISetupView.SetaboutUI(true);
    }
    /// <summary>
    /// 返回按钮
    /// </summary>
    /// <param name="p"></param>
    void SetupViewBackBtnAbou(object[] p)
    {
        m_UISetupView.SetaboutUI(false);
    }
    /// <summary>
    /// 音乐灰
    /// </summary>
    /// <param name="p"></param>
    void SetupViewMusicoffgray(object[] p)
    {
        m_UISetupView.OnMusicOff(false);
        //开启音乐
        SetMusicesetup(1f);
    }
    /// <summary>
    /// 音乐
    /// </summary>
    /// <param name="p"></param>
    void SetupViewMusic(object[] p)
    {
        m_UISetupView.OnMusicOff(true);
        //关闭音乐
        SetMusicesetup(0f);
    }
    /// <summary>
    /// 音乐数值
    /// </summary>
    /// <param name="value"></param>
    void SetMusicesetup(float value)
    {
        // From the handlers, only 0 or 1 arrive here. The volume is applied at once through
        // SoundTools, then saved under Prefs_musicesetup, and only then does the player re-read.
        // Any read of the prefs during that call therefore sees the new value.
        SoundTools.ControlMusicVolume(value);
        PlayerPrefs.SetFloat("Prefs_musicesetup", value);
        CoreGame.Instance.ClientPlayerInstance.ReadMusicesetup();
    }
    /// <summary>
    /// 音效灰
    /// </summary>
    /// <param name="p"></param>
    void SetupViewSoundoffgray(object[] p)
    {
        m_UISetupView.OnSoundOff(false);
        //开启音效
        SetSoundsetup(1f);
    }
    /// <summary>
    /// 音效
    /// </summary>
    /// <param name="p"></param>
    void SetupViewSoundoff(object[] p)
    {
        m_UISetupView.OnSoundOff(true);
        //关闭音效
        SetSoundsetup(0f);
    }
    /// <summary>
    /// 音效数值
    /// </summary>
    /// <param name="value"></param>
    void SetSoundsetup(float value)
    {
        // Same order as SetMusicesetup: apply the volume, save it, then have the player re-read.
        SoundTools.ControlSoundVolume(value);
        PlayerPrefs.SetFloat("Prefs_soundsetup", value);
        CoreGame.Instance.ClientPlayerInstance.ReadSoundsetup();
    }
    /// <summary>
    /// 震动灰
    /// </summary>
    /// <param name="p"></param>
    void SetupViewShockoffgray(object[] p)
    {
        m_UISetupView.OnShockOff(false);
        //开启震动
        SetShocksetup(1f);
    }

    /// <summary>
    /// 震动
    /// </summary>
    /// <param name="p"></param>
    void SetupViewShock(object[] p)
    {
        m_UISetupView.OnShockOff(true);
        //关闭震动
        SetShocksetup(0f);
    }
    /// <summary>
    /// 震动数值
    /// </summary>
    /// <param name="value"></param>
    void SetShocksetup(float value)
    {
        // Unlike sound and music, nothing is applied immediately here. The value is saved first,
        // and then the player re-reads it.
        PlayerPrefs.SetFloat("Prefs_shocksetup", value);
        CoreGame.Instance.ClientPlayerInstance.ReadShocksetup();
    }
    /// <summary>
    /// 兑换按钮
    /// </summary>
    /// <param name="p"></param>
    private void SetUpExchangeBtn(object[] p)
    {
        string strCode = m_UISetupView.GetExchangeCode();
        // Only null or empty input is caught, showing message 1007. Any other text, including
        // spaces only, is sent as it stands.
        if (strCode == null || strCode == string.Empty)
        {
            UISingleton<MessageCtrl>.Instance.Show(1007, UIMessageType.none);
        }
        else
        {
            NetRequest.Send_Exchangecode(strCode);
        }
    }
    /// <summary>
    /// 内外服切换
    /// </summary>
    /// <param name="boo"></param>
    public void SetbOutside(bool boo)
	{
		bOutside = boo;
	}
    public void OpenView(UIASSETS_ID type)
    {
        // GetUIWindowViewBase is passed as the load callback. m_UISetupView holds nothing until it
        // runs, and every button handler above uses it directly.
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);

        UISingleton<CurrencyResCtrl>.Instance.SetRootLocalPostion(true, true);
    }
    /// <summary>
    /// 获得界面脚本
    /// </summary>
    /// <param name="obj"></param>
    void GetUIWindowViewBase(GameObject obj)
    {
        m_UISetupView = obj.GetComponent<UISetupView>();
        //默认关需要开启亮
        m_UISetupView.OnSoundOff(CoreGame.Instance.ClientPlayerInstance.soundsetup==0.0f);
        m_UISetupView.OnMusicOff(CoreGame.Instance.ClientPlayerInstance.musicesetup == 0.0f);
        m_UISetupView.OnShockOff(CoreGame.Instance.ClientPlayerInstance.shocksetup == 0.0f);

        // The pattern switch is true for any mode other than Joystick, and the angle switch is
        // true for any angle other than low. These match the flags that OnJoystickBtn and
        // OnLowAngleBtn write.
        m_UISetupView.SetPatternSwitchover(!(OperationType.Joystick == CoreGame.Instance.ClientPlayerInstance.gOperationType));
        m_UISetupView.SetCameraAngleSwitchover(!(CoreGame.Instance.ClientPlayerInstance.gCameraAngle == CameraAngle.low));
    }

    public override void Dispose()
    {
        base.Dispose();

        //音效按钮(默认switchoff)
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UISetupView_soundoffbtn", SetupViewSoundoff);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UISetupView_soundoffgraybtn", SetupViewSoundoffgray);
        //音乐按钮(默认switchoff)
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UISetupView_musicoffbtn", SetupViewMusic);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UISetupView_musicoffgraybtn", SetupViewMusicoffgray);
        //震动按钮(默认switchoff)
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UISetupView_shockOffBtn", SetupViewShock);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UISetupView_shockOffgrayBtn", SetupViewShockoffgray);        //返回按钮
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UISetupView_BackBtnAbout", SetupViewBackBtnAbou);
        //关于按钮
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UISetupView_AboutBtn", SetupAboutBtn);
        //退出按钮
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UISetupView_ExitGameBtn", SetupViewExitGameBtn);
        //退出按钮
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UISetupView_ExitCouncilBtn", OnExitCouncil);
        //视角按钮
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UISetupView_LowAngleBtn", OnLowAngleBtn);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UISetupView_HighAngleBtn", OnHighAngleBtn);
        //兑换按钮
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UISetupView_exchangeBtn", SetUpExchangeBtn);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UISetupView_PatternSwitchoverBtn", OnPatternSwitchover);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UISetupView_SubmitBtn", SetUpSubmitBtn);
    }
}
