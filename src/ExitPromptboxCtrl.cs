/*
 * Shows an exit confirmation box and handles its four buttons: the two refusals close the box's
 * second-level UI, leaving the battle sends the exit-battle request and closes the resurgence
 * controller, and leaving the game quits the application. SetData must be called before the window
 * is delivered, because GetUIWindowViewBase hands the stored type to the view's InitType.
 */
using UnityEngine;

public class ExitPromptboxCtrl : UISingleton<ExitPromptboxCtrl>, ISystemCtrl
{
    public UIExitPromptboxView m_UIExitPromptboxView;

    /// <summary>
    /// Prompt type handed to the view; 0 until SetData sets it, and kept between openings.
    /// </summary>
    private int m_PromptboxType;

    public ExitPromptboxCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPromptboxView_Btn_ExitGame", ExitGame);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPromptboxView_Btn_NoExitGame", NoExitGame);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPromptboxView_Btn_ExitBureau", ExitBureau);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIPromptboxView_Btn_NoExitBureau", NoExitBureau);
    }

    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPromptboxView_Btn_ExitGame", ExitGame);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPromptboxView_Btn_NoExitGame", NoExitGame);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPromptboxView_Btn_ExitBureau", ExitBureau);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIPromptboxView_Btn_NoExitBureau", NoExitBureau);
    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    public void SetData(int _PromptboxType)
    {
        m_PromptboxType = _PromptboxType;
    }

    public void GetUIWindowViewBase(GameObject obj)
    {
        m_UIExitPromptboxView = obj.GetComponent<UIExitPromptboxView>();
        m_UIExitPromptboxView.InitType(m_PromptboxType);
    }

    void NoExitBureau(object[] p)
    {
        m_UIExitPromptboxView.CloseSecondLevelUI();
    }

    void ExitBureau(object[] p)
    {
        ZalviTix.NetRequest.Send_ExitBattle_Msg();
        UISingleton<ResurgenceCtrl>.Instance.Close();
    }

    void NoExitGame(object[] p)
    {
        m_UIExitPromptboxView.CloseSecondLevelUI();
    }

    void ExitGame(object[] p)
    {
        // Application.Quit has no effect while running inside the Unity editor.
        Application.Quit();
    }
}
