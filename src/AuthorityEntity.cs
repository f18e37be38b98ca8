/*
 * Reports a car entering or leaving this trip area to the server, identified by its player id. It
 * does this by overriding the area hooks inherited from AreaTripParent and keeps no state of its
 * own.
 */
using DMReplay;
using DMSkillSDK;
using DMSkillSDK.Data;
using DMSkillSDK.FSM;
using DMSkillSDK.Logic;
using System.Security.Policy;
using UnityEngine;
using DMSkillSDK.Tools;
using DG.Tweening;


public class AuthorityEntity : AreaTripParent
{
    public AuthorityEntity()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    protected override void OnEnterArea(Collider other)
    {
        base.OnEnterArea(other);
        // The car's CarEvent is read from the parent of the touching collider. If that component
        // is missing, or it has no car behaviour, the contact is ignored and nothing is sent.
        CarEvent _CarEvent = other.transform.parent.GetComponent<CarEvent>();
        if (_CarEvent == null)
            return;
        if (_CarEvent.m_CarBehaviour == null)
        {
            return;
        }
        ZalviTix.NetRequest.Send_EnterTrip(_CarEvent.m_CarBehaviour.playerId);
    }

    protected override void OnExitArea(Collider other)
    {
        base.OnExitArea(other);
        CarEvent _CarEvent = other.transform.parent.GetComponent<CarEvent>();
        if (_CarEvent == null)
            return;
        if (_CarEvent.m_CarBehaviour == null)
        {
            return;
        }
        // Uses the same lookups and filters as OnEnterArea, then sends the leave request for the
        // same player id.
        ZalviTix.NetRequest.Send_LeaveTrip(_CarEvent.m_CarBehaviour.playerId);
    }

    protected override void OnBeforeDestroy()
    {
        base.OnBeforeDestroy();
    }
}
