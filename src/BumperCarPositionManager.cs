/*
 * Reads BumperCarPosition rows and turns those with Priority 1 into Unity Vector3 positions.
 */
using System.Collections.Generic;
using UnityEngine;
public class BumperCarPositionManager : TableManager<BumperCarPosition, BumperCarPositionManager>
{
    public override string TableName()
    {
        return "BumperCarPosition";
    }

    /// <summary>
    /// Builds a new list on each call, in the order GetAllItem returns. Rows with any other
    /// Priority are skipped, so the result is empty when no row has Priority 1.
    /// </summary>
    public List<Vector3> GetCarPositionLst()
    {
        List<Vector3> rlst = new List<Vector3>();
        BumperCarPosition[] items = GetAllItem();
        for (int i = 0; i < items.Length; ++i)
        {
            if (items[i].Priority == 1)
            {
                rlst.Add(new Vector3(items[i].PositionX, items[i].PositionY, items[i].PositionZ));
            }
        }
        return rlst;
    }

}
