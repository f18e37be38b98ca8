/*
 * Plays the Sloshing clip on animator layer 0 when entered, unless it is already current. Each
 * frame it checks whether that clip has played past its end, and if so it returns the role to the
 * initial state through CarEventLogic.ToInitial.
 */
using UnityEngine;

public class RoleStateSloshing : RoleStateAbstract
{
    public RoleStateSloshing(RoleFSMMgr roleFSMMgr) : base(roleFSMMgr)
    {

    }

    public override void OnEnter()
    {
        base.OnEnter();

        this.CurrRoleAnimatorStateInfo = CurrRoleFSMMgr.m_CarEventLogic.m_Animator.GetCurrentAnimatorStateInfo(0);

        if (!this.CurrRoleAnimatorStateInfo.IsName(RoleAnimatorName.Sloshing.ToString()))
        {
            CurrRoleFSMMgr.m_CarEventLogic.m_Animator.Play(RoleAnimatorName.Sloshing.ToString());
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // The snapshot is refreshed each frame so the check follows the live animator state.
        this.CurrRoleAnimatorStateInfo = CurrRoleFSMMgr.m_CarEventLogic.m_Animator.GetCurrentAnimatorStateInfo(0);
        if (this.CurrRoleAnimatorStateInfo.IsName(RoleAnimatorName.Sloshing.ToString()))
        {
            // A value above 1 means at least one full pass of the clip; for example, 1.3 is 30
            // percent into a second loop.
            if (this.CurrRoleAnimatorStateInfo.normalizedTime > 1f)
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
