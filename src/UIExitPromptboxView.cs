/*
 * Shows one of two confirmation panels, chosen by InitType, and turns each of its four yes/no
 * buttons into a matching UI event.
 */
using System;
using UnityEngine;
using DG.Tweening;


public class UIExitPromptboxView : UIWindowViewBase
{

    [SerializeField]
    private GameObject ExitGame;

    [SerializeField]
    private GameObject ExitBureau;

    [SerializeField]
    private GameObject Btn_ExitGame; //退出游戏按钮

    [SerializeField]
    private GameObject Btn_NoExitGame;

    [SerializeField]
    private GameObject Btn_ExitBureau;

    [SerializeField]
    private GameObject Btn_NoExitBureau;

    protected override void OnGetBtnClick(GameObject go)
    {
        base.OnGetBtnClick(go);

        // Each match dispatches its event and returns at once, so at most one event is sent per
        // click; buttons are matched by name, ignoring case.
        if (Btn_ExitGame != null && go.name.Equals(Btn_ExitGame.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIPromptboxView_Btn_ExitGame);
            return;
        }

        else if (Btn_NoExitGame != null && go.name.Equals(Btn_NoExitGame.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIPromptboxView_Btn_NoExitGame);
            return;
        }
        else if (Btn_ExitBureau != null && go.name.Equals(Btn_ExitBureau.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIPromptboxView_Btn_ExitBureau);
            return;
        }

        else if (Btn_NoExitBureau != null && go.name.Equals(Btn_NoExitBureau.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIPromptboxView_Btn_NoExitBureau);
            return;
        }
    }

    
    /// <summary>
    /// 根据类型初始化操作
    /// </summary>
    public void InitType(int type)
    {
        // Type 0 shows the ExitGame panel and type 1 shows the ExitBureau panel; any other value
        // leaves both panels as they were.
        if (type == 0)
        {
            ExitGame.SetActive(true);
            ExitBureau.SetActive(false);
        }
        else if (type == 1)
        {
            ExitGame.SetActive(false);
            ExitBureau.SetActive(true);
        }
    }

    protected override void OnOpen()
    {
        
    }

    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
    }


}
