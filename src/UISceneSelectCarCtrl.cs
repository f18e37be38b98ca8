/*
 * Opens the car selection window 0.2 seconds after the scene starts, through a coroutine started
 * in OnStart.
 */
using UnityEngine;
using System.Collections;

public class UISceneSelectCarCtrl : UISceneViewBase
{
    public UISceneSelectCarCtrl()
    {
    }
    protected override void OnStart()
    {
        base.OnStart();
        StartCoroutine(OpenLogOnWindow());
    }
    private IEnumerator OpenLogOnWindow()
    {
        yield return new WaitForSeconds(0.2f);

        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIRoleCarSelectView);
    }
}
