/*
 * Keeps one red-dot marker per UI object in a static map shared by all callers. AddRedDot loads
 * the red dot prefab synchronously and instantiates it as a child at the target's top-right
 * corner. RemoveRedDot destroys the marker immediately and forgets the key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

    public class UIRedDotPromptMgr
    {
      
    #region 红点工具
    private static Dictionary<GameObject, GameObject> reddotDic = new Dictionary<GameObject, GameObject>();

    public static void LoadUICallback(UnityEngine.Object bundle, ParamData data)
    {
        if (null == bundle)
        {
            return;
        }
        GameObject _Asset = GameObject.Instantiate(bundle) as GameObject;
        GameObject key = data.Obj;
        // Dictionary.Add throws for a key that already has a dot. AddRedDot checks first, but
        // direct callers must check too.
        reddotDic.Add(key, _Asset);
        SetRedDotPosition(key, reddotDic[key]);
    }

    private static void OnLoadAssetRedRot(GameObject obj)
    {
        GameObject BaseMainMenu = ResourceManager.LoadResource(ResourceManager.ResourceType.ResourceType_UI, UIASSETS_ID.UI_RedDot.ToString().ToLower()) as GameObject;
        LoadUICallback(BaseMainMenu, new ParamData(obj));
    }

    public static void AddRedDot(GameObject obj)
    {
            if (reddotDic.ContainsKey(obj) == false)
            {
                OnLoadAssetRedRot(obj);
            }
    }

    public static void RemoveRedDot(GameObject obj)
    {
            if (reddotDic.ContainsKey(obj))
            {
                GameObject go = reddotDic[obj];
                reddotDic.Remove(obj);
                UnityEngine.Object.DestroyImmediate(go);
            }
    }

    private static void SetRedDotPosition(GameObject key, GameObject value)
    {
        value.transform.parent = key.transform;
        value.transform.localScale = Vector3.one;
        UIWidget wg = key.GetComponentInChildren<UIWidget>();
        Vector3[] vec = wg.localCorners;
        // NGUI orders localCorners bottom-left, top-left, top-right, bottom-right, so index 2 is
        // top-right, shifted 10 units inward. Depth 20 raises the dot above lower widgets.
        value.transform.localPosition = vec[2] - new Vector3(10, 10, 0);
        value.GetComponent<UIWidget>().depth = 20;
    }
    #endregion
}
