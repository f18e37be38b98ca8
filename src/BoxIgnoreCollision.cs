/*
 * Logs a debug message when this object's collider starts touching an object tagged Edgetriggers;
 * Start caches the object's own collider.
 */
using UnityEngine;
public class BoxIgnoreCollision : MonoBehaviour 
{
	
	[SerializeField]private Collider m_Collider;
	private Collider m_SelfCollider;
    int count;
	void Start()
	{
		m_SelfCollider = GetComponent<Collider>();
	}

	void OnCollisionEnter(Collision collision)
	{
        if (collision.gameObject.CompareTag("Edgetriggers"))
        {
            Debug.Log("Edgetriggers.............................. ");
            return;
        }
	}
	
}
