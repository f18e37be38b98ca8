/*
 * Lets locally controlled cars push a time bomb and reports where it goes. A collision with the
 * local player's car or its AI car activates the bomb on the server once, then slides it away from
 * the contact. Update moves it each frame and sends positions as type 1 once _RecvRate seconds
 * have passed since the last collision.
 */
using UnityEngine;
using ZalviTix;
public class TimeBoomEntity : MonoBehaviour {

    public int ID;
    private bool bSend;
    private float _curTime;

    float relative;
    Vector3 relativeVelocity;
    Vector3 point;
    bool bFirst = true;

    void Start()
    {
    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform != null)
        {
            CarEvent _CarEvent = collision.transform.GetComponent<CarEvent>();
            if (_CarEvent != null)
            {
                if (_CarEvent.m_CarBehaviour == null)
                {
                    return;
                }
                if (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(_CarEvent.m_CarBehaviour.playerId) || CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(_CarEvent.m_CarBehaviour.ownerid))
                {
                    // Timestamp used by Update's reporting interval.
                    _curTime = Time.realtimeSinceStartup;

                    // Activation is sent only for the first qualifying hit.
                    if (bFirst)
                    {
                        NetRequest.Send_Activation_Boom(this.ID);
                        bFirst = false;
                    }
                    point = collision.contacts[0].point;
                    relativeVelocity = transform.position - point;

                    relativeVelocity.Normalize();
                    relativeVelocity.y = 0;
                    // Speed starts at 30 times CaneBallSpeed (S), and Move takes 0.7 S off each
                    // frame while speed is above S: 42 frames move, from 30 S down to 1.3 S.
                    relative = CommonDefines.CaneBallSpeed * 30;
                    bSend = true;
                }
            }
        }
    }

    void Move()
    {
        if (relative <= CommonDefines.CaneBallSpeed)
        {
            relative = 0;
            bSend = false;
            return;
        }
        this.transform.Translate(relativeVelocity * Time.deltaTime * relative, Space.World);
        relative -= CommonDefines.CaneBallSpeed - CommonDefines.CaneBallSpeed * 0.3f;
    }

    void Update()
    {
        if (!bSend)
        {
            return;
        }

        if (Time.realtimeSinceStartup - _curTime >= CommonDefines._RecvRate)
        {
            NetRequest.Send_Syn_Boom_Ball(1,CoreGame.Instance.ClientPlayerInstance.playerID,ID, transform.position.x, transform.position.z);
        }

        Move();
    }
}
