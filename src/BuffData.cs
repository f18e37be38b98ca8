/// <summary>
/// Row of the buff table; Key returns id, not the separate buff field.
/// </summary>
public class BuffData : ITableItem
{
    public int id;

    public int buff;

    public int effectid;

    public int value;

    public int continuedtime;

    public string dscr;

    public int type;

    public int Key()
    {
        return id;
    }
}
