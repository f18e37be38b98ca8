/*
 * Shows the logo for 2.5 seconds from Start, then hides the logo and this object and calls
 * OnFinishCallBack once.
 */
using UnityEngine;

public class UILogoView : MonoBehaviour
{

	[SerializeField]
	private GameObject logotexture;

	private float _time;
	public System.Action OnFinishCallBack;

	void Start()
	{
		_time = Time.time + 2.5f;
	}

	void Update()
	{
		if (Time.time > _time && logotexture.activeInHierarchy)
		{
			logotexture.SetActive(false);
			gameObject.SetActive(false);

			if (OnFinishCallBack != null) {
				OnFinishCallBack();
			}
			
		}
	}
}
