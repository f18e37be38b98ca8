/*
 * Logon scene controller. It waits for the logo view's finish callback, then shows the logo effect
 * and one randomly chosen background. After 3 seconds it hides the HealthAdvice object and opens
 * the login UI.
 */
using UnityEngine;
using System.Collections;

public class UISceneLogonCtrl : UISceneViewBase
{
    private GameObject _HealthAdvice;
    [SerializeField]
    private UILogoView m_UILogoView;
    [SerializeField]
    private GameObject effect_ui_logo;

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnStart()
    {
        base.OnStart();
        // The rest of the scene setup waits until UILogoView invokes this callback.
        m_UILogoView.OnFinishCallBack = OnFinishCallBack;
    }

    void OnFinishCallBack()
    {
        effect_ui_logo.SetActive(true);

        int maxidx = BgTextures.Length;
        // The integer Random.Range excludes its upper bound, so idx is a valid index: with 3
        // backgrounds it is 0, 1 or 2, and only that one stays active.
        int idx = Random.Range(0, maxidx);
        for (int i = 0; i < maxidx; ++i)
        {
            GameObject tempgo = BgTextures[i].gameObject;
            if (idx == i)
            {
                tempgo.SetActive(true);
            }
            else
            {
                tempgo.SetActive(false);
            }
        }
        // HealthAdvice must exist under Container_Center; if Find returns null, reading gameObject
        // throws.
        _HealthAdvice = Container_Center.transform.Find("HealthAdvice").gameObject;
        StartCoroutine(OpenLogOnWindow());
    }

    private IEnumerator OpenLogOnWindow()
    {
        yield return new WaitForSeconds(3f);
        _HealthAdvice.SetActive(false);
        OpenWindow();
    }

    private void OpenWindow()
    {
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UILoginUI);
    }
}
