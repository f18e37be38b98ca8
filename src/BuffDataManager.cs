/// <summary>
/// Typed table manager for BuffData rows, reading the table named by TableName.
/// </summary>
public class BuffDataManager : TableManager<BuffData, BuffDataManager>
{
    public override string TableName()
    {
        return "buff";
    }

}
