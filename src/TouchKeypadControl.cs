/*
 * A touch widget that relays NGUI press messages, reports vertical swipes against a baseline, and,
 * when bRotate is set, turns held touches into left or right rotation calls. The pressed state set
 * by OnPress gates the per-frame rotation scan in LateUpdate. Swipes use OnDragStart, OnDrag and
 * OnDragEnd the same way TouchControl does.
 */
using System;
using UnityEngine;

public class TouchKeypadControl : MonoBehaviour
{
	public Action OnTouchUpCallBack;

	public Action OnTouchDowmCallBack;

	public Action OnTouchEndCallBack;

	public Action<bool> OnKeypadPressCallBack;

	public Action OnPressEndKeypadCallBack;

	public Action OnRightKeypadCallBack;

	public Action OnLeftKeypadCallBack;

	private BoxCollider m_BoxCollider;

	[SerializeField]
	private bool bRotate;

	private bool bPressed;

	private float radius;

	private float pos_y;

	private Vector3 localoffset;

	void Start()
	{
		m_BoxCollider = transform.GetComponent<BoxCollider>();
		// Start needs a BoxCollider on this object. radius is half its width and sets how far left
		// or right of the widget a touch still counts.
		radius = m_BoxCollider.size.x * 0.5f;
	}

	void Update()
	{
		
	}

	void LateUpdate()
	{
		if (bPressed && bRotate)
		{
			OnContainPoint ();
		}
	}

	private void OnContainPoint()
	{
		// Every current touch is checked, not only the one that pressed this widget, so several
		// touches can fire several callbacks in one frame.
		bool touchCount = Input.touchCount > 0 ? true : false;
		if (touchCount) 
		{
			int count = Input.touchCount;
			for (int i = 0; i < count; i++) 
			{
				Touch td = Input.GetTouch (i);
				Vector3 p = this.ScreenPos_to_NGUIPos (td.position);

				// A touch strictly within radius to the right of localPosition.x fires right, and
				// one strictly within radius to the left fires left. With radius 50 and x=0, a
				// touch at 20 rotates right, while touches at 0 or -70 do nothing.
				if (p.x > transform.localPosition.x) 
				{
					if (p.x < transform.localPosition.x + radius) 
					{
						if (OnRightKeypadCallBack != null) 
						{
							OnRightKeypadCallBack ();
						}
						continue;
					}
				}
				if (p.x < transform.localPosition.x)
				{
					if (p.x > transform.localPosition.x - radius) 
					{
						if (OnLeftKeypadCallBack != null) 
						{
							OnLeftKeypadCallBack ();
						}
					}
				}

			}
		}
	}

	private void OnPress(bool isPressed)
	{
		bPressed = isPressed;
		if (OnKeypadPressCallBack != null) 
		{
			OnKeypadPressCallBack (isPressed);
		}
		// On release, OnKeypadPressCallBack(false) is sent first, then the press-end callback.
		if (isPressed == false) 
		{
			if (OnPressEndKeypadCallBack != null) 
			{
				OnPressEndKeypadCallBack ();
			}
		}
	}

	private void OnPressDrag()
	{
		Vector3 ret = ScreenPos_to_NGUIPos (UICamera.currentTouch.pos);
		if (pos_y < float.MaxValue)
		{
			if (ret.y > pos_y)
			{
				if (OnTouchUpCallBack != null) 
				{
					OnTouchUpCallBack ();
				}
			}
			else if(ret.y < pos_y)
			{
				if (OnTouchDowmCallBack != null) 
				{
					OnTouchDowmCallBack ();
				}
			}
			else
			{
				if (OnTouchEndCallBack != null) 
				{
					OnTouchEndCallBack ();
				}
			}
		}

		float distance = Mathf.Abs (ret.y - pos_y);
		if (distance > 80.0f)
		{
			pos_y = ret.y;
		}
	}

	private void OnDragStart()
	{
		pos_y = float.MaxValue;
	}

	private void OnDrag(Vector2 delta)
	{
		OnPressDrag ();
	}

	private void OnDragEnd()
	{
		pos_y = float.MaxValue;
		if (OnTouchEndCallBack != null) 
		{
			OnTouchEndCallBack ();
		}
	}

	private Vector3 ScreenPos_to_NGUIPos (Vector3 screenPos)
	{
		Vector3 newPos = UICamera.currentCamera.ScreenToWorldPoint (screenPos);
		newPos = UICamera.currentCamera.transform.InverseTransformPoint (newPos);
		return newPos;
	}

	private Vector3 ScreenPos_to_NGUIPos (Vector2 screenPos)
	{
		return ScreenPos_to_NGUIPos (new Vector3 (screenPos.x, screenPos.y, 0));
	}
}
