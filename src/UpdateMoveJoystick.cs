/*
 * Drives a virtual joystick. Drag input sets a thumb offset clamped to a radius, and each frame
 * that offset becomes a clockwise angle from straight up. That angle picks forward or reverse and
 * a steering amount for CarOperationMgr. Drags do nothing until Init supplies the manager. Drag
 * begin turns on the per-frame calculation, while drag end or enabling recenters the thumb and
 * tells the manager to stop.
 */
using System;
using UnityEngine;

public class UpdateMoveJoystick : MonoBehaviour
{
	[SerializeField]
	private Transform Thumb;

	[SerializeField]
	private BoxCollider m_BoxCollider;

	private CarOperationMgr m_CarOperationMgr;	

	private Vector3 _delta = Vector3.zero;

	private Quaternion _rotation;

	public Action<Quaternion> OnMoveJoystick;

	private float radius;

	private float maxvalue = 110f;

	private float minvalue = 10f;

	private float maxlimitvalue = 90f;

	[HideInInspector]
	public bool bStartJoystick;

	private bool bCalculatePosition;

	private bool bOnStartETC;

	void Start()
	{
		SetRadius();
	}

	public void Init(CarOperationMgr _CarOperationMgr)
	{
		m_CarOperationMgr = _CarOperationMgr;
		bStartJoystick = true;
	}

	private void SetRadius()
	{
		if (m_BoxCollider.size.x >= m_BoxCollider.size.y) 
		{
			radius = m_BoxCollider.size.x * 0.5f;
		} 
		if (m_BoxCollider.size.x < m_BoxCollider.size.y) 
		{
			radius = m_BoxCollider.size.y * 0.5f;
		} 
	}

	private void OnEnable()
	{
		ResetDrag();
	}

	private void Update()
	{
		CalculatePosition ();
	}

	public void OnDragBegin()
	{
		bCalculatePosition = true;
	}

	public void OnDrag()
	{
		if (bStartJoystick) 
		{
			CalculateJoystickAxis ();
		}
	}

	public void OnDragMoveEnd()
	{
		ResetDrag ();
	}

	public void ResetDrag()
	{
		_delta = Vector2.zero;
		Thumb.localPosition = _delta;
		bCalculatePosition = false;
		bOnStartETC = true;
		if (m_CarOperationMgr != null) 
		{
			m_CarOperationMgr.SetInitVelValue (false);
			m_CarOperationMgr.OnLeaveRotateCarOperation ();
		}
	}

	private void CalculateJoystickAxis()
	{
		if (m_CarOperationMgr != null) 
		{
			Vector3 newPos = ScreenPos_to_NGUIPos(UICamera.currentTouch.pos);
			// Offset of the touch from the joystick, clamped to radius: with radius 100, a touch
			// at (0,150) becomes (0,100).
			newPos -= transform.localPosition;

			if (newPos.magnitude > radius)
				newPos = newPos.normalized * radius;

			_delta = newPos;
		}
	}

	private void CalculatePosition()
	{
		if (bCalculatePosition == false)
			return;

		float distance = Vector3.Distance(_delta , Vector3.zero);
		// Dead zone: offsets under 20% of radius leave both the thumb and the car untouched.
		if (distance < radius * 0.2f)
			return;
		Thumb.localPosition = _delta;

		// Vector3.Angle gives 0..180, so left-side offsets are mirrored to 180..360. For example,
		// (10,10) gives 45, (-10,10) gives 315, and straight down gives 180.
		float _axisValue = _delta.x >= 0 ? Vector3.Angle(_delta, new Vector2(0,1)) : 360 - Vector3.Angle(_delta, new Vector2(0,1));

		m_CarOperationMgr.SetInitVelValue (true);
		// This is the angle for moving in a straight line. Until a direction is chosen after a
		// reset, forward accepts 0..115 or 245..360 and back only 165..195, and angles in between
		// choose nothing. Later frames use the narrower forward range of 0..90 or 270..360.
		if (bOnStartETC) 
		{
			//以直线运动时的夹角
			if (
				(_axisValue >= 0 && _axisValue <= (90 + 25)) 
				|| (_axisValue >= ((360 - 90) - 25) && _axisValue <= 360)
			) 
			{
				OnForward ();
				bOnStartETC = false;
			}
			else if (_axisValue > 180 - 15 && _axisValue < 180 + 15) {
				OnBack ();
				bOnStartETC = false;
			}
		}
		else
		{
			if ((_axisValue >= 0 && _axisValue <= 90) || (_axisValue > (360 - 90) && _axisValue <= 360)) 
			{
				OnForward ();
			} 
			else if (_axisValue > 180 - 15 && _axisValue <= 180 + 15) {
				OnBack ();
			}
		}

		// Angles in 5..175 steer right and 185..355 steer left; near-straight angles steer neither
		// way.
		if (_axisValue > 5 && _axisValue <= (90 + 85)) 
		{
			OnRight(_axisValue, 5, (90 + 85), 90);
		}

		if (_axisValue > (180 + 5) && _axisValue <= (360 - 5)) 
		{
			OnLeft(_axisValue, (180 + 5), (360 - 5), 270);
		}
			
	}

	private void OnRight(float value, float from, float to, float middle) 
	{
		if (m_CarOperationMgr.m_IsReverse) 
		{
			// In reverse the angle is measured from straight down and the sign flips: 150 becomes
			// 30, scales to about 36.7, and is sent as -1 with 31.7.
			value = 180 - (value);
			value = GetValue (value);
			m_CarOperationMgr.OnRotateCarOperation(-1,1f,value - 5);
		} 
		else
		{
			value = GetValue (value);
			m_CarOperationMgr.OnRotateCarOperation(1,1f,value - 5);
		}
	}

	private void OnLeft(float value, float from, float to, float middle) 
	{
		if (m_CarOperationMgr.m_IsReverse) 
		{
			value = value - 180;
			value = GetValue (value);
			m_CarOperationMgr.OnRotateCarOperation(1,1f,value - 5);
		} 
		else
		{
			value = 360 - value;
			value = GetValue (value);
			m_CarOperationMgr.OnRotateCarOperation(-1,1f,value - 5);
		}
	}

	private float GetValue(float value)
	{
		// Below minvalue the angle passes unscaled. Otherwise it is capped at 90 and scaled by
		// 110/90, so 45 gives 55 and 120 gives 110, before callers subtract 5.
		if (value < this.minvalue) 
		{
			return value;
		}
		float modeValue = value;
		if (value > this.maxlimitvalue) 
		{
			modeValue = this.maxlimitvalue;
		}
		float x = modeValue * (this.maxvalue / this.maxlimitvalue);
		return x;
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

	private void OnForward()
	{
		m_CarOperationMgr.SetBackCarReverse(false);
	}

	private void OnBack()
	{
		m_CarOperationMgr.SetBackCarReverse(true);
	}

}
