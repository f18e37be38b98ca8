/// <summary>
/// Client state shared between screens and kept across scene loads.
/// </summary>
public class GlobalDataMgr
{
    public static readonly GlobalDataMgr Instance = new GlobalDataMgr();

    /// <summary>
    /// Which screen the next friend list reply is for.
    /// </summary>
    public eFriendsUIType m_eFriendsUIType;

    /// <summary>
    /// Background shown on the next main city visit.
    /// </summary>
    public int _MainCityIndex;

    /// <summary>
    /// Experience the main menu bar last showed; 0 until first set.
    /// </summary>
    public int _BeForeExp;

    /// <summary>
    /// Set on a player level-up until the level-up window has been shown.
    /// </summary>
    public bool _bUserLevelUp;
}
