using UnityEngine;

public abstract class RoleStateAbstract
{
    public RoleFSMMgr CurrRoleFSMMgr { get; private set; }

    /// <summary>
    /// Captured in OnEnter and not refreshed by the base class; a subclass that waits on the clip
    /// refreshes it in its update.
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
