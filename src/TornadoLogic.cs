/*
 * Lazily created singleton that allows one tornado at a time. Create loads the effect, and
 * LoadCallBack places it at the first waypoint with a TornadoEntity following the path. Destroy
 * removes the instance so a new one can be made, and UnLoad releases the asset bundle.
 */
using UnityEngine;
using System.Collections.Generic;

public class TornadoLogic
{
    public TornadoLogic() { }

    private static TornadoLogic s_Insance = null;
    public static TornadoLogic Instance
    {
        get
        {
            if (s_Insance == null)
            {
                s_Insance = new TornadoLogic();
            }
            return s_Insance;
        }
    }

    private List<Vector3> _posPath;
    GameObject obj;
    private bool _loading;

    string TornadoEffectName = "effect_longjuanfeng";
    public void Create(List<Vector3> _poss)
    {
        // obj is set only in the load callback, so a pending load is tracked separately.
        if (obj != null || _loading)
        {
            return;
        }
        _posPath = _poss;
        _loading = true;
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, TornadoEffectName, LoadCallBack, null);
    }

    public void LoadCallBack(UnityEngine.Object asset, ParamData param)
    {
        _loading = false;
        obj = UnityEngine.Object.Instantiate(asset) as GameObject;
        // The path needs at least one waypoint.
        obj.transform.position = _posPath[0];
        TornadoEntity TornadoEntity = obj.AddComponent<TornadoEntity>();
        TornadoEntity.SetPath(_posPath);
    }

    public void Destroy()
    {
        GameObject.Destroy(obj);
        // Cleared so the next Create is not refused.
        obj = null;
    }

    public void UnLoad()
    {
        AssetInfoMgr.Instance.DeleteAssetBundle(TornadoEffectName, true);
    }
}
