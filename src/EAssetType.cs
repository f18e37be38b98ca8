/// <summary>
/// Kinds of game asset; CommonDefines maps each to its folder and bundle name.
/// </summary>
public enum EAssetType
{
    EAssetType_Car,
    EAssetType_Effect,
    EAssetType_Icon,
    EAssetType_Music,
    EAssetType_Role,
    EAssetType_Sound,
    EAssetType_UI,
    EAssetType_Tex,
    EAssetType_Parts,
}
