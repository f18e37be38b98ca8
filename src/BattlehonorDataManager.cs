/// <summary>
/// Typed table manager for BattlehonorData rows, reading the table named by TableName.
/// </summary>
public class BattlehonorDataManager : TableManager<BattlehonorData, BattlehonorDataManager>
{
    public override string TableName()
    {
        return "battlehonor";
    }

}
