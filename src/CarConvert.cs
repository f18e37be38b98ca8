/// <summary>
/// Row of the carconvert table keyed by id, holding six part-named convert integers plus
/// convertGold and saleGold.
/// </summary>
public class CarConvert : ITableItem
{
    public int id;

    public int convertHead;

    public int convertBody;

    public int convertTail;

    public int convertChair;

    public int convertTire;

    public int convertLamp;

    public int convertGold;

    public int saleGold;

    public int Key()
    {
        return id;
    }
}
