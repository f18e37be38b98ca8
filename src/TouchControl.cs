/*
 * Turns NGUI press and drag messages on one widget into callbacks: a delayed press signal, a
 * per-frame held flag, and up or down swipe events measured against a vertical baseline. Presses
 * go through OnPress and Update, and swipes through OnDragStart, OnDrag and OnDragEnd.
 */
using System;
using UnityEngine;

public class TouchControl : MonoBehaviour
{
	public Action OnTouchUpCallBack;

	public Action OnTouchDowmCallBack;

	public Action<bool> OnPressCallBack;

	public Action OnTouchEndCallBack;

	public Action<bool> OnStayPressCallBack;

	private bool bstaypress;

	private float _waitTime;

	private bool bPressed;

	private float pos_y;

	void Update()
	{
		// The press is reported 0.1s late and only once. A release within that time fires
		// OnPressCallBack(false) alone, with no true before it.
		if (bPressed)
		{
			if (Time.time > _waitTime)
			{
				if (OnPressCallBack != null)
				{
					OnPressCallBack(bPressed);
				}
				bPressed = false;
			}
		}

		// Fires every frame, reporting whether the widget is currently held.
		if (OnStayPressCallBack != null)
		{
			OnStayPressCallBack (bstaypress);
		}
	}

	private void OnPress(bool isPressed)
	{
		bPressed = isPressed;
		bstaypress = isPressed;
		_waitTime = Time.time + 0.1f;

		if (isPressed == false) 
		{
			OnPressEnd ();
		}
	}

	private void OnPressEnd()
	{
		if (OnPressCallBack != null) 
		{
			OnPressCallBack (false);
		}
	}

	private void OnPressDrag()
	{
		Vector3 ret = ScreenPos_to_NGUIPos (UICamera.currentTouch.pos);
		// Right after a drag starts, pos_y is float.MaxValue, which skips direction reporting. The
		// distance check below then exceeds 80 and sets the baseline to the first touch y.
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
		// The baseline moves only after travel of more than 80 units. A drag from y=0 to y=50
		// keeps reporting up against 0, and reaching y=90 moves the baseline to 90.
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

	public void ResetData()
	{

		bPressed = false;
		bstaypress = false;

		pos_y = 0;
		_waitTime = 0;
	}

	private void OnEnable()
	{
		bstaypress = false;
	}

	private Vector3 ScreenPos_to_NGUIPos (Vector2 screenPos)
	{
		return ScreenPos_to_NGUIPos (new Vector3 (screenPos.x, screenPos.y, 0));
	}
}
