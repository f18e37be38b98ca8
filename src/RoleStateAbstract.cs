using UnityEngine;

public abstract class RoleStateAbstract
{
    public RoleFSMMgr CurrRoleFSMMgr { get; private set; }

    /// <summary>
    /// Captured once in OnEnter and not refreshed by the base class, so subclasses read a snapshot.
    /// </summary>
    public AnimatorStateInfo CurrRoleAnimatorStateInfo { get; set; }

    public RoleStateAbstract(RoleFSMMgr roleFSMMgr)
    {
        CurrRoleFSMMgr = roleFSMMgr;
    }

    public virtual void OnEnter() { }

    public virtual void OnUpdate() { }

    public virtual void OnLeave() { }

}
