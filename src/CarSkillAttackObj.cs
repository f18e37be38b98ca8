/*
 * Replays a skill a set number of times, 0.2 s apart. Init stores the callbacks and takes the
 * remaining count from the skill's attackcount. Update then fires the play callback once per
 * interval. When the count is used up, it calls the end callback and destroys its own GameObject,
 * so an attackcount of 0 ends on the first Update.
 */
using UnityEngine;
using System;
//***需求：带攻击时间间隔的攻击处理***

public class CarSkillAttackObj : MonoBehaviour
{
    private System.Action<SkillConfig> OnPlaySkillCallBack;
    private System.Action OnPlayEndCallBack;

    private int _castUserid = 0;
    private SkillConfig m_SkillConfig;

    private bool bStartAttack = false;
    private float waitAttackTime = 0f;
    private int AttackCount = 0;
    private float _AttackTime = 0.2f;

    private void Update()
    {
        if (bStartAttack)
        {
            if (Time.time > waitAttackTime)
            {
                UpdateAttackCount(m_SkillConfig);
                waitAttackTime = Time.time + _AttackTime;
            }
        }
    }

    public void Init(int userid, SkillConfig _skillConfig, System.Action<SkillConfig> _OnPlaySkillCallBack, System.Action _OnPlayEndCallBack)
    {
        OnPlaySkillCallBack = _OnPlaySkillCallBack;
        OnPlayEndCallBack = _OnPlayEndCallBack;

        _castUserid = userid;
        m_SkillConfig = _skillConfig;
        AttackCount = _skillConfig.attackcount;
        bStartAttack = true;
    }

    /// <summary>
    /// Three attacks take four ticks: three play callbacks, then the end tick about 0.6 s after the
    /// first.
    /// </summary>
    private void UpdateAttackCount(SkillConfig skillConfig)
    {
        if (AttackCount <= 0)
        {
            if (OnPlayEndCallBack != null)
            {
                OnPlayEndCallBack();
            }
            bStartAttack = false;
            Destroy(gameObject);
            return;
        }
        if (OnPlaySkillCallBack != null)
        {
            OnPlaySkillCallBack(skillConfig);
        }
        AttackCount--;
    }
}
