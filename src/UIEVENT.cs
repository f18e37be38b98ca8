/// <summary>
/// UI event names the views dispatch: UIConstDefine's, plus the exit prompt's under its view's
/// names.
/// </summary>
public class UIEVENT : UIConstDefine
{
    public const string UIPromptboxView_Btn_ExitGame = UIExitPromptboxView_Btn_ExitGame;
    public const string UIPromptboxView_Btn_NoExitGame = UIExitPromptboxView_Btn_NoExitGame;
    public const string UIPromptboxView_Btn_ExitBureau = UIExitPromptboxView_Btn_ExitBureau;
    public const string UIPromptboxView_Btn_NoExitBureau = UIExitPromptboxView_Btn_NoExitBureau;
}
