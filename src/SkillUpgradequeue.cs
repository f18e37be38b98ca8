/*
 * Queues skill-upgrade popups so that only one is open at a time. AddOpenUpgrade opens the first
 * request directly through BattleCtrl and clears SkillUpgradFinish. Later requests are stored by
 * grade until a caller reads them with GetNextSkill and drops them with RemoveOpenUpgrade.
 * SkillUpgradFinish becomes true again when GetNextSkill finds nothing for the grade asked or when
 * ClearSkillEqueue runs.
 */
using System.Collections.Generic;
public class SkillUpgradequeue
{

    /// <summary>
    /// Created lazily on first access, with no locking.
    /// </summary>
    private static SkillUpgradequeue s_Insance = null;
    public static SkillUpgradequeue Instance
    {
        get
        {
            if (s_Insance == null)
            {
                s_Insance = new SkillUpgradequeue();
            }
            return s_Insance;
        }
    }

    /// <summary>
    /// Pending upgrade choices keyed by grade. ClearSkillEqueue sets this to null and
    /// AddOpenUpgrade recreates it, so every reader checks for null.
    /// </summary>
    private Dictionary<int, int[]> SkillEqueueDic = new Dictionary<int, int[]>();
    public bool SkillUpgradFinish = true;

    private int _currgrade;
    public int currgrade
    {
        get
        {
            return _currgrade;
        }
        set {
            _currgrade = value;
        }
    }

    //添加技能队列
    public void AddOpenUpgrade(int grade, int[] intlist)
    {
        if (SkillUpgradFinish)
        {
            UISingleton<BattleCtrl>.Instance.OpenUpgrade(grade, intlist);
            SkillUpgradFinish = false;
        }
        else
        { 
            if (SkillEqueueDic == null)
            {
                SkillEqueueDic = new Dictionary<int, int[]>();
            }
            // A second request for a grade already queued is logged and dropped, and the first
            // array is kept.
            if (SkillEqueueDic.ContainsKey(grade))
            {
                ClientLog.Instance.LogError("SkillEqueueDic is Contain "+grade);
            }
            else
            {
                SkillEqueueDic.Add(grade, intlist);
            }
        }
    }

    public void RemoveOpenUpgrade(int grade)
    {
        if (SkillEqueueDic == null) return;
        if (SkillEqueueDic.ContainsKey(grade))
        {
            SkillEqueueDic.Remove(grade);
        }
    }

    public void ClearSkillEqueue()
    {
        SkillUpgradFinish = true;
        if (SkillEqueueDic == null) return;
        SkillEqueueDic.Clear();
        SkillEqueueDic = null;
    }

    /// <summary>
    /// Returns the queued array without removing it, so callers pair this with RemoveOpenUpgrade. A
    /// miss also marks the queue finished, so the next AddOpenUpgrade opens immediately.
    /// </summary>
    public int[] GetNextSkill(int grade)
    {
        if (SkillEqueueDic == null)
        {
            SkillUpgradFinish = true;
            return null;
        }
        if (SkillEqueueDic.ContainsKey(grade))
        { 
            return SkillEqueueDic[grade];
        }
        SkillUpgradFinish = true;
        return null;
    }
}
