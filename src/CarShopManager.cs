/*
 * Keeps the carshop rows and their carid values in parallel arrays, filled once in the
 * constructor. Lookups by carid are linear scans over those arrays.
 */
using Config;
public class CarShopManager : TableManager<CarShop, CarShopManager>
{
    public int[] AllCarIds;
    public CarShop[] Datas;

    public CarShopManager()
    {
        CarShop[] items = GetAllItem();
        Datas = items;
        AllCarIds = new int[items.Length];
        for(int i=0;i<items.Length;++i)
        {
            // AllCarIds[i] holds Datas[i].carid, so both arrays share indexes.
            AllCarIds[i] = items[i].carid;
        }
    }

    public override string TableName()
    {
        return "carshop";
    }

    /// <summary>
    /// Returns the first row whose carid matches, or null when none does. Later rows with a
    /// repeated carid are never returned.
    /// </summary>
    public CarShop GetItemByCarId(int carId)
    {
        for(int i=0;i<Datas.Length;++i)
        {
            if (Datas[i].carid == carId)
            {
                return Datas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Gives the same answer as GetItemByCarId(carId) != null, but scans the id array instead of
    /// the rows.
    /// </summary>
    public bool ContainCarId(int carId)
    {
        for (int i = 0; i < AllCarIds.Length; i++)
        {
            if (AllCarIds[i] == carId)
            {
                return true;
            }
        }
        return false;
    }
}
