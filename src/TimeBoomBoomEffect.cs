/*
 * Applies explosion damage: when a car's child collider enters this trigger and the car belongs to
 * the local player or an AI car it owns, attack 307 is sent for that player.
 */
using UnityEngine;

public class TimeBoomBoomEffect : MonoBehaviour
{

    void OnTriggerEnter(Collider col)
    {
        if (col.transform != null)
        {
            if (col.transform.parent != null)
            {
                
                CarEvent _CarEvent = col.transform.parent.GetComponent<CarEvent>();
                if (_CarEvent != null)
                {
                    if (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(_CarEvent.m_CarBehaviour.playerId) || CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(_CarEvent.m_CarBehaviour.ownerid))
                    {
                        int[] targetId = new int[1];
                        targetId[0] = _CarEvent.m_CarBehaviour.playerId;
                        ZalviTix.NetRequest.Send_Attack_Msg(0, 307,targetId,false);
                    }
                }
            }
        }
    }
}
