/*
 * Calls Render once in Start, so this object needs a Camera.
 */
using UnityEngine;


//摄像机无渲染情况下，强制渲染下
public class CameraResetRender : MonoBehaviour
{
	void Start ()
	{
		GetComponent<Camera>().Render();
	}
}
