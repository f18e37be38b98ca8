/*
 * Moves a tornado along a waypoint path and carries locally controlled cars with it. Cars entering
 * the trigger lose control and are added to a list. Each frame the tornado eases toward the first
 * waypoint, drops it once within 0.1 units, and snaps every captured car to its position while
 * spinning it. When the path is empty, all captured cars get control back and TornadoLogic
 * destroys the tornado.
 */
using UnityEngine;
using System.Collections.Generic;

public class TornadoEntity : MonoBehaviour
{

    BoxCollider bl;
    List<CarBehaviour> _carLst = new List<CarBehaviour>();
    List<Vector3> _pos = new List<Vector3>();
    void Start()
    {
        bl = this.GetComponent<BoxCollider>();

    }

    public void SetPath(List<Vector3> _poss)
    {
        // Keeps the caller's list itself; waypoints are removed from it as they are reached.
        _pos = _poss;
    }

    void DeleteDeathCar()
    { 
        if(_carLst == null || _carLst.Count == 0)
        {
            return;
        }
        // Releases at most one dead car per frame, returning right after the removal so the loop
        // index never runs past the shortened list.
        for(int i =0;i < _carLst.Count; i++)
        {
            if (_carLst[i].m_CarEventLogic.m_CarDeath)
            {
                if (_carLst == null)
                {
                    continue;
                }
                if (_carLst[i].m_CarOperationMgr != null)
                {
                    _carLst[i].m_CarOperationMgr.SetCanOperation(true);
                }
                _carLst[i].bTornado = false;
                _carLst.RemoveAt(i);
                return;
            }
        }
    }

    void Update()
    {
        DeleteDeathCar();
        if(_pos.Count == 0)
        {
            for (int i = 0; i < _carLst.Count; i++)
            {
                if (_carLst == null)
                {
                    continue;
                }
                if (_carLst[i].m_CarOperationMgr != null)
                {
                    _carLst[i].m_CarOperationMgr.SetCanOperation(true);
                }
                _carLst[i].bTornado = false;
            }
            TornadoLogic.Instance.Destroy();
            return;
        }
        // Lerping by deltaTime*3 covers a share of the remaining distance each frame, so the
        // tornado slows near a waypoint; the 0.1 threshold lets it move on.
        transform.position = Vector3.Lerp(transform.position, _pos[0], Time.deltaTime * 3);
        if (Vector3.Distance(transform.position, _pos[0]) <= 0.1)
        {
            _pos.RemoveAt(0);
        }
        CarFollow();
    }

    void CarFollow()
    {
        if(_carLst.Count == 0)
        {
            return;
        }
        for(int i =0;i < _carLst.Count; i++)
        {
            if (_carLst[i] == null)
            {
                continue;
            }
            if (_carLst[i].m_CarOperationMgr == null)
            {
                continue;
            }
            // The car and its virtual move object are both set so they stay together, and the car
            // spins at 500 degrees per second about the tornado's up axis.
            _carLst[i].CarGameObj.transform.position = transform.position;
            _carLst[i].m_VirtualCarMove.transform.position = _carLst[i].CarGameObj.transform.position;
            _carLst[i].CarGameObj.transform.Rotate(transform.up, Time.deltaTime * 500);
            _carLst[i].m_VirtualCarMove.transform.rotation = _carLst[i].CarGameObj.transform.rotation;
        }
    }
    void OnTriggerEnter(Collider col)
    { 
        if(col.transform != null)
        {
            if(col.transform.parent != null)
            {
                CarEvent _CarEvent = col.transform.parent.GetComponent<CarEvent>();
                if(_CarEvent == null)
                {
                    return;
                }
                if (_CarEvent.m_CarBehaviour == null)
                {
                    return;
                }
                // Only the local player's car, or an AI car it owns, is captured, and only when it
                // has an operation manager.
                if ((CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(_CarEvent.m_CarBehaviour.playerId) && _CarEvent.m_CarBehaviour.m_CarOperationMgr != null )
                    || (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(_CarEvent.m_CarBehaviour.ownerid) && _CarEvent.m_CarBehaviour.m_CarOperationMgr != null))
                {
                    _CarEvent.m_CarBehaviour.m_CarOperationMgr.SetCanOperation(false);
                    _CarEvent.m_CarBehaviour.bTornado = true;
                    _carLst.Add(_CarEvent.m_CarBehaviour);
                }
            }
        }
    }
}
