/*
 * Plays the Hypsokinesis clip on animator layer 0 when entered, unless it is already current. Each
 * frame it checks whether that clip has played past its end, and if so it returns the role to the
 * initial state through CarEventLogic.ToInitial.
 */
using UnityEngine;

public class RoleStateHypsokinesis : RoleStateAbstract
{
    public RoleStateHypsokinesis(RoleFSMMgr roleFSMMgr) : base(roleFSMMgr)
    {

    }

    public override void OnEnter()
    {
        base.OnEnter();

        CurrRoleAnimatorStateInfo = CurrRoleFSMMgr.m_CarEventLogic.m_Animator.GetCurrentAnimatorStateInfo(0);

        if (!CurrRoleAnimatorStateInfo.IsName(RoleAnimatorName.Hypsokinesis.ToString()))
        {
            CurrRoleFSMMgr.m_CarEventLogic.m_Animator.Play(RoleAnimatorName.Hypsokinesis.ToString());
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // The snapshot is refreshed every frame so the check follows the clip currently playing.
        CurrRoleAnimatorStateInfo = CurrRoleFSMMgr.m_CarEventLogic.m_Animator.GetCurrentAnimatorStateInfo(0);
        // Until the animator has actually switched to Hypsokinesis the name test fails, so no exit
        // is taken while another clip is still current.
        if (CurrRoleAnimatorStateInfo.IsName(RoleAnimatorName.Hypsokinesis.ToString()))
        {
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
