/*
 * Gives the TableManager base the table name "SystemGuidance", and answers lookups by step and
 * childstep, by level, and by highest step. All lookups share one allItems array taken from
 * GetAllItem the first time it is needed. The constructor fills it at once, because it builds
 * stepdic, which maps each step to its childstep values in table order. GetChildSteps reads only
 * that map, so it reflects the rows present at construction.
 */
using System.Collections.Generic;
using UnityEngine;


public class SystemGuidanceManager : TableManager<SystemGuidance, SystemGuidanceManager>
{
    /// <summary>
    /// Map from step to its childstep list; it is filled only once, by SetStepLst in the
    /// constructor.
    /// </summary>
    private Dictionary<int, List<int>> stepdic = new Dictionary<int, List<int>>();
    public SystemGuidanceManager()
    {
        SetStepLst();
    }

    #region implemented abstract members of TableManager
    public override string TableName()
    {
        return "SystemGuidance";
    }
    private SystemGuidance[] allItems;
    /// <summary>
    /// Returns the first row matching both step and childstep, or null.
    /// </summary>
    public SystemGuidance GetData(int step, int childstep)
    {
        if (allItems == null)
        {
            allItems = GetAllItem();
        }
        for (int i = 0; i < allItems.Length; i++)
        {
            if (allItems[i].step == step && allItems[i].childstep == childstep)
            {
                return allItems[i];
            }
        }
        return null;
    }

    ///存储第几步允许出现几个childstep(将childstep中用于字段childStep的数据存入)
    private void SetStepLst()
    {
        if (allItems == null)
        {
            allItems = GetAllItem();
        }
        for (int i = 0; i < allItems.Length; i++)
        {
            // Duplicate childsteps are kept; for example, rows (1,0), (1,1) and (2,0) give {1:
            // [0,1], 2: [0]}.
            if (stepdic.ContainsKey(allItems[i].step))
            {
                stepdic[allItems[i].step].Add(allItems[i].childstep);
            }
            else
            {
                List<int> temp = new List<int>();
                temp.Add(allItems[i].childstep);
                stepdic.Add(allItems[i].step, temp);
            }
        }
    }

    //根据步数获取不同childstep列表
    public List<int> GetChildSteps(int step)
    {
        if (stepdic.ContainsKey(step))
        {
            // Returns the stored list itself, so a caller that modifies it changes later results.
            return stepdic[step];
        }
        return null;
    }



    //根据等级获取引导结束的ID
    public int GetLastIDByLevel(int level)
    {
        if (allItems == null)
        {
            allItems = this.GetAllItem();
        }
        // Starting at 0 means a level with no rows, or only IDs of 0 or less, returns 0.
        int max = 0;
        for (int i = 0; i < allItems.Length; i++)
        {
            if (allItems[i].level == level && allItems[i].ID > max)
            { 
                max=allItems[i].ID;

            }
        }
        return max;

    }

    public int GetMaxStep()
    {
        if (allItems == null)
        {
            allItems = this.GetAllItem();
        }
        // Starting at 0 means an empty table, or one with only negative steps, returns 0.
        int max = 0;
        for (int i = 0; i < allItems.Length; i++)
        {
            if (max<=allItems[i].step)
            {
                max=allItems[i].step;
            }
        }
        return max;
    }
    #endregion
}
