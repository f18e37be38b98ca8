/*
 * Finite-state machine that holds one instance of each role state, keyed by RoleState, and
 * forwards a per-frame OnUpdate to whichever state is current. ChangeState calls OnLeave on the
 * old state and then OnEnter on the new one. The states reach the animator and CarEventLogic
 * through this manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleFSMMgr
{
    public CarEventLogic m_CarEventLogic { get; private set; }

    public RoleState CurrRoleStateEnum { get; private set; }

    private RoleStateAbstract m_CurrRoleState;

    private Dictionary<RoleState, RoleStateAbstract> m_RoleStateDic;

    public RoleFSMMgr(CarEventLogic _CarEventLogic)
    {
        m_CarEventLogic = _CarEventLogic;

        m_RoleStateDic = new Dictionary<RoleState, RoleStateAbstract>();
        m_RoleStateDic[RoleState.Initial] = new RoleStateInitial(this);
        m_RoleStateDic[RoleState.Forerake] = new RoleStateForerake(this);
        m_RoleStateDic[RoleState.Hypsokinesis] = new RoleStateHypsokinesis(this);
        m_RoleStateDic[RoleState.Left] = new RoleStateLeft(this);
        m_RoleStateDic[RoleState.Right] = new RoleStateRight(this);
        m_RoleStateDic[RoleState.Sloshing] = new RoleStateSloshing(this);

        // CurrRoleStateEnum still holds its default enum value here, so the matching object, if
        // registered, becomes current without its OnEnter being called.
        if (m_RoleStateDic.ContainsKey(CurrRoleStateEnum))
        {
            m_CurrRoleState = m_RoleStateDic[CurrRoleStateEnum];
        }
    }

    public void OnUpdate()
    {
        if (m_CurrRoleState != null)
        {
            m_CurrRoleState.OnUpdate();
        }
    }

    public void ChangeState(RoleState newState)
    {
        // Asking for the state that is already current returns at once, so neither OnLeave nor
        // OnEnter runs.
        if (CurrRoleStateEnum == newState)
            return;

        if (m_CurrRoleState != null)
        {
            m_CurrRoleState.OnLeave();
        }

        CurrRoleStateEnum = newState;

        m_CurrRoleState = m_RoleStateDic[newState];
        m_CurrRoleState.OnEnter();
    }

}
