/*
 * Spawns a named effect through an asynchronous asset load and, once loaded, records it with its
 * spawn time and lifetime in one shared list. Update, called each frame from outside, destroys
 * expired effects and unloads their bundles.
 */
using UnityEngine;
using System.Collections.Generic;

public class XX_PlayUIEffectManager
{
    public class EffectData
    {
        public GameObject obj;
        /// <summary>
        /// Real-time stamp taken at spawn, not elapsed time.
        /// </summary>
        public float curTime;
        public float limitTime;
        public string szname;
    };

    List<EffectData> _objEffects = new List<EffectData>();

    static readonly XX_PlayUIEffectManager s_Insance = new XX_PlayUIEffectManager();
    public static XX_PlayUIEffectManager Instance
    {
        get
        {
            return s_Insance;
        }
    }

    public void PlayUIEffect(string name, float time, Vector3 pos)
    {
        ParamData param = new ParamData(name, time, pos, null);
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, name, LoadEffectCallBack, param);
    }

    void LoadEffectCallBack(Object asset, ParamData param)
    {
        EffectData data = new EffectData();
        data.obj = Object.Instantiate(asset) as GameObject;
        data.obj.transform.position = param.v;
        data.limitTime = param.fParam;
        data.szname = param.szParam;
        // realtimeSinceStartup ignores Time.timeScale, so effects still expire while the game is
        // paused.
        data.curTime = Time.realtimeSinceStartup;
        _objEffects.Add(data);
    }
    public void Update()
    {
        if (_objEffects.Count == 0)
        {
            return;
        }

        for (int i = 0; i < _objEffects.Count; i++)
        {
            // Example: spawned at 10.0 with limitTime 2, removed on the first Update after 12.0.
            if (Time.realtimeSinceStartup - _objEffects[i].curTime > _objEffects[i].limitTime)
            {
                GameObject.Destroy(_objEffects[i].obj);
                //资源卸载
                AssetInfoMgr.Instance.DeleteAssetBundle(_objEffects[i].szname, true);
                _objEffects.RemoveAt(i);
                // Stopping here removes at most one effect per frame, so several expired effects
                // are cleared over successive frames.
                break;
            }
        }
    }
};
