/*
 * Plays the Right clip on layer 0 when entered, unless it is already current. With no per-frame
 * check it never exits by itself, and leaving it through RoleStateInitial plays RightHoming.
 */
using UnityEngine;

public class RoleStateRight : RoleStateAbstract
{
    public RoleStateRight(RoleFSMMgr roleFSMMgr) : base(roleFSMMgr)
    {

    }

    public override void OnEnter()
    {
        base.OnEnter();

        CurrRoleAnimatorStateInfo = CurrRoleFSMMgr.m_CarEventLogic.m_Animator.GetCurrentAnimatorStateInfo(0);

        if (!CurrRoleAnimatorStateInfo.IsName(RoleAnimatorName.Right.ToString()))
        {
            CurrRoleFSMMgr.m_CarEventLogic.m_Animator.Play(RoleAnimatorName.Right.ToString());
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
