/// <summary>
/// Row of the car shop table; keyed by carid, the id PromptboxCtrl looks a bought car up by.
/// </summary>
public class CarShop : ITableItem
{
    public int carid;
    public int price;
    public int tokenType;   // 0 gold, otherwise diamonds

    public int Key()
    {
        return carid;
    }
}
