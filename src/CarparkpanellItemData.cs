/// <summary>
/// Plain field holder for one car list entry, with no logic of its own.
/// </summary>
public class CarparkpanellItemData
{
    public int Id;
    public int have;
    public int buytype;
    public int num;
    public string ItemName;
    public string Name;
    public int second;
    public int attack;
    public int hp;
    public int cartype;
}
