/*
 * Forwards Unity collision enter and stay messages from the car's GameObject to the CarBehaviour
 * assigned in m_CarBehaviour, and drops them while it is unset; the other Unity message methods
 * are empty.
 */
using UnityEngine;

public class CarEvent : MonoBehaviour
{
    [HideInInspector]
    public CarBehaviour m_CarBehaviour;

    // Use this for initialization
	private void Start () {
	    
	}
	
	// Update is called once per frame
	private void Update () {

    }

    private void LateUpdate()
    {
    }

    private void FixedUpdate()
    {
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (m_CarBehaviour == null)
        {
            return;
        }

        m_CarBehaviour.OnCollisionEnter(collision);
    }

    private void OnCollisionStay(Collision collision)
    {
        if (m_CarBehaviour == null)
        {
            return;
        }

        m_CarBehaviour.OnCollisionStay(collision);
    }

    private void OnDestroy()
    {

    }
}
