/// <summary>
/// Row of the BumperCarPosition table: an ID, a Priority and x, y, z coordinates.
/// </summary>
public class BumperCarPosition : ITableItem
{
    public int ID;
    public int Priority;
    public float PositionX;
    public float PositionY;
    public float PositionZ;

    public int Key()
    {
        return ID;
    }
}
