/*
 * Reports trigger events from one volume through assignable delegates and keeps a list of the
 * player ids whose cars have entered it. The raw trigger delegates fire for any collider. The
 * enter and exit delegates fire only when the collider's parent has a CarEvent with a non-null
 * m_CarBehaviour, and only after userIdLst and _TriggerState have been updated. AreaTripParent
 * assigns these delegates and reads userIdLst.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AreaTrip : MonoBehaviour
{
    public Action<Collider> OnTriggerEnterCallBack;
    public Action<Collider> OnTriggerExitCallBack;
    public Action<Collider> OnEnterCallBack;
    public Action<Collider> OnStayCallBack;
    public Action<Collider> OnExitCallBack;

    [HideInInspector]
    public AreaTripParent.TriggerState _TriggerState;
    [HideInInspector]
    public List<int> userIdLst = new List<int>();

    void Start()
    {
        // Holds only the result of the latest qualifying enter or exit, not whether any car is
        // still inside.
        _TriggerState = AreaTripParent.TriggerState.Exit;
    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // Runs before the parent and CarEvent checks, so this delegate sees every collider,
        // including ones with no parent.
        if (OnTriggerEnterCallBack != null)
        {
            OnTriggerEnterCallBack(other);
        }
        if (other.transform.parent == null)
        {
            return;
        }
        CarEvent tempCar = other.transform.parent.GetComponent<CarEvent>();
        if (tempCar == null)
        {
            return;
        }
        if (tempCar.m_CarBehaviour == null)
        {
            return;
        }
        // The id is recorded before OnEnterCallBack runs, so a listener already finds it in
        // userIdLst.
        userIdLst.Add(tempCar.m_CarBehaviour.playerId);
        _TriggerState = AreaTripParent.TriggerState.Enter;
        if (OnEnterCallBack != null)
        {
            OnEnterCallBack(other);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (OnTriggerExitCallBack != null)
        {
            OnTriggerExitCallBack(other);
        }
        if (other.transform.parent == null)
        {
            return;
        }
        CarEvent tempCar = other.transform.parent.GetComponent<CarEvent>();
        if (tempCar == null)
        {
            return;
        }
        if (tempCar.m_CarBehaviour == null)
        {
            return;
        }
        // Removal happens before OnExitCallBack, which lets the parent check whether the id is
        // still present in any other child volume.
        if (userIdLst.Contains(tempCar.m_CarBehaviour.playerId))
        {
            userIdLst.Remove(tempCar.m_CarBehaviour.playerId);
        }
        _TriggerState = AreaTripParent.TriggerState.Exit;
        if (OnExitCallBack != null)
        {
            OnExitCallBack(other);
        }
    }
}
