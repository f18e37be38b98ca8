/*
 * Tracks time bombs by server id, loads their models and turns server state changes into a
 * countdown or an explosion. Create registers an empty boomData before the asynchronous load;
 * LoadCallBack fills it in and attaches a TimeBoomEntity. ChangeState 1 shows the timer effect and
 * countdown, 2 explodes the bomb and removes its entry, and RecPos moves a bomb from server sync.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeBombLogic
{
    string _boomName = "dingshizhadan";
    string _boomboomName = "effect_zhadanbaozha";
    string _boomTimerName = "effect_zhadanjihuo";
    Dictionary<int, boomData> _items = new Dictionary<int, boomData>();

    private static TimeBombLogic s_Insance = null;
    public static TimeBombLogic Instance
    {
        get
        {
            if (s_Insance == null)
            {
                s_Insance = new TimeBombLogic();
            }
            return s_Insance;
        }
    }

    public void Create(int id, Vector3 pos)
    { 
        // A repeat Create for a bomb whose model is still loading is dropped.
        if(_items.ContainsKey(id))
        {
            if (_items[id]._boomEntity== null)
            {
                return;
            }
            _items[id]._boomEntity.transform.position = pos;
        }
        else
        {
            boomData data = new boomData();
            // Registered before loading so that a second Create for this id does not start another
            // load.
            _items.Add(id, data);
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, _boomName, LoadCallBack, new ParamData(id,pos));
        }
        
    }


    public void LoadCallBack(UnityEngine.Object asset, ParamData param){
        
        GameObject carGameObject = UnityEngine.Object.Instantiate(asset) as GameObject;
        carGameObject.transform.position = param.v;
        TimeBoomEntity  timeEntity= carGameObject.AddComponent<TimeBoomEntity>();
        // The id lets the entity report collisions and positions to the server under this bomb.
        timeEntity.ID = param.iParam;
        // The entry may have been removed by an explosion before the load finished; the
        // instantiated object is then destroyed at once.
        if (_items.ContainsKey(param.iParam))
        {
            _items[param.iParam]._boomEntity = carGameObject;
        }
        else
        {
            UnityEngine.Object.Destroy(carGameObject);
        }
    }


    /// <summary>
    /// 1 激活,2 删除
    /// </summary>
    /// <param name="id"></param>
    /// <param name="state"></param>
    public void ChangeState(int id, int state)
    {
        // Activation needs a loaded model; the timer effect and countdown are attached to the
        // bomb's transform.
        if (state == 1)
        {
            boomData item = findObj(id);
            if (item == null || item._boomEntity == null)
            {
                return;
            }
            EffectMgr.Instance().PlayBattleEffect(
                _boomTimerName,
                item._boomEntity.transform,
                10, 
                null,
                null);
            FlutterCharacter.Instance.AddCountDownText(item._boomEntity.transform, 1, 10);
        }
        else if (state == 2)
        {
            DeleteItem(id);
        }
    }

    void LoadboomTimeCallBack(UnityEngine.Object asset, ParamData param)
    {
        // Parents the loaded object under param.Obj with identity local position, rotation and
        // scale.
        GameObject carGameObject = UnityEngine.Object.Instantiate(asset) as GameObject;
        carGameObject.transform.parent = param.Obj.transform;
        carGameObject.transform.localPosition = Vector3.zero;
        carGameObject.transform.localEulerAngles = Vector3.zero;
        carGameObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 接收时间炸弹的服务端同步
    /// </summary>
    /// <param name="id"></param>
    /// <param name="x"></param>
    /// <param name="z"></param>
    public void RecPos(int id,float x, float z)
    {
        boomData item = findObj(id);
        if (item == null)
        {
            return;
        }
        GameObject obj = item._boomEntity;
        if (null == obj)
        {
            return;
        }
        // Height is fixed at 0.1; only x and z are synced.
        obj.transform.position = new Vector3(x, 0.1f, z);
    }

    boomData findObj(int id)
    {
        if (_items.ContainsKey(id))
        {
            return _items[id];
        }
        return null;
    }


    //Destroy
    public void Destroy()
    {
        // Unloads the bomb bundle and forgets all entries.
        AssetInfoMgr.Instance.DeleteAssetBundle(_boomName, true);
        _items.Clear();
    }

    public class boomData
    { 
        public GameObject _boomEntity;
        public int _timerID;
    }

    void DeleteItem(int id)
    {
        if (_items == null || _items.Count == 0)
        {
            return;
        }
        if (_items.ContainsKey(id))
        {
            // No effect plays for a bomb still loading; removing its entry makes LoadCallBack
            // discard the object when it arrives.
            if (_items[id]._boomEntity == null)
            {
                _items.Remove(id);
                return;
            }
            // The explosion plays at the bomb's last position before the object is destroyed.
            PlayBloomBloomEffect(_items[id]._boomEntity.transform.position);
            UnityEngine.Object.Destroy(_items[id]._boomEntity);
            _items.Remove(id);
        }
    }

    void PlayBloomBloomEffect(Vector3 pos)
    {
        EffectMgr.Instance().PlayBattleEffect(_boomboomName, pos, 2, null, null);
    }
}
