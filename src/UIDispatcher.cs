/// <summary>
/// Dispatcher for UI events, keyed by string name with an object array as payload.
/// </summary>
public class UIDispatcher : DispatcherBase<UIDispatcher, object[], string>
{
    public UIDispatcher() : base(){}

    // Button events whose names the controllers listen for (name = dispatched string).
    public enum eEvent
    {
        UIPlayerInfoView_changename, UIPlayerInfoView_changehead, UIPlayerInfoView_renamebtn, UIPlayerInfoView_reheadbtn,
        UIPlayerInfoView_btn_left, UIPlayerInfoView_btn_right, UIMyPersonalCar_Carupgradebtn, UIMyPersonalCar_Skillstrengthenbtn,
        UIPromptboxView_Btn_Surebuy, UIPromptboxView_Btn_diamondadvertisement, UIPromptboxpanel_Btn_PromPtBoxExit,
        UIPromptboxpanel_Btn_PromptboxBg, UIPromptboxpanel_Btn_goldadvertisement, UIPromptboxpanel_Btn_goldexchange,
        UIPromptboxview_Btn_diamondexchange, UIPromptboxview_Btn_exit
    }
}
