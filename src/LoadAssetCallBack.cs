/// <summary>
/// Receives an asset AssetInfoMgr has loaded, with the ParamData given to LoadAsset (may be null).
/// </summary>
public delegate void LoadAssetCallBack(UnityEngine.Object asset, ParamData param);
