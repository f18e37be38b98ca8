/*
 * Holds a player level table row and manages treasure box pickups. TreasureBoxManager loads one
 * prefab per box config asynchronously and keeps one pooled instance per server box id. It parks
 * hidden boxes far off at (10000, 10000, 10000) and moves scheduled boxes to their server
 * positions from Update. TreasureBox reports a pickup by the local player's car to the server and
 * plays its effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Row of the userlevel table keyed by level. The battle reward screen prints addgold as a
/// percentage.
/// </summary>
public class UserLevelData : ITableItem
{
    public int level;
    public int exp;
    public int addgold;
    public int gold;
    public int diamond;
    public int material;

    public int Key()
    {
        return level;
    }
}

public class UserLevelConfigManager : TableManager<UserLevelData, UserLevelConfigManager>
{
    public override string TableName()
    {
        return "userlevel";
    }
}

public class TreasureBox : MonoBehaviour
{
    public int _id;


    public void OnTriggerEnter(Collider col)
    {
        // The car is looked up on the collider's parent. Colliders with no parent, or with no
        // CarEvent on the parent, are ignored.
        if (col.transform != null && col.transform.parent != null)
        {
            CarEvent car = col.transform.parent.GetComponent<CarEvent>();
            if (car != null)
            {
                // The pickup is sent and the effect played when the car is the local player's or
                // is owned by the local player. The sound plays only for the player's own car.
                if (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(car.m_CarBehaviour.playerId) || CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(car.m_CarBehaviour.ownerid))
                {
                    ZalviTix.NetRequest.Send_EatTreasureBoxItem_Msg(car.m_CarBehaviour.playerId, _id);
                    //播放效果
                    CoreGame.Instance.GameLogicInstance.GetCar(car.m_CarBehaviour.playerId).PlayEffect(LoadEffectType.effect_chixiangzi.ToString(), 2);

                }
                if (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(car.m_CarBehaviour.playerId))
                {
                    //播放声音
                    SoundTools.PlaySound(SOUND_ID.SOUND_ID_CreateBuff);
                }
                // Cars that have an AI operation also receive the contact through
                // OnTriggerEnterGemstone.
                if (car.m_CarBehaviour.m_CarAIOperation != null)
                {
                    car.m_CarBehaviour.OnTriggerEnterGemstone(col);
                }
            }
        }
    }

}


/// <summary>
/// One scheduled reveal. Once endtime has passed, Update moves the box to _pos and sets bactive.
/// bpro is not read here.
/// </summary>
public class TreasureBoxData
{
    public float endtime;
    public GameObject _TreasureBox;
    public bool bactive;
    public bool bpro;
    public Vector3 _pos;
}

public class TreasureBoxManager
{

    /// <summary>
    /// Prefabs keyed by config ID, filled as asset loads complete. The field is null after UnLoad
    /// until LoadTreasureBoxResourceTemlate recreates it.
    /// </summary>
    private Dictionary<int, Object> _TreasureBoxResourceTemplates = new Dictionary<int, Object>();
    /// <summary>
    /// Pool of box instances keyed by server box id, reused across updates.
    /// </summary>
    private Dictionary<int, GameObject> _TreasureBoxs;
    /// <summary>
    /// Boxes waiting to be revealed. Entries leave the list once shown.
    /// </summary>
    public List<TreasureBoxData> _TreasureBoxDatas = new List<TreasureBoxData>();
    public Action OnLoadFinishCallBack;

    public TreasureBoxManager()
    {
        _TreasureBoxs = new Dictionary<int, GameObject>();
    }

    /// <summary>
    /// Created on the first call to Instance.
    /// </summary>
    static TreasureBoxManager instance = null;
    public static TreasureBoxManager Instance()
    {
        if (instance == null)
        {
            instance = new TreasureBoxManager();
        }
        return instance;
    }

    public int GetTreasureBoxNum()
    {
        return SingletonTable<TreasureBoxConfigManager>.Instance.GetAllItem().Length;
    }

    public void LoadTreasureBoxResourceTemlate()
    {
        if (null == _TreasureBoxResourceTemplates)
        {
            _TreasureBoxResourceTemplates = new Dictionary<int, Object>();
        }
        TreasureBoxConfigData[] tank_configs = SingletonTable<TreasureBoxConfigManager>.Instance.GetAllItem();
        if (tank_configs == null || tank_configs.Length == 0)
            return;

        for (int i = 0; i < tank_configs.Length; ++i)
        {
            // Loads complete asynchronously, and a box type can only be spawned after its callback
            // has stored the prefab.
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, tank_configs[i].resname, LoadTreasureBoxResourcesTemlateCallBack, new ParamData(tank_configs[i].ID, tank_configs.Length));
        }
    }

    void LoadTreasureBoxResourcesTemlateCallBack(UnityEngine.Object obj, ParamData param)
    {
        if (obj == null)
            return;

        if (null == _TreasureBoxResourceTemplates)
            return;

        // Dictionary.Add throws if the same config ID arrives twice without an UnLoad in between.
        _TreasureBoxResourceTemplates.Add(param.iParam, obj);
    }
    
    private void DeleteTemplates()
    {
        if (null == _TreasureBoxResourceTemplates || _TreasureBoxResourceTemplates.Count == 0)
            return;

        TreasureBoxConfigData[] tank_configs = SingletonTable<TreasureBoxConfigManager>.Instance.GetAllItem();
        if (tank_configs == null || tank_configs.Length == 0)
            return;

        for (int i = 0; i < tank_configs.Length; ++i)
        {
            // Unloads each configured bundle by its resname.
            AssetInfoMgr.Instance.DeleteAssetBundle(tank_configs[i].resname, true);
        }
    }


    /// <summary>
    /// Replaces the pending reveals with this list. A null or empty list returns early and keeps
    /// the previous schedule. Items whose prefab has not loaded yet are skipped.
    /// </summary>
    public void UpdateTreasureBoxLst(treasureboxdata[] items,int type)
    {
        if (items == null || items.Length == 0)
            return;
        _TreasureBoxDatas.Clear();
        for (int i = 0; i < items.Length; i++)
        {
            GameObject go = null;
            if (_TreasureBoxResourceTemplates.ContainsKey(items[i].resourceid))
            {
                if (_TreasureBoxs.ContainsKey(items[i].id))
                {
                    // A reused box is parked first, so it stays hidden until its reveal time.
                    _TreasureBoxs[items[i].id].transform.position = new Vector3(10000, 10000, 10000);
                    TreasureBoxData _data = new TreasureBoxData();
                    _data._pos = new Vector3(items[i].pos_x, items[i].pos_y, items[i].pos_z);
                    _data._TreasureBox = _TreasureBoxs[items[i].id];
                    // Reveals are staggered by list position. With dealy at 0.5, the item at index
                    // 2 appears 1 s after the call.
                    _data.endtime = Time.realtimeSinceStartup + dealy * i;
                    _data.bactive = false;
                    _TreasureBoxDatas.Add(_data);

                }
                else
                {
                    go = Object.Instantiate(_TreasureBoxResourceTemplates[items[i].resourceid]) as GameObject;
                    go.name = items[i].id.ToString();
                    TreasureBox _pro = go.GetComponent<TreasureBox>();
                    _pro._id = items[i].id;
                    _TreasureBoxs.Add(items[i].id, go);
                    go.transform.position = new Vector3(10000, 10000, 10000);
                    // With type 1, a new box is created and pooled but not scheduled, so it stays
                    // parked until a later update reuses it.
                    if (type != 1)
                    {
                        TreasureBoxData _data = new TreasureBoxData();
                        _data._TreasureBox = _TreasureBoxs[items[i].id];
                        _data.endtime = Time.realtimeSinceStartup + dealy * i;
                        _data.bactive = false;
                        _TreasureBoxDatas.Add(_data);
                        // New boxes, like reused ones, take the y sent by the server.
                        _data._pos = new Vector3(items[i].pos_x, items[i].pos_y, items[i].pos_z);
                    }
                }
            }
        }

    }
    /// <summary>
    /// Seconds between consecutive reveals.
    /// </summary>
    float dealy = 0.5f;

    /// <summary>
    /// TreasureBoxManager is not a MonoBehaviour, so boxes appear only when something calls this
    /// method. Each box that is due moves to its position and is dropped from the pending list.
    /// </summary>
    public void Update()
    {
        if (_TreasureBoxDatas == null || _TreasureBoxDatas.Count <= 0)
            return;

        for (int i = 0; i < _TreasureBoxDatas.Count; i++)
        {
            if (Time.realtimeSinceStartup > _TreasureBoxDatas[i].endtime && !_TreasureBoxDatas[i].bactive)
            {
                _TreasureBoxDatas[i]._TreasureBox.transform.position = _TreasureBoxDatas[i]._pos;
                _TreasureBoxDatas[i].bactive = true;
                _TreasureBoxDatas.Remove(_TreasureBoxDatas[i]);
            }
        }
    }


    public void RemoveItem(int id)
    {
        if (_TreasureBoxs == null || _TreasureBoxs.Count == 0)
            return;
        if (_TreasureBoxs.ContainsKey(id))
        {
            // Parks the box instead of destroying it, so a later update can reuse the same id.
            _TreasureBoxs[id].transform.position = new Vector3(10000, 10000, 10000);
        }
    }

    private void Delete()
    {
        if (_TreasureBoxs == null || _TreasureBoxs.Count == 0)
            return;
        // Works on a copy of the values, then clears the pool once every instance has been
        // destroyed.
        List<GameObject> respawnpointEffect = _TreasureBoxs.Values.ToList();
        for (int i = 0; i < respawnpointEffect.Count; i++)
        {
            // Skips entries already destroyed; the remaining boxes are still destroyed and the
            // pool is cleared.
            if (respawnpointEffect[i] == null)
                continue;
            respawnpointEffect[i].SetActive(false);
            Object.Destroy(respawnpointEffect[i]);
        }
        respawnpointEffect.Clear();
        respawnpointEffect = null;
        _TreasureBoxs.Clear();
    }

    public void UnLoad()
    {
        // Tear-down order is instances first, then bundles, then the pending list and the
        // templates.
        Delete();

        // When the templates are already null, no bundles are unloaded and the pending list is
        // left as it is.
        if (null == _TreasureBoxResourceTemplates)
            return;
        DeleteTemplates();
        _TreasureBoxDatas.Clear();
        _TreasureBoxResourceTemplates.Clear();
        _TreasureBoxResourceTemplates = null;
    }

    public Dictionary<int, GameObject> getTreasureBoxs()
    {
        // Returns the pool itself, so callers see later changes and their own changes affect the
        // manager.
        return _TreasureBoxs;
    }
}
