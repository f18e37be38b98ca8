/// <summary>
/// The constructor takes the rows GetAllItem returns and copies each row's id into AllCarIds at the
/// same index. ContainCarId answers membership by a linear scan of that array and returns false
/// when the array is empty. Neither array is refreshed after construction.
/// </summary>
public class CarConvertManager : TableManager<CarConvert, CarConvertManager>
{
    public int[] AllCarIds;
    public CarConvert[] Alldatas;

    public CarConvertManager()
    {
        Alldatas = GetAllItem();

        AllCarIds = new int[Alldatas.Length];
        for (int i = 0; i < Alldatas.Length; i++)
        {
            AllCarIds[i] = Alldatas[i].id;
        }
    }

    public override string TableName()
    {
        return "carconvert";
    }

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
