using UnityEngine;

public class testmove : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Scaling by deltaTime gives 10 units per second whatever the frame rate.
		transform.Translate(transform.forward*Time.deltaTime*10, Space.World);

	}
}
