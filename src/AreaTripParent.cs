/*
 * Treats every AreaTrip child as one combined area and exposes empty virtual hooks for subclasses.
 * Start calls OnStart, collects the child AreaTrip components and points their delegates at the
 * private handlers here. Raw trigger events go straight to OnTriggerEnterArea and
 * OnTriggerExitArea. OnEnterArea fires once per player id, when the id is first recorded in
 * m_CarTriggerLst. OnExitArea fires only when no child's userIdLst still holds the id, so a car
 * moving between overlapping children never counts as leaving.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AreaTripParent : MonoBehaviour
{
    public enum TriggerState
    {
        Enter,
        Stay,
        Exit,
    }
    /// <summary>
    /// GetCarTrigger returns copies of this struct, and a userId of -1 means no entry was found.
    /// </summary>
    private struct CarTrigger
    {
        public int userId;
        public TriggerState state;

        public CarTrigger(int _userId, TriggerState _state)
        {
            userId = _userId;
            state = _state;
        }
    }
    AreaTrip[] AreaTrips;
    List<CarTrigger> m_CarTriggerLst = new List<CarTrigger>();
    void Start()
    {
        // OnStart runs before AreaTrips is filled, so an override that reads the child volumes
        // sees null.
        OnStart();

        // Only components present at Start are wired up, and by default GetComponentsInChildren
        // includes this object's own AreaTrip but skips inactive children.
        AreaTrips = transform.GetComponentsInChildren<AreaTrip>();
        for (int i = 0; i < AreaTrips.Length; i++)
        {
            AreaTrips[i].OnEnterCallBack = OnEnterCallBack;
            AreaTrips[i].OnExitCallBack = OnExitCallBack;
            AreaTrips[i].OnTriggerEnterCallBack = OnTriggerEnterCallBack;
            AreaTrips[i].OnTriggerExitCallBack = OnTriggerExitCallBack;
        }
    }
    void OnTriggerEnterCallBack(Collider obj)
    {
        OnTriggerEnterArea(obj);
    }
    void OnTriggerExitCallBack(Collider obj)
    {
        OnTriggerExitArea(obj);
    }
    // Update is called once per frame
    void Update()
    {
        OnUpdate();
    }
    void OnEnterCallBack(Collider other)
    {
        // There is no parent null check here because AreaTrip invokes this delegate only after
        // confirming that the parent, the CarEvent and m_CarBehaviour exist.
        CarEvent tempCar = other.transform.parent.GetComponent<CarEvent>();
        if (tempCar == null)
        {
            return;
        }
        if (tempCar.m_CarBehaviour == null)
        {
            return;
        }
        // For example, player 7 enters child A and then child B: the second call finds an entry
        // whose userId is 7, so OnEnterArea is not raised a second time.
        if (GetCarTrigger(tempCar.m_CarBehaviour.playerId).userId == -1)
        {
            m_CarTriggerLst.Add(new CarTrigger(tempCar.m_CarBehaviour.playerId, TriggerState.Enter));
            OnEnterArea(other);
        }
    }
    void OnExitCallBack(Collider other)
    {
        CarEvent tempCar = other.transform.parent.GetComponent<CarEvent>();
        if (tempCar == null)
        {
            return;
        }
        if (tempCar.m_CarBehaviour == null)
        {
            return;
        }
        bool existBool = false;
        // The exiting child has already dropped the id from its own list, so a car that leaves A
        // while still inside B is found in B and no exit is raised.
        for (int i = 0; i < AreaTrips.Length; i++)
        {
            if (AreaTrips[i].userIdLst.Contains(tempCar.m_CarBehaviour.playerId))
            {
                existBool = true;
                break;
            }
        }
        if (!existBool)
        {
            OnExitArea(other);
            CarTrigger tempCarTrigger = GetCarTrigger(tempCar.m_CarBehaviour.playerId);
            if (tempCarTrigger.userId != -1)
            {
                // List.Remove on a struct compares by value, and every entry is stored with state
                // Enter, so the returned copy matches the stored one.
                m_CarTriggerLst.Remove(tempCarTrigger);
            }
        }
    }
    CarTrigger GetCarTrigger(int userId)
    {
        for (int i = 0; i < m_CarTriggerLst.Count; i++)
        {
            if (m_CarTriggerLst[i].userId == userId)
            {
                return m_CarTriggerLst[i];
            }
        }
        return new CarTrigger(-1, TriggerState.Exit);
    }
    #region 脚步自销方法
    public void OnDestroySelf()
    {
        // Destroy is deferred until the end of the frame, and OnDestroy then calls
        // OnBeforeDestroy.
        Destroy(gameObject);
    }
    #endregion
    void OnDestroy()
    {
        OnBeforeDestroy();
    }
    #region 方法生命周期
    protected virtual void OnStart()//Start
    {

    }
    protected virtual void OnUpdate()//Update
    {

    }
    protected virtual void OnTriggerEnterArea(Collider other)//OnTriggerEnter
    {

    }
    protected virtual void OnTriggerExitArea(Collider other)//OnTriggerExit
    {

    }
    protected virtual void OnEnterArea(Collider other)//OnEnter
    {

    }
    protected virtual void OnExitArea(Collider other)//OnExit
    {

    }
    protected virtual void OnBeforeDestroy()//OnDestroy
    {

    }
    #endregion
}
