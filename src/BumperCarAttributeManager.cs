/// <summary>
/// Typed table manager for BumperCarAttribute rows, reading the table named by TableName.
/// </summary>
public class BumperCarAttributeManager : TableManager<BumperCarAttribute, BumperCarAttributeManager>
{
    public override string TableName()
    {
        return "car_attribute";
    }

}
