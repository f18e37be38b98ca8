/*
 * Eagerly created singleton tracking scene objects that can be destroyed, keyed by a sequential
 * index. InitDestructData runs once until Destroy resets it. It builds the tag list, finds the
 * objects carrying those tags, renames them and stores them by index, and then applies the
 * removals held in _FistData. DeleteSceneDestructItem takes arrays of these indexes. With type 1
 * it plays the tag's effect at the object before destroying it; with any other type it just
 * removes the object.
 */
using UnityEngine;
using System.Collections.Generic;
public class SceneDestructionItem
{
    /// <summary>
    /// Ids and type placed here before InitDestructData are applied once, right after the index map
    /// is built.
    /// </summary>
    public ZalviTix.s2c_delcollisiondestruction _FistData = new ZalviTix.s2c_delcollisiondestruction ();

    public class DestructData
    {
       public string _tagname;
       public int _tageffectid;
       public string _tagcollisioneffectname;
    }

    private List<DestructData> _SceneDestructionTagLst;

    private Dictionary<int, GameObject> _SceneDestructItemLst;


    private bool _bInit;

    private static readonly SceneDestructionItem s_Insance = new SceneDestructionItem();
    public static SceneDestructionItem Instance
    {
        get { return s_Insance; }
    }

    public void InitDestructData()
    {
        // Repeated calls are ignored until Destroy clears the flag.
        if (_bInit)
        {
            return;
        }
        _SceneDestructionTagLst = new List<DestructData>();
        _SceneDestructItemLst = new Dictionary<int, GameObject>();
        LoadSceneDestructionTags();
        FindDestructItem();
        DeleteSceneDestructItem(_FistData.id, _FistData.type);
        _bInit = true;
       
    }

    /// <summary>
    /// 加载场景物件可销毁的Tag
    /// </summary>
    private void LoadSceneDestructionTags()
    {
    }

    /// <summary>
    /// 判断标签
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    public DestructData bSceneDestructTag(string tag)
    {
        // Returns the tag's data, or null when no tags are loaded or none matches.
        if (_SceneDestructionTagLst == null || _SceneDestructionTagLst.Count==0)
        {
            return null;
        }
        for (int i = 0; i < _SceneDestructionTagLst.Count;i++ )
        {
            if (tag == _SceneDestructionTagLst[i]._tagname)
            {
                return _SceneDestructionTagLst[i];
            }
        }
        return null;
    }

    private void FindDestructItem()
    {
        if (_SceneDestructionTagLst == null || _SceneDestructionTagLst.Count == 0)
        {
            return;
        }
        // The index keeps counting across tags, so the keys are unique overall. For example, two
        // objects with the first tag get 0 and 1, and three with the second tag get 2, 3 and 4.
        int index =0;
        for (int i = 0; i < _SceneDestructionTagLst.Count;i++ )
        {
            
            GameObject[] color = GameObject.FindGameObjectsWithTag(_SceneDestructionTagLst[i]._tagname);
            if (color == null || color.Length==0)
            {
                continue;
            }
            for (int j = 0; j < color.Length;j++ )
            {
                // The name encodes the same index used as the dictionary key.
                color[j].name = "DestructionItem_" + index;
                _SceneDestructItemLst.Add(index, color[j]);
                index++;
            }
        }
    }

    private DestructData GetTagEffectData(string tag)
    {
        if (_SceneDestructionTagLst == null)
        {
            return null;
        }
        for (int i = 0; i < _SceneDestructionTagLst.Count;i++)
        {
            if (tag == _SceneDestructionTagLst[i]._tagname)
            {
                return _SceneDestructionTagLst[i];
            }
        }
        return null;
    }

    //type  0直接移除  1撞击之后移除
    public void DeleteSceneDestructItem(int[] id, byte type)
    {
        if (id == null || id.Length == 0)
        {
            return;
        }
        if (_SceneDestructItemLst == null)
        {
            return;
        }
        for (int i = 0; i < id.Length; i++)
        {
            // Ids that are unknown or already removed are skipped, so repeating a delete has no
            // effect.
            if (_SceneDestructItemLst.ContainsKey(id[i]))
            {
                if (type == 1)
                {
                    //撞击销毁特效
                    Vector3 firstPos = FindItem(id[i]).transform.position;
                    string tagName = FindItem(id[i]).tag;
                    // Maps the object's tag to its effect id, then through the EffectDataManager
                    // table to a resource name, which is played at the object's position with 5.0f
                    // as passed.
                    string effectNames = SingletonTable<EffectDataManager>.Instance.GetItem(GetTagEffectData(tagName)._tageffectid).ResourceName;
                    EffectMgr.Instance().PlayBattleEffect(effectNames, firstPos, 5.0f, null, null);
                }
                // Hidden at once, because Destroy takes effect only at the end of the frame.
                _SceneDestructItemLst[id[i]].SetActive(false);
                GameObject.Destroy(_SceneDestructItemLst[id[i]]);
                _SceneDestructItemLst.Remove(id[i]);
            }
        }
    }

    public GameObject FindItem(int id)
    {
        if (_SceneDestructItemLst == null || _SceneDestructItemLst.Count==0)
        {
            return null;
        }
        if (_SceneDestructItemLst.ContainsKey(id))
        {
            return _SceneDestructItemLst[id];
        }
        return null;
    }

    /// <summary>
    /// Clears the tracking data and allows a new InitDestructData, but destroys none of the scene
    /// objects.
    /// </summary>
    public void Destroy()
    {
        if (_SceneDestructionTagLst != null)
        {
            _SceneDestructionTagLst.Clear();
        }
        if (_SceneDestructItemLst != null)
        {
            _SceneDestructItemLst.Clear();
        }
        _bInit = false;
    }
}
