/// <summary>
/// MessageInfo table IDs of the notes shown over a skill button in battle.
/// </summary>
public static class UIBATTLENOTICE
{
    public const int MOVENOT = 1001;        // not enough MP
    public const int MOVECOOLING = 1002;    // still cooling down
}
