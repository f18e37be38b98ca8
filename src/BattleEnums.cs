/// <summary>
/// Rider states of RoleFSMMgr; Initial is 0, the state a new car starts in.
/// </summary>
public enum RoleState
{
    Initial = 0,
    Forerake,
    Hypsokinesis,
    Left,
    Right,
    Sloshing,
}

/// <summary>
/// Rider animator state names, used through ToString().
/// </summary>
public enum RoleAnimatorName
{
    Initial,
    Forerake,
    Hypsokinesis,
    Left,
    Right,
    Sloshing,
    LeftHoming,
    RightHoming,
}

/// <summary>
/// Colour codes of LableItemMove: 1 green, 2 red, others blue.
/// </summary>
public enum FlutterType
{
    RECOVERMP = 0,
    RECOVERHEALTH = 1,
    BLOOD = 2,
}

/// <summary>
/// Career task state as the server sends it in s2c_cpy_task.
/// </summary>
public enum eCopyTask
{
    eCopyTaskNormal = 0,
    eCopyTaskAccept,
    eCopyTaskFinish,
    eCopyTaskFail,
}

/// <summary>
/// Reward type codes of s2c_battlereward that BattleRewardCtrl does not show as cards (1-6 and
/// 8-10 are shown there).
/// </summary>
public enum eRewardType
{
    eRewardExp = 7,
    eRewardCupByWin = 11,
}

/// <summary>
/// The skill table's type column; 0 is a skill with no attack.
/// </summary>
public enum ESkillType
{
    EAST_NEAR = 1,
    EAST_RANGED = 2,
    EAST_ROTATE = 3,
}

/// <summary>
/// Where a car was hit; 2 (a side hit) is the place CarOperationMgr adds both speeds for.
/// </summary>
public enum EmImpactlocation
{
    EM_IMPACTLOCATION_FRONT = 1,
    EM_IMPACTLOCATION_MIDDLE = 2,
    EM_IMPACTLOCATION_BACK = 3,
}

/// <summary>
/// Hit place as CarOperationMgr takes it: the EmImpactlocation values.
/// </summary>
public enum EBattleCarImpactPlaceState
{
    EBCIP_BACK = (int)EmImpactlocation.EM_IMPACTLOCATION_BACK,
}

/// <summary>
/// Struck face as CarBehaviour.ImpactSideFace returns it.
/// </summary>
public enum EBattleCarImpactSideFaceState
{
    EBCISFS_LEFTFACE = -1,
    EBCISFS_NONESIDEFACE = 0,
    EBCISFS_RIGHTFACE = 1,
}

/// <summary>
/// battledata.ai: 0 is a car driven by its player, anything else an AI car.
/// </summary>
public enum EBattleCarController
{
    EBCC_Local = 0,
}

/// <summary>
/// Effects every car preloads, named after their effect assets.
/// </summary>
public enum LoadEffectType
{
    effect_boom,
    effect_chixiangzi,
}

public enum SOUND_ROLE_TYPE
{
    SOUND_ROLE_TYPE_ATTACK,
    SOUND_ROLE_TYPE_BEATTACK,
    SOUND_ROLE_TYPE_KILL,
    SOUND_ROLE_TYPE_DIE,
}

/// <summary>
/// A gem's kind, valued by its gem table ID (GemstoneManager casts resourceid to it).
/// </summary>
public enum GemstoneType
{
}
