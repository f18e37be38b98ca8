/// <summary>
/// The scene SceneMgr last switched to. LoginScene is 0 because the game starts in the login
/// scene without a switch.
/// </summary>
public enum SceneType
{
    LoginScene = 0,
    EmptyScene,
    SelectRoleScene,
    MainScene,
    BattleScene,
}

/// <summary>
/// Values are the PromptboxCtrl.SetData numbers its callers pass (0 no diamonds, 1 no gold, ...).
/// </summary>
public enum PromptboxType
{
    diamond = 0,
    gold = 1,
    Carbutsure = 2,
    Goldbutsure = 3,
    DanPromote = 5,
    PartsShop = 6,
    Material = 7,
    Component = 8,
}

public enum RewardType
{
    TeamRank,
    BattleReward,
    LuckyReward,
    ExchangeReward,
}

public enum FriendType
{
    friends,
    addFriend,
    audit,
}

/// <summary>
/// Fitting kinds as in the fitting table's type column; newtype (0) is the shop's "new" tab.
/// </summary>
public enum PartsType
{
    newtype = 0,
    Character = 1,
    Engine = 2,
    Balloon = 3,
    Accelerate = 4,
    Decorate = 5,
    Headdress = 6,
}

/// <summary>
/// The fitting table's type column, as PartsType without the shop tab.
/// </summary>
public enum FittingDataType
{
    Character = 1,
    Engine = 2,
    Balloon = 3,
    Accelerate = 4,
    Decorate = 5,
    Headdress = 6,
}

public enum ItemType
{
    Battle,
}

/// <summary>
/// Values are the ones saved under Prefs_OperationPattern.
/// </summary>
public enum OperationType
{
    Touch = 0,
    Joystick = 1,
}

public enum tipType
{
    Up,
    Down,
    Left,
    Right,
}
