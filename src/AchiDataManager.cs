/// <summary>
/// Typed table manager for AchiData rows, reading the table named by TableName.
/// </summary>
public class AchiDataManager : TableManager<AchiData, AchiDataManager>
{
    public override string TableName()
    {
        return "achive";
    }

}
