/*
 * Sets up the main city scene. On start it shows one background texture, advancing the shared
 * index for the next visit, and opens the loading window.
 */
using UnityEngine;
using System.Collections;

public class UISceneMainCityCtrl : UISceneViewBase
{
    public UISceneMainCityCtrl()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();
        // 场景背景图
        int length = BgTextures.Length;
        // The index wraps to 0 once it reaches the texture count: with 3 textures, successive
        // visits show 0, 1, 2, 0.
        if (GlobalDataMgr.Instance._MainCityIndex >= length)
        {
            GlobalDataMgr.Instance._MainCityIndex = 0;
        }
        for (int i = 0; i < length; i++)
        {
            GameObject obj = BgTextures[i].gameObject;
            if (GlobalDataMgr.Instance._MainCityIndex == i)
            {
                obj.SetActive(true);
            }
            else
            {
                obj.SetActive(false);
            }
        }
        // Incremented after use, so the stored index can equal the count until the next visit
        // wraps it.
        GlobalDataMgr.Instance._MainCityIndex++;

        CoreGame.Instance._bSpecialExit = false;
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UILoadingView);
    }

    private IEnumerator OpenLogOnWindow()
    {
        yield return new WaitForSeconds(0.2f);
        CoreGame.Instance._bSpecialExit = false;

        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UILoadingView);
    }
}
