/// <summary>
/// Row of the achive table whose Key returns the integer id field.
/// </summary>
public class AchiData : ITableItem
{
    public int id;

    public string name;

    public string finish;

    public int line;

    public int next;

    public int gold;

    public int diamond;

    public int Key()
    {
        return id;
    }
}
