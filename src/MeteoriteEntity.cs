/*
 * A falling fireball. While bMove is set, Update lowers it by 10 units per second. A trigger hit
 * on a car that this client controls sends attack 301 for that car.
 */
using UnityEngine;
using DMReplay;
using DMSkillSDK;
using DMSkillSDK.Data;
using DMSkillSDK.Logic;
using DMSkillSDK.Tools;
using DG.Tweening;

public class MeteoriteEntity : MonoBehaviour
{
    [HideInInspector]
    public bool bMove = false;

    void Update()
    {
        if (!bMove)
            return;
        float temp = this.transform.position.y;
        // The descent scales with frame time; for example, at 60 fps each frame moves about 0.17
        // units.
        temp -= Time.deltaTime * 10f;     //速度10f
        this.transform.position = new Vector3(this.transform.position.x, temp, this.transform.position.z);
    }

    public void OnTriggerEnter(Collider col)
    {
        if (col.transform != null && col.transform.parent != null)
        {
            CarEvent _CarEvent = col.transform.parent.GetComponent<CarEvent>();
            if (_CarEvent != null)
            {
                if (_CarEvent.m_CarBehaviour == null)
                {
                    return;
                }
                // The attack is sent only for the local player's own car, or for an AI car whose
                // ownerid matches the local player.
                if (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(_CarEvent.m_CarBehaviour.playerId) || (_CarEvent.m_CarBehaviour.m_CarEventLogic.IsAICar && CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(_CarEvent.m_CarBehaviour.ownerid)))
                {
                    int[] playerids = new int[] { _CarEvent.m_CarBehaviour.playerId };
                    ZalviTix.NetRequest.Send_Attack_Msg(0, 301, playerids, false);
                }
            }
        }
    }
}
