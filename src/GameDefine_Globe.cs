using ZalviTix;

/// <summary>
/// Game-wide defines.
/// </summary>
public static class GameDefine_Globe
{
    /// <summary>
    /// Modes as CoreGame.GameMode holds them.
    /// </summary>
    public static class GAME_MODE
    {
        /// <summary>
        /// The solo timed mode, where every other car is an enemy.
        /// </summary>
        public const battletype GAME_MODE_SINGLE = battletype.BATTLETYPE_LIMIT;
    }
}
