/*
 * Battle scene controller that opens the loading window on start and then, after a 0.2-second
 * coroutine delay, calls OpenWindow.
 */
using UnityEngine;
using System.Collections;

public class UISceneBattleCtrl : UISceneViewBase
{
    protected override void OnStart()
    {
        base.OnStart();

        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UILoadingView);
        
        StartCoroutine(OpenLogOnWindow());
    }

    private IEnumerator OpenLogOnWindow()
    {
        yield return new WaitForSeconds(0.2f);
        OpenWindow();
    }

    private void OpenWindow()
    {
    }
}
