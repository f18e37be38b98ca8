/*
 * Holds the two skill ids and the car id for the skill upgrade window. SetData must be called
 * before OpenView, because the load callback passes these into the view and starts on the first
 * skill. ResetData swaps a new skill id into whichever slot holds the current one and refreshes
 * the view if it is loaded.
 */
using UnityEngine;

public class UICarSkillLevelUpCtrl : UISingleton<UICarSkillLevelUpCtrl>, ISystemCtrl
{

    public UICarSkillLevelUpView m_UICarSkillLevelUpView;

    private int _skillID_1 = 0;
    private int _skillID_2 = 0;
    private int _curCarID = 0;

    public int _CurSkillID = 0;
    public void SetData(int skillID_1, int skillID_2, int curCarID)
    {
        _skillID_1 = skillID_1;
        _skillID_2 = skillID_2;
        _curCarID = curCarID;
    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    private void GetUIWindowViewBase(GameObject obj)
    {
        m_UICarSkillLevelUpView = obj.GetComponent<UICarSkillLevelUpView>();
        m_UICarSkillLevelUpView.SetData(_skillID_1, _skillID_2, _curCarID);
        m_UICarSkillLevelUpView.InitData(_skillID_1);
        _CurSkillID = _skillID_1;
    }

    /// <summary>
    /// Re-shows the current skill through ResetData, which leaves the slots unchanged because the
    /// current id replaces itself.
    /// </summary>
    public void OnSetCurrSkillID()
    {
        if (m_UICarSkillLevelUpView == null)
        {
            return;
        }
        ResetData(_CurSkillID);
    }

    /// <summary>
    /// 重设数据
    /// </summary>
    /// <param name="skillid"></param>
    public void ResetData(int skillid)
    {
        // Example: with slots 10 and 20 and current 10, ResetData(11) makes slot one 11 and
        // current 11. A current id that matches neither slot replaces slot two.
        if (_CurSkillID == _skillID_1)
        {
            _skillID_1 = skillid;
        }
        else
        {
            _skillID_2 = skillid;
        }

        _CurSkillID = skillid;

        if (m_UICarSkillLevelUpView == null)
        {
            return;
        }

        m_UICarSkillLevelUpView.InitData(skillid); //这个的刷新需要在 接受到消息以后
        
    }

    #region 覆盖父类方法
    public override void Dispose()
    {
    }
    #endregion
    
}
