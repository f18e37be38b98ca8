/*
 * Eagerly created singleton that manages radar hint arrows. CreatRadarHint instantiates a UI
 * prefab under the center container. The prefab is loaded through ResourceManager only while
 * objRes is null. Each instance is paired with a new RadarHintBehaviour and added to
 * _HintBehaviours. Update ticks every behaviour. OnDestroyObjRadarHint removes one player's hints,
 * and UnLoad destroys all of them, sets the list to null and releases one reference on the prefab.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 雷达箭头控制对象
/// </summary>
public class RadarHintMgr
{

    private GameObject objRes;

    public List<RadarHintBehaviour> _HintBehaviours = new List<RadarHintBehaviour>();

    private string objResName = "Item";


    private static readonly RadarHintMgr s_Insance = new RadarHintMgr();
    public static RadarHintMgr Instance
    {
        get { return s_Insance; }
    }

    public void CreatRadarHint(GameObject _curObj, int playerId, int team)
    {
        if (objRes == null)
        {
            // Caching the prefab means ResourceManager counts only one reference per load, which
            // matches the single DeleteResource in UnLoad.
            objRes = ResourceManager.LoadResource(ResourceManager.ResourceType.ResourceType_UI, objResName) as GameObject;
        }
        // Rebuilt here because UnLoad sets the list to null.
        if (_HintBehaviours == null)
        {
            _HintBehaviours = new List<RadarHintBehaviour>();
        }
        GameObject tempRadarHintObj = GameObject.Instantiate(objRes) as GameObject;
        tempRadarHintObj.transform.parent = UISceneViewBase.Insance.Container_Center;
        tempRadarHintObj.transform.localRotation = Quaternion.identity;
        tempRadarHintObj.transform.localScale = Vector3.one;
        tempRadarHintObj.transform.position = Vector3.one;
        // The name includes the player id, for example "RadarHint12".
        tempRadarHintObj.name = "RadarHint" + playerId;

        RadarHintBehaviour radarHintBehaviour = new RadarHintBehaviour();
        if (radarHintBehaviour != null)
        {
            radarHintBehaviour.SetData(_curObj, tempRadarHintObj, team, playerId);
            _HintBehaviours.Add(radarHintBehaviour);
        }

    }

    public void Update()
    {
        // Also covers the period after UnLoad, when the list is null.
        if (_HintBehaviours == null || _HintBehaviours.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < _HintBehaviours.Count; i++)
        {
            _HintBehaviours[i].OnUpdate();
        }

    }

    /// <summary>
    /// Destroys the hint objects and drops the behaviours registered for playerId, walking
    /// backwards so a second hint for the same id is not skipped.
    /// </summary>
    public void OnDestroyObjRadarHint(int playerId)
    {
        if (_HintBehaviours == null)
        {
            return;
        }
        // Iterating backwards keeps the indexes still to be visited valid while entries are
        // removed.
        for (int i = _HintBehaviours.Count - 1; i >= 0; i--)
        {
            if (_HintBehaviours[i].playerID == playerId)
            {
                GameObject.Destroy(_HintBehaviours[i].RadarHintObj);
                _HintBehaviours.Remove(_HintBehaviours[i]);                
            }
        }
       
    }


    public void UnLoad()
    {
        if (_HintBehaviours != null)
        {
            for (int i = _HintBehaviours.Count - 1; i >= 0; i--)
            {
                // Entries whose object is already gone are skipped here but are still dropped by
                // the Clear that follows.
                if (_HintBehaviours[i].RadarHintObj != null)
                {
                    GameObject.Destroy(_HintBehaviours[i].RadarHintObj);
                    _HintBehaviours.Remove(_HintBehaviours[i]);
                }
            }
            _HintBehaviours.Clear();
            _HintBehaviours = null;
        }
        objRes = null;
        // Releases the single reference taken when the prefab was loaded, so a later
        // CreatRadarHint loads it again.
        ResourceManager.DeleteResource(objResName);
    }

}
