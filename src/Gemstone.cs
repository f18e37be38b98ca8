using UnityEngine;

/// <summary>
/// Sits on a gem prefab; GemstoneManager sets both fields on each gem it places. Its trigger
/// volume reports the gem eaten by the local player's car, or by a car the local player owns, as
/// TreasureBox does for boxes (c2s_eatgemstone).
/// </summary>
public class Gemstone : MonoBehaviour
{
    public int _id;
    public GemstoneType m_GemstoneType;

    public void OnTriggerEnter(Collider col)
    {
        CarEvent car = col.transform.parent == null ? null : col.transform.parent.GetComponent<CarEvent>();
        if (car != null && (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(car.m_CarBehaviour.playerId) || CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(car.m_CarBehaviour.ownerid)))
        {
            ZalviTix.NetRequest.Send_EatGemstone_Msg(car.m_CarBehaviour.playerId, _id);
        }
    }
}
