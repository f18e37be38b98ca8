/*
 * Keeps one on-screen bar object per user id. A prefab is loaded once and cached, and each bar is
 * a clone of it, parented under the scene view's center container and stored in a dictionary keyed
 * by user id. Later calls show, hide, look up or destroy a bar by that id. UnLoad destroys every
 * bar, drops the cached prefab, deletes the loaded resource and sets the dictionary to null, which
 * is why the other methods check for null and creation rebuilds the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class HaemalStrandManager   {
    /// <summary>
    /// Cached prefab, loaded on the first creation and reused until UnLoad clears it; the next
    /// creation after an unload loads it again.
    /// </summary>
    private UnityEngine.Object objRes;
    private string HaemalStrandResName = "uihaemalstrand";
    private Dictionary<int, HaemalStrand> HaemalStrandList = new System.Collections.Generic.Dictionary<int, HaemalStrand>();

    private static HaemalStrandManager instance = null;
    /// <summary>
    /// Creates the shared manager on the first call and returns that same object afterwards.
    /// </summary>
    public static HaemalStrandManager Instance()
    {
        if (instance == null)
        {
            instance = new HaemalStrandManager();
        }
        return instance;
    }

    /// <summary>
    /// Unknown ids and an unloaded manager are ignored silently; boo goes straight to SetActive.
    /// </summary>
    public void SetHaemaStrand(int userid, bool boo)
    {
        if (this.HaemalStrandList == null)
        {
            return;
        }
        if (this.HaemalStrandList.ContainsKey(userid))
        {
            this.HaemalStrandList[userid].gameObject.SetActive(boo);
        }
    }

    /// <summary>
    /// A bar is always instantiated, even for an id that already has one; the older bar is then
    /// destroyed and the new one tracked in its place.
    /// </summary>
    public void CreatHaemalStrandUI(Transform _Transform, string CarName, int userid,int team,bool bChief = false)
    {
        if (objRes == null)
        {
            objRes = ResourceManager.LoadResource(ResourceManager.ResourceType.ResourceType_UI, HaemalStrandResName) as GameObject;
        }

        if (this.HaemalStrandList == null)
        {
            this.HaemalStrandList = new Dictionary<int, HaemalStrand>();
        }

        GameObject objclone = Object.Instantiate(objRes) as GameObject;
        objclone.transform.parent = UISceneViewBase.Insance.Container_Center;
        objclone.transform.localRotation = Quaternion.identity;
        objclone.transform.localScale = Vector3.one;
        objclone.transform.position = Vector3.one;
        objclone.name = userid.ToString();


        HaemalStrand hs = objclone.GetComponent<HaemalStrand>();
        // The new bar is initialised before it is registered, so when an id is reused the old bar
        // is destroyed only after its successor is ready.
        hs.InitHaemalStrand(_Transform, CarName, userid, team, bChief);
        if (!this.HaemalStrandList.ContainsKey(userid))
        {
            this.HaemalStrandList.Add(userid, hs);
        }
        else
        {
            ClientLog.Instance.Log("HaemalStrandList is " + userid);
            Object.Destroy(this.HaemalStrandList[userid].gameObject);
            this.HaemalStrandList[userid] = hs;
        }
    }

    public HaemalStrand GetHaemalStrand(int userid)
    {
        if (HaemalStrandList != null && HaemalStrandList.ContainsKey(userid))
        {
            return HaemalStrandList[userid].GetComponent<HaemalStrand>();
        }
        return null;
    }

    public void OnDestroyObj(int userid)
    {
        if (this.HaemalStrandList == null)
        {
            return;
        }
        if (this.HaemalStrandList.ContainsKey(userid))
        {
            Object.Destroy(this.HaemalStrandList[userid].gameObject);
            this.HaemalStrandList.Remove(userid);
        }
    }

    /// <summary>
    /// 释放
    /// </summary>
    public void UnLoad()
    {
        if (this.HaemalStrandList != null)
        {
            // The values are copied to a list before the loop; the loop destroys each bar's
            // GameObject, and the dictionary is then cleared and nulled.
            List<HaemalStrand> sn = HaemalStrandList.Values.ToList();
            for (int i = 0; i < sn.Count; i++)
            {
                Object.Destroy(sn[i].gameObject);
            }
            sn.Clear();
            sn = null;

            this.HaemalStrandList.Clear();
            this.HaemalStrandList = null;
        }
        objRes = null;
        ResourceManager.DeleteResource(HaemalStrandResName);
    }
}
