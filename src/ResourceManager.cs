/*
 * Static cache over Resources.Load with a reference count per resource name. LoadResource lazily
 * builds the folder-prefix table and the dictionary on its first call. It then returns a cached
 * object and increments its count, or loads the prefix plus the name and stores the result with a
 * count of 1. DeleteResource decrements the count, drops the entry at zero, and then asks Unity to
 * unload unused assets. Each successful load is balanced by one delete.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 资源管理器
/// </summary>
public class ResourceManager
{
    /// <summary>
    /// 资源类型枚举
    /// </summary>
    public enum ResourceType
    {
        ResourceType_UI = 0,
        ResourceType_CAR = 1,
        ResourceType_VIRTUALCAR = 2,
        ResourceType_PERSON = 3,
        ResourceType_EFFECT = 4,
        ResourceType_AUDIO = 5,
        ResourceType_MAP = 6,
        ResourceType_GEMSTONEP =7,
        ResourceType_Music =8,
        ResourceType_Icon = 9,
        ResourceType_Max = 10
    }

    /// <summary>
    /// 资源类型
    /// </summary>
    private static string[] m_ResourceTypeName;

    /// <summary>
    /// 资源类
    /// </summary>
    public class ResInfo
    {
        public UnityEngine.Object ResObj;
        public int iRef;

        public ResInfo()
        {
            ResObj = null;
            iRef = 0;
        }

        public ResInfo(UnityEngine.Object obj, int iCount)
        {
            this.ResObj = obj;
            this.iRef = iCount;
        }
    }

    /// <summary>
    /// The key is the bare name without its type prefix, so loading the same name under another
    /// type returns the object cached first.
    /// </summary>
    private static Dictionary<string, ResInfo> m_ResourceDic = null;

    private static bool bInit = false;

    /// <summary>
    /// 初始化资源管理的资源
    /// </summary>
    private static void Init()
    {
        m_ResourceDic = new Dictionary<string, ResInfo>();
        // Runs only from LoadResource; until then the dictionary is null and DeleteResource
        // returns false.
        m_ResourceTypeName = new string[(int)ResourceType.ResourceType_Max];
        m_ResourceTypeName[(int)ResourceType.ResourceType_UI] = "ui/";
        m_ResourceTypeName[(int)ResourceType.ResourceType_CAR] = "CarModelPrefabs/";
        m_ResourceTypeName[(int)ResourceType.ResourceType_PERSON] = "CarModelPrefabs/PersonPrefabs/";
        m_ResourceTypeName[(int)ResourceType.ResourceType_VIRTUALCAR] = "CarModelPrefabs/BumperCardVirtual/";
        m_ResourceTypeName[(int)ResourceType.ResourceType_EFFECT] = "Effect/";
        m_ResourceTypeName[(int)ResourceType.ResourceType_AUDIO] = "Audio/";
        m_ResourceTypeName[(int)ResourceType.ResourceType_MAP] = "Map/";
        m_ResourceTypeName[(int)ResourceType.ResourceType_GEMSTONEP] = "Gemstone/";
        m_ResourceTypeName[(int)ResourceType.ResourceType_Music] = "sound/";
        m_ResourceTypeName[(int)ResourceType.ResourceType_Icon] = "icon/"; 
    }

    /// <summary>
    /// Load resource
    /// </summary>
    /// <param name="type">type</param>
    /// <param name="name">name</param>
    /// <returns>resource</returns>
    public static Object LoadResource(ResourceType type, string name)
    {
        if (!bInit)
        {
            Init();
            bInit = true;
        }

        // A cache hit also increases the reference count, inside FindResource.
        UnityEngine.Object obj = FindResource(name);
        // if find then end
        if (null != obj)
        {
            return obj;
        }
        // For example, the UI type with "Item" gives "ui/Item".
        string strPath = m_ResourceTypeName[(int)type] + name;
        // load resource
        UnityEngine.Object res = Resources.Load(strPath);
        // A failed load is not cached and adds no reference.
        if (res == null)
            return null;

        ResInfo resInfo = new ResInfo(res, 1);
        m_ResourceDic.Add(name, resInfo);

        return res;
    }


    private static UnityEngine.Object FindResource(string name)
    {
        if (!m_ResourceDic.ContainsKey(name))
        {
            return null;
        }

        // RefrenceCount++
        m_ResourceDic[name].iRef++;

        return m_ResourceDic[name].ResObj;
    }

    /// <summary>
    /// Delete resource from list
    /// </summary>
    /// <param name="name"></param>
    public static bool DeleteResource(string name)
    {
        if (m_ResourceDic == null)
        {
            return false;
        }

        if (!m_ResourceDic.ContainsKey(name))
        {
            return false;
        }

        m_ResourceDic[name].iRef--;
        // For example, after two loads iRef is 2: the first delete leaves 1 and keeps the entry,
        // and the second reaches 0 and removes it.
        if (m_ResourceDic[name].iRef <= 0)
        {
            m_ResourceDic[name].ResObj = null;
            m_ResourceDic.Remove(name);
        }

        // Runs on every successful call, even when the entry is still referenced.
        Resources.UnloadUnusedAssets();
        return true;
    }
}
