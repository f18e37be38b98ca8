/*
 * Holds process-wide settings as statics and constants. These cover build and connection mode
 * enums, the server endpoint, send and receive intervals, default account fields, gameplay tuning
 * values and asset bundle locations. Three lookup methods map an EAssetType to a folder with a
 * trailing slash, to an asset bundle name and to a bare folder name. GetLower turns a name into a
 * lowercase bundle file name.
 */
using System;
using UnityEngine;

public class CommonDefines
{
    /// <summary>
    /// Each member is the previous one plus one, giving 0, 1 and 2; VERSION_MAX marks the end.
    /// </summary>
    enum EVersionDefines
    {
        VERSION_DEVELOPMENT = 0, //开发版本，包括测试数据，验证等
        VERSION_RELEASE = (VERSION_DEVELOPMENT + 1), //开发完成版本，不包括任何测试数据
        VERSION_MAX = (VERSION_RELEASE + 1)
    } ;

    /// <summary>
    /// Values 0 and 1; CONNECTMODE selects Normal.
    /// </summary>
    enum EConnectModeDfines
    {
        EConnectModeDfines_Single = 0,
        EConnectModeDfines_Normal = (EConnectModeDfines_Single + 1)
    }
    /// <summary>
    /// None is 0 and YYB is 1; _EchannelType starts at None.
    /// </summary>
    public enum EchannelType
    {
        None=0,
        YYB,
    }

    const EVersionDefines VERSION_BUILD = EVersionDefines.VERSION_DEVELOPMENT;  // 版本分发定义
    const EConnectModeDfines CONNECTMODE = EConnectModeDfines.EConnectModeDfines_Normal;//连接模式
    public static EchannelType _EchannelType = EchannelType.None;           //渠道类型
    public static uint version = 20170619;                                 //声音标志，5.18版本20170518

    public static bool RELEASE_VERSION_USE_DEV_RES = false;

    //正式资源配置文件信息
    public static string _loginIp = "203.0.113.22";
    public static int _loginPort = 18000;
    public static float _SendRate = 0.1f;//每帧发包
    /// <summary>
    /// ClientNetWork also uses _RecvRate as the time step when it extrapolates a car that missed
    /// updates: position plus velocity times 0.1.
    /// </summary>
    public static float _RecvRate = 0.1f;//收包间隔

    public static string _Account=string.Empty;
    public static string _PassWord = string.Empty;
    public static int _Server = 1;
    /// <summary>
    /// ClientNetWork compares it with accumulated seconds, so it acts as a 10 s wait after a
    /// reconnect; it also seeds _PingTimeOutCount.
    /// </summary>
    public static int _PingTimeOutLimitCount = 10; //超时重连
    /// <summary>
    /// Height given to every car position that ClientNetWork receives or replays.
    /// </summary>
    public static float _carposition_y = 0f;
    public static bool bGuidance = true; //引导教学
    public static float GameOverResurgenceTime = 20f;  //死亡后等待复活时间
    public static float CaneBallSpeed = 2f;   // pushed bomb slides like the cane ball (SepaTakraw): from 30x this (60), stopping at 1x (2)



    public static bool IsDevVersion()
    {
        // Returns a constant true.
        return true;
    }

    //是否单机玩法?
    public static bool IsSingleMode()
    {
        return false;
    }

    /// <summary>
    /// Both paths are built once, when the class is first accessed, from Unity's Application paths.
    /// </summary>
    public static String assetsPath = Application.persistentDataPath + "/AssetBundleAndroid/";  //这个资源加载路径跟版本控制文件同一个路径，都是热更后的文件路径
    public static String assetsPathstreaming = Application.streamingAssetsPath + "/AssetBundleAndroid/";  //基础路径，所有资源的总路径，热更后的后路径，次路径废弃
    /// <summary>
    /// Backed by the PlayerPrefs key ResVersion; a missing key reads as an empty string, which is
    /// returned as is.
    /// </summary>
    public static String ResourceVersion
    {
        get { string version = PlayerPrefs.GetString("ResVersion"); if (version == string.Empty || version.Length == 0) return string.Empty; else return version; }
        set { PlayerPrefs.SetString("ResVersion", value); }
    }
    /// <summary>
    /// Music and Sound share the sound/ folder, and any type not listed yields an empty string.
    /// Example: Car gives car/.
    /// </summary>
    public static string GetPathName(EAssetType type)
    {
        string path = string.Empty;
        switch (type)
        {
            case EAssetType.EAssetType_Car:
                path = "car/";
                break;
            case EAssetType.EAssetType_Effect:
                path = "effect/";
                break;
            case EAssetType.EAssetType_Icon:
                path = "icon/";
                break;
            case EAssetType.EAssetType_Music:
                path = "sound/";
                break;
            case EAssetType.EAssetType_Role:
                path = "role/";
                break;
            case EAssetType.EAssetType_Sound:
                path = "sound/";
                break;
            case EAssetType.EAssetType_UI:
                path = "ui/";
                break;
            case EAssetType.EAssetType_Tex:
                path = "map/";
                break;
            case EAssetType.EAssetType_Parts:
                path = "parts/";
                break;
        }
        return path;
    }
    /// <summary>
    /// Same mapping as GetPathName but to bundle names, with Music and Sound both giving soundobj;
    /// unlisted types give an empty string.
    /// </summary>
    public static string GetAssetBundleName(EAssetType type)
    {
        string name = string.Empty;
        switch (type)
        {
            case EAssetType.EAssetType_Car:
                name = "carobj";
                break;
            case EAssetType.EAssetType_Effect:
                name = "effectobj";
                break;
            case EAssetType.EAssetType_Icon:
                name = "iconobj";
                break;
            case EAssetType.EAssetType_Music:
                name = "soundobj";
                break;
            case EAssetType.EAssetType_Role:
                name = "roleobj";
                break;
            case EAssetType.EAssetType_Sound:
                name = "soundobj";
                break;
            case EAssetType.EAssetType_UI:
                name = "uiobj";
                break;
            case EAssetType.EAssetType_Tex:
                name = "mapobj";
                break;
            case EAssetType.EAssetType_Parts:
                name = "partsobj";
                break;
        }
        return name;
    }

    /// <summary>
    /// Same as GetPathName without the trailing slash; Tex maps to map in all three methods.
    /// </summary>
    public static string GetMainPathName(EAssetType type)
    {
        string path = string.Empty;
        switch (type)
        {
            case EAssetType.EAssetType_Car:
                path = "car";
                break;
            case EAssetType.EAssetType_Effect:
                path = "effect";
                break;
            case EAssetType.EAssetType_Icon:
                path = "icon";
                break;
            case EAssetType.EAssetType_Music:
                path = "sound";
                break;
            case EAssetType.EAssetType_Role:
                path = "role";
                break;
            case EAssetType.EAssetType_Sound:
                path = "sound";
                break;
            case EAssetType.EAssetType_UI:
                path = "ui";
                break;
            case EAssetType.EAssetType_Tex:
                path = "map";
                break;
            case EAssetType.EAssetType_Parts:
                path = "parts";
                break;
        }
        return path;
    }

    /// <summary>
    /// Example: CarObj becomes carobj.assetbundle. A null str throws NullReferenceException.
    /// </summary>
    public static string GetLower(string str)
    {
        return str.ToLower() + ".assetbundle";
    }
}
