/*
 * Plays the Forerake clip on animator layer 0 when entered, unless it is already playing. Once
 * that clip has run past its full length, it hands control back to the initial state through
 * CarEventLogic.ToInitial.
 */
using UnityEngine;

public class RoleStateForerake : RoleStateAbstract
{
    public RoleStateForerake(RoleFSMMgr roleFSMMgr) : base(roleFSMMgr)
    {

    }

    public override void OnEnter()
    {
        base.OnEnter();

        CurrRoleAnimatorStateInfo = CurrRoleFSMMgr.m_CarEventLogic.m_Animator.GetCurrentAnimatorStateInfo(0);

        if (!CurrRoleAnimatorStateInfo.IsName(RoleAnimatorName.Forerake.ToString()))
        {
            CurrRoleFSMMgr.m_CarEventLogic.m_Animator.Play(RoleAnimatorName.Forerake.ToString());
        }

    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        CurrRoleAnimatorStateInfo = CurrRoleFSMMgr.m_CarEventLogic.m_Animator.GetCurrentAnimatorStateInfo(0);
        if (CurrRoleAnimatorStateInfo.IsName(RoleAnimatorName.Forerake.ToString()))
        {
            // The integer part of normalizedTime counts completed plays, so a value such as 1.02
            // means the clip has just finished one full pass.
            if (CurrRoleAnimatorStateInfo.normalizedTime > 1f)
            {
                CurrRoleFSMMgr.m_CarEventLogic.ToInitial();
            }
        }
    }

    public override void OnLeave()
    {
        base.OnLeave();
    }

}
