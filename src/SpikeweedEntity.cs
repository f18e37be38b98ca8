/*
 * Makes a spike trap bob between two local heights and reports hits on locally controlled cars.
 * Every 5 seconds Update flips the target between y 0 and y -1, starting downward on the first
 * frame, and on other frames eases toward the target with SmoothDamp. When a car enters the
 * trigger (its collider's parent carries CarEvent) and it belongs to the local player or an AI car
 * it owns, the player's id goes to SpikeweedLogic, which throttles and sends the attack.
 */
using UnityEngine;

public class SpikeweedEntity : MonoBehaviour {

    Vector3 targetpos = new Vector3(0, 0, 0);
    Vector3 startpos = new Vector3(0, -1, 0);
    Vector3 temppos,vel1;
    float _time = 0;
    bool bmoveup;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (Time.time > _time)
        {
            _time = Time.time + 5;
            if (bmoveup)
            {
                temppos = targetpos;
                bmoveup = false;
            }
            else
            {
                temppos = startpos;
                bmoveup = true;
            }
        }
        else
        {
            this.transform.localPosition = Vector3.SmoothDamp(this.transform.localPosition, temppos, ref vel1, Time.deltaTime * 4);
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.parent == null)
        {
            return;
        }
        CarEvent carEvent = other.transform.parent.GetComponent<CarEvent>();
        if (carEvent == null)
        {
            return;
        }

        if (carEvent.m_CarBehaviour == null)
        {
            return;
        }
        if (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(carEvent.m_CarBehaviour.playerId) || CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(carEvent.m_CarBehaviour.ownerid))
        {
            int[] targetId = new int[1];
            targetId[0] = carEvent.m_CarBehaviour.playerId;
            SpikeweedLogic.Insance.OnAttackEnter(targetId);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.parent == null)
        {
            return;
        }
        CarEvent carEvent = other.transform.parent.GetComponent<CarEvent>();
        if (carEvent == null)
        {
            return;
        }

        if (carEvent.m_CarBehaviour == null)
        {
            return;
        }
    }
}
