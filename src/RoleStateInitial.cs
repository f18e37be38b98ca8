/*
 * Returns the role to its resting pose. On entry it picks a homing clip to match the clip that was
 * just playing. It has no per-frame logic, so the state lasts until ChangeState is called
 * elsewhere.
 */
using UnityEngine;

public class RoleStateInitial : RoleStateAbstract
{
    public RoleStateInitial(RoleFSMMgr roleFSMMgr) : base(roleFSMMgr)
    {

    }

    public override void OnEnter()
    {
        base.OnEnter();

        CurrRoleAnimatorStateInfo = CurrRoleFSMMgr.m_CarEventLogic.m_Animator.GetCurrentAnimatorStateInfo(0);
        
        // Left and Right each have their own homing clip; every other clip, Forerake and Sloshing
        // included, goes straight to Initial.
        if (CurrRoleAnimatorStateInfo.IsName(RoleAnimatorName.Left.ToString()))
        {
            CurrRoleFSMMgr.m_CarEventLogic.m_Animator.Play(RoleAnimatorName.LeftHoming.ToString());
        }
        else if (CurrRoleAnimatorStateInfo.IsName(RoleAnimatorName.Right.ToString()))
        {
            CurrRoleFSMMgr.m_CarEventLogic.m_Animator.Play(RoleAnimatorName.RightHoming.ToString());
        }
        else
        {
            CurrRoleFSMMgr.m_CarEventLogic.m_Animator.Play(RoleAnimatorName.Initial.ToString());
        }

    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    public override void OnLeave()
    {
        base.OnLeave();
    }

}
