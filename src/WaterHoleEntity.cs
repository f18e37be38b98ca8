/*
 * Handles things that fall into a water hole trigger. A ball entering it is told to sink. A car,
 * found through CarEvent on the collider's parent, gets SetHaemaStrand called with false for its
 * player and is then told to drop into the water.
 */
using UnityEngine;

public class WaterHoleEntity : MonoBehaviour
{

    void OnCollisionEnter(Collision collision)
    {
        CarEvent carEvent = collision.transform.GetComponent<CarEvent>();
        if (carEvent == null)
        {
            return;
        }
        if (carEvent.m_CarBehaviour == null)
        {
            return;
        }
    }


    void OnTriggerEnter(Collider other)
    {
        SepaTakrawEntity _SepaTakrawEntity = other.transform.GetComponent<SepaTakrawEntity>();
        if (_SepaTakrawEntity != null)
        {
            _SepaTakrawEntity.SetDropWater(true);
        }
        if (other.transform.parent == null)
        {
            return;
        }
        CarEvent _CarEvent = other.transform.parent.GetComponent<CarEvent>();

        if (_CarEvent == null)
        {
            return;
        }

        if (_CarEvent.m_CarBehaviour == null)
        {
            return;
        }

        HaemalStrandManager.Instance().SetHaemaStrand(_CarEvent.m_CarBehaviour.playerId,false);
        _CarEvent.m_CarBehaviour.SetDropWater(true);
      
    }
}
