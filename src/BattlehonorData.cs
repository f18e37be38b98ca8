/// <summary>
/// Row of the battlehonor table; Key returns the integer id field.
/// </summary>
public class BattlehonorData : ITableItem
{
    public int id;

    public string name;

    public string condition;

    public string dscr;

    public string icon;

    public string sound;
		
    public int Key()
    {
        return id;
    }
}
