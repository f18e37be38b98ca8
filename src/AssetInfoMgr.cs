using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads game assets by type and name from Resources at CommonDefines.GetPathName(type) + name, e.g.
/// "effect/effect_warning", "car/" + a car's resource_name, "sound/" + a sound row's resource.
/// Loads are asynchronous: a request is served on the next Update, in request order, and its
/// callback gets the asset. Sounds and music load as AudioClip, Tex and Icon as Texture, the rest
/// as GameObject. Loaded assets stay cached by path until DeleteAssetBundle frees the name or
/// UnLoadAssetsEquipment frees the whole type.
/// </summary>
public class AssetInfoMgr
{
    public static readonly AssetInfoMgr Instance = new AssetInfoMgr();

    private class Request
    {
        public EAssetType type;
        public string name;                 // null for a whole-type (equipment) request
        public LoadAssetCallBack callBack;
        public ParamData param;
        public Action equipped;
    }

    private List<Request> m_Requests = new List<Request>();
    private Dictionary<string, UnityEngine.Object> m_Assets = new Dictionary<string, UnityEngine.Object>();

    public void LoadAsset(EAssetType type, string name, LoadAssetCallBack callBack, ParamData param = null)
    {
        m_Requests.Add(new Request { type = type, name = name, callBack = callBack, param = param });
    }

    /// <summary>
    /// Readies the type's group (bundle CommonDefines.GetAssetBundleName(type)). Resources needs no
    /// bundle read first, so its assets load one by one as asked; the callback runs on the next
    /// Update, after the loads asked before it.
    /// </summary>
    public void LoadAssetsEquipment(EAssetType type, Action callBack = null)
    {
        m_Requests.Add(new Request { type = type, equipped = callBack });
    }

    /// <summary>
    /// Closes the type's group and frees every cached asset of that type.
    /// </summary>
    public void UnLoadAssetsEquipment(EAssetType type)
    {
        string folder = CommonDefines.GetPathName(type);
        foreach (string path in new List<string>(m_Assets.Keys))
            if (path.StartsWith(folder))
                m_Assets.Remove(path);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Frees the cached asset of this name whatever its type; with unloadAll the engine also drops
    /// what nothing uses any more.
    /// </summary>
    public void DeleteAssetBundle(string name, bool unloadAll)
    {
        foreach (string path in new List<string>(m_Assets.Keys))
            if (path.Substring(path.IndexOf('/') + 1) == name)
                m_Assets.Remove(path);
        if (unloadAll)
            Resources.UnloadUnusedAssets();
    }

    public void Update()
    {
        if (m_Requests.Count == 0)
            return;
        // Requests made by the callbacks below wait for the next Update.
        List<Request> requests = m_Requests;
        m_Requests = new List<Request>();
        for (int i = 0; i < requests.Count; i++)
        {
            Request req = requests[i];
            if (req.name == null)
            {
                if (req.equipped != null)
                    req.equipped();
            }
            else if (req.callBack != null)
                req.callBack(Load(req.type, req.name), req.param);
        }
    }

    private UnityEngine.Object Load(EAssetType type, string name)
    {
        string path = CommonDefines.GetPathName(type) + name;
        UnityEngine.Object asset;
        if (!m_Assets.TryGetValue(path, out asset))
        {
            asset = Resources.Load(path, AssetClass(type));
            m_Assets.Add(path, asset);
        }
        return asset;
    }

    private static Type AssetClass(EAssetType type)
    {
        switch (type)
        {
            case EAssetType.EAssetType_Sound:
            case EAssetType.EAssetType_Music:
                return typeof(AudioClip);
            case EAssetType.EAssetType_Tex:
            case EAssetType.EAssetType_Icon:
                return typeof(Texture);
        }
        return typeof(GameObject);
    }
}
