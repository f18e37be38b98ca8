/*
 * Reports cars entering and leaving this lava area to the server, identified by player id. It uses
 * the area hooks inherited from AreaTripParent and keeps no state of its own.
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


public class MagmaEntity : AreaTripParent
{
    public MagmaEntity()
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
        // The CarEvent is read from the collider's parent. Without one, or without a car
        // behaviour, no request is sent.
        CarEvent _CarEvent = other.transform.parent.GetComponent<CarEvent>();
        if (_CarEvent == null)
            return;
        if (_CarEvent.m_CarBehaviour == null)
        {
            return;
        }
        ZalviTix.NetRequest.Send_EnterLava(_CarEvent.m_CarBehaviour.playerId);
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
        // Uses the same lookup as the enter hook, so the leave request carries the same player id.
        ZalviTix.NetRequest.Send_LeaveLava(_CarEvent.m_CarBehaviour.playerId);

    }

    protected override void OnBeforeDestroy()
    {
        base.OnBeforeDestroy();
    }
}
