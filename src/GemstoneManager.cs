/*
 * Loads one prefab template per configured gemstone row, then creates, places, hides and destroys
 * gem objects from server data. LoadGemstoneResourceTemplate requests each asset and
 * LoadGemstoneAssetCallBack stores it. UpdateGemstoneLst skips any gem whose resourceid has no
 * stored template, so templates must be loaded first. Gem objects are only hidden when eaten, so a
 * later update with the same id reuses them. UnLoad removes the instances, then the bundles, then
 * the templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GemstoneManager
{
    /// <summary>
    /// Live gem objects keyed by gem id; entries remain after a gem is hidden and are removed only
    /// by Destroy.
    /// </summary>
    public Dictionary<int, GameObject> m_GemstoneLst;//<gemstone id,gameobj>
    /// <summary>
    /// Filled with param.iParam as key by the load callback, read by resourceid in
    /// UpdateGemstoneLst, and set to null by UnLoad.
    /// </summary>
    public Dictionary<int, GemResourceData> m_GemstoneTypeRessouceLst;//<type,Gemstone resource>

    public GemstoneManager()
    {
        m_GemstoneLst = new Dictionary<int, GameObject>();
        m_GemstoneTypeRessouceLst = new Dictionary<int, GemResourceData>();
    }

    private static GemstoneManager instance = null;

    public static GemstoneManager Instance()
    {
        if (instance == null)
        {
            instance = new GemstoneManager();
        }
        return instance;
    }

    public class GemResourceData
    {
        public UnityEngine.Object obj;
        public int type;
    }

    public int GetGemstioneNum()
    {
        return SingletonTable<GemstoneDataManager>.Instance.GetAllItem().Length;
    }

    public void LoadGemstoneResourceTemplate()
    {
        if (m_GemstoneTypeRessouceLst == null)
        {
            m_GemstoneTypeRessouceLst = new Dictionary<int, GemResourceData>();
        }
        GemstoneData[] lst = SingletonTable<GemstoneDataManager>.Instance.GetAllItem();
        // With no config rows nothing is requested and the dictionary keeps its current contents.
        if (lst == null || lst.Length == 0)
        {
            return;
        }

        for (int i = 0; i < lst.Length; i++)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, lst[i].Res_name, new LoadAssetCallBack(LoadGemstoneAssetCallBack), new ParamData(lst[i].ID, lst[i].Type, i, lst.Length));
        }
    }

    void LoadGemstoneAssetCallBack(UnityEngine.Object obj, ParamData param)
    {
        // After UnLoad the dictionary is null, so load results arriving later are dropped.
        if (m_GemstoneTypeRessouceLst == null)
        {
            return;
        }
        GemResourceData temp = new GemResourceData();
        temp.obj = obj;
        temp.type = param.iParam2;

        // Dictionary.Add throws on a repeated key, for example when templates are loaded twice
        // without an UnLoad in between.
        m_GemstoneTypeRessouceLst.Add(param.iParam, temp);
    }

    public void UpdateGemstoneLst(gemstonedata[] gemstoneLst, int type=0) //type :0 refresh 1:add 
    {
        if (gemstoneLst == null || gemstoneLst.Length == 0)
        {
            return;
        }

        for (int i = 0; i < gemstoneLst.Length;i++ )
        {
            // Once templates are unloaded the whole loop stops, not just this entry.
            if (m_GemstoneTypeRessouceLst == null)
            {
                break;
            }
            GameObject gemstone = null;
            if (m_GemstoneTypeRessouceLst.ContainsKey(gemstoneLst[i].resourceid))
            {
                // A known id is shown again and moved rather than instantiated a second time.
                if (m_GemstoneLst.ContainsKey(gemstoneLst[i].id))
                {
                    m_GemstoneLst[gemstoneLst[i].id].SetActive(true);
                    m_GemstoneLst[gemstoneLst[i].id].transform.position = new Vector3(gemstoneLst[i].pos_x, gemstoneLst[i].pos_y,
                        gemstoneLst[i].pos_z);
                }
                else
                {
                    // The config row supplies only the object name; the prefab must carry a
                    // Gemstone component to receive the id and type.
                    GemstoneData data = SingletonTable<GemstoneDataManager>.Instance.GetItem(gemstoneLst[i].resourceid);
                    gemstone = GameObject.Instantiate(m_GemstoneTypeRessouceLst[gemstoneLst[i].resourceid].obj) as GameObject;
                    gemstone.name = data.Type.ToString();
                    // New gems are placed at the full x, y, z position, like reused ones.
                    gemstone.transform.position =new Vector3(gemstoneLst[i].pos_x, gemstoneLst[i].pos_y,
                        gemstoneLst[i].pos_z);
                    Gemstone gem = gemstone.GetComponent<Gemstone>();
                    gem._id = gemstoneLst[i].id;
                    gem.m_GemstoneType =(GemstoneType)gemstoneLst[i].resourceid;
                    m_GemstoneLst.Add(gemstoneLst[i].id, gemstone);
                }
            }
        }
    }

    /// <summary>
    /// 宝石被吃掉了
    /// </summary>
    /// <param name="gemstoneid"></param>
    public void DeleteGemstoneItem(int gemstoneid)
    {
        if (m_GemstoneLst == null)
        {
            return;
        }
        if (m_GemstoneLst.ContainsKey(gemstoneid))
        {
            // Only hidden, so UpdateGemstoneLst can reuse it; an unknown id is ignored.
            m_GemstoneLst[gemstoneid].SetActive(false);
        }
    }

    private void Destroy()
    {
        if (m_GemstoneLst == null || m_GemstoneLst.Count == 0)
        {
            return;
        }
        List<GameObject> lst = m_GemstoneLst.Values.ToList<GameObject>();
        for (int i = 0; i < lst.Count; i++)
        {
            // A destroyed Unity object compares equal to null, so objects already destroyed
            // elsewhere are skipped.
            if (lst[i] == null)
            {
                continue;
            }
            lst[i].SetActive(false);
            GameObject.Destroy(lst[i]);
        }
        lst.Clear();
        lst = null;
        m_GemstoneLst.Clear();
    }

    private void DeleteTemplates()
    {
        if (m_GemstoneTypeRessouceLst == null)
        {
            return;
        }
        GemstoneData[] lst = SingletonTable<GemstoneDataManager>.Instance.GetAllItem();
        if (lst == null || lst.Length == 0)
        {
            return;
        }
        for (int i = 0; i < lst.Length; i++)
        {
            AssetInfoMgr.Instance.DeleteAssetBundle(lst[i].Res_name, true);
        }
    }

    public void UnLoad()
    {
        // After this, LoadGemstoneResourceTemplate must run again before any gem can be created.
        Destroy();
        if (m_GemstoneTypeRessouceLst == null)
        {
            return;
        }
        DeleteTemplates();
        m_GemstoneTypeRessouceLst.Clear();
        m_GemstoneTypeRessouceLst = null;
    }
}
