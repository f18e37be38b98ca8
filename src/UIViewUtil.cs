/*
 * Opens and closes window prefabs inside the current UI scene and tracks instantiated ones by
 * asset id. OpenWindow loads a prefab only when its id is not already registered. LoadUICallback
 * then instantiates it, mounts it under the scene's center container, registers it, links a pop-up
 * window to the last main window, opens it and passes the object to the caller. OnClose and
 * OnCloseAll destroy window objects and release their resources. SwitchScene only clears the
 * records and destroys nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class UIViewUtil : UISingleton<UIViewUtil>
{
    /// <summary>
    /// This field holds the last main or main-pop window opened. A new main-pop window records it
    /// as its previous window.
    /// </summary>
    private UIASSETS_ID LastAssetsID;

    public UISceneViewBase CurrentUIScene;

    //存储已实例化的UI界面
    private Dictionary<UIASSETS_ID, UIWindowViewBase> ViewDictionary = new Dictionary<UIASSETS_ID, UIWindowViewBase>();

    //存储已打开的界面
    public LinkedList<UIASSETS_ID> linkedWindows = new LinkedList<UIASSETS_ID>();

    //切换场景
    public void SwitchScene()
    {
        ViewDictionary.Clear();
        linkedWindows.Clear();
    }

    //打开界面
    public void OpenWindow(UIASSETS_ID Assets_ID, Action<GameObject> OnCallBack)
    {
        if (Assets_ID == UIASSETS_ID.UIASSETS_ID_None)
        {
            return;
        }

        // An id that is already registered is ignored, so reopening an open window neither
        // duplicates it nor calls OnCallBack.
        if (!ViewDictionary.ContainsKey(Assets_ID))
        {
            GameObject ab = ResourceManager.LoadResource(ResourceManager.ResourceType.ResourceType_UI, Assets_ID.ToString()) as GameObject;
            // The load is synchronous, and its result goes straight to LoadUICallback.
            LoadUICallback(ab, new ParamData(Assets_ID),OnCallBack);
        }
    }

    void LoadUICallback(UnityEngine.Object bundle, ParamData data,Action<GameObject> OnCallBack)
    {
        // Each early exit skips registration and OnCallBack, so the caller never learns the window
        // exists.
        if (bundle == null)
        {
            return;
        }

        GameObject res = UnityEngine.Object.Instantiate(bundle) as GameObject;
        if (res == null)
        {
            return;
        }

        res.transform.SetMountPoint(CurrentUIScene.Container_Center);

        UIWindowViewBase winBase = res.GetComponent<UIWindowViewBase>();
        if (winBase == null)
        {
            return;
        }

        ViewDictionary.Add(data.UI_Asset_ID, winBase);
        winBase.SetUIASSETSID(data.UI_Asset_ID);

        if (winBase.ViewGrade == UIViewGrade.mainpop)
        {
            // The previous window is read before LastAssetsID moves to this window. It is null if
            // that id has no registered window.
            winBase.SetPreUIASSETSID(GetUIViewPop(LastAssetsID));

            if (LastAssetsID != data.UI_Asset_ID)
            {
                LastAssetsID = data.UI_Asset_ID;
            }
            
        }

        if (winBase.ViewGrade == UIViewGrade.main)
        {
            LastAssetsID = data.UI_Asset_ID;
        }

        winBase.Open();

        // Ids ordered after UIASSETS_ID_Lobby play the open sound, while Lobby and earlier ids
        // stay silent.
        if (data.UI_Asset_ID > UIASSETS_ID.UIASSETS_ID_Lobby)
            SoundTools.PlaySound(SOUND_ID.SOUND_ID_OPENUI);

        if (OnCallBack != null)
        {
            OnCallBack(res);
        }
    }

    UIWindowViewBase GetUIViewPop(UIASSETS_ID Assets_ID)
    {
        if (ViewDictionary.ContainsKey(Assets_ID))
        {
            return ViewDictionary[Assets_ID];
        }

        return null;
    }

    //关闭界面
    public void OnClose(UIASSETS_ID Assets_ID)
    {
        if (ViewDictionary.ContainsKey(Assets_ID))
        {
            if (Assets_ID > UIASSETS_ID.UIASSETS_ID_Lobby)
                SoundTools.PlaySound(SOUND_ID.SOUND_ID_CLOSEUI);
            OnDestroyView(ViewDictionary[Assets_ID]);
            ViewDictionary.Remove(Assets_ID);
        }
    }

    //关闭所有界面
    public void OnCloseAll()
    {
        // The values are copied to a list first, because removing entries from the dictionary
        // while enumerating it would throw.
        List<UIWindowViewBase> tempList = ViewDictionary.Values.ToList<UIWindowViewBase>();
        for (int i = 0; i < tempList.Count; i++)
        {
            // Main-grade windows stay open; every other grade is destroyed and unregistered.
            if (tempList[i].ViewGrade == UIViewGrade.main)
            {
                continue;
            }
            OnDestroyView(tempList[i]);
            ViewDictionary.Remove(tempList[i].CurrUIASSETS_ID);
        }
    }

    //关闭界面
    void OnDestroyView(UIWindowViewBase windowBase)
    {
        UnityEngine.Object.Destroy(windowBase.gameObject);
        // The resource is released under the same name string that OpenWindow used to load it.
        ResourceManager.DeleteResource(windowBase.CurrUIASSETS_ID.ToString());
    }
}
