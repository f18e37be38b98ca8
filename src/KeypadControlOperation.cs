/*
 * Connects five TouchKeypadControl widgets to one set of public callbacks for game code. Start
 * hooks each widget's events to private handlers. Those handlers forward up and down key presses,
 * left and right rotation and its end, and upward swipes on the left and right pads with their end
 * events. Upward swipes are throttled per side, so each side reports at most one per second.
 */
using System;
using UnityEngine;

public class KeypadControlOperation : MonoBehaviour
{
	[SerializeField]
	private TouchKeypadControl leftTouchControl;

	[SerializeField]
	private TouchKeypadControl rightTouchControl;

	[SerializeField]
	private TouchKeypadControl leftRightKeypadControl;

	[SerializeField]
	private TouchKeypadControl upKeypadControl;

	[SerializeField]
	private TouchKeypadControl downKeypadControl;

	public Action<bool> OnDownCallBack;

	public Action<bool> OnUpCallBack;

	public Action OnRightRotateCallBack;

	public Action OnLeftRotateCallBack;

	public Action OnRotateEndCallBack;

	public Action OnRightUpCallBack;

	public Action OnRightUpEndCallBack;

	public Action OnLeftUpCallBack;

	public Action OnLeftUpEndCallBack;

	private float _rightTouchTime;

	private float _leftTouchTime;

	private float _rightTime = 1.0f;

	private float _leftTime = 1.0f;

	void Start()
	{
		// Uses =, so any handler set on these widgets before Start is replaced.
		leftTouchControl.OnTouchUpCallBack = OnLeftTouchUp;
		leftTouchControl.OnTouchEndCallBack = OnLeftTouchEndCallBack;
		rightTouchControl.OnTouchUpCallBack = OnRightTouchUp;
		rightTouchControl.OnTouchEndCallBack = OnRightTouchEndCallBack;
		leftRightKeypadControl.OnLeftKeypadCallBack = OnLeftKeypadPress;
		leftRightKeypadControl.OnRightKeypadCallBack = OnRightKeypadPress;
		leftRightKeypadControl.OnPressEndKeypadCallBack = OnPressEndKeypadCallBack;
		upKeypadControl.OnKeypadPressCallBack = OnUpKeypadPress;
		downKeypadControl.OnKeypadPressCallBack = OnDownKeypadPress;
	}

	private void OnPressEndKeypadCallBack()
	{
		if (OnRotateEndCallBack != null) 
		{
			OnRotateEndCallBack();
		}
	}

	private void OnDownKeypadPress(bool obj)
	{
		if (OnDownCallBack != null)
		{
			OnDownCallBack(obj);
		}
	}

	private void OnUpKeypadPress(bool obj)
	{
		if (OnUpCallBack != null)
		{
			OnUpCallBack(obj);
		}
	}

	private void OnRightKeypadPress()
	{
		if (OnRightRotateCallBack != null) 
		{
			OnRightRotateCallBack ();
		}
	}

	private void OnLeftKeypadPress()
	{
		if (OnLeftRotateCallBack != null) 
		{
			OnLeftRotateCallBack ();
		}
	}

	private void OnRightTouchEndCallBack()
	{
		if (OnRightUpEndCallBack != null) 
		{
			OnRightUpEndCallBack ();
		}
	}

	private void OnRightTouchUp()
	{
		// _rightTouchTime is the earliest time another swipe may pass. It starts at 0, so a swipe
		// at t=3.0 fires and moves it to 4.0, and repeated swipe events before 4.0 are dropped.
		if (Time.time < _rightTouchTime)
		{
			return;
		}
		_rightTouchTime = Time.time + _rightTime;
		if (OnRightUpCallBack != null) 
		{
			OnRightUpCallBack ();
		}
	}

	private void OnLeftTouchEndCallBack()
	{
		if (OnLeftUpEndCallBack != null) 
		{
			OnLeftUpEndCallBack ();
		}
	}

	private void OnLeftTouchUp()
	{
		// Same one-second throttle as the right side, tracked separately so the two pads don't
		// block each other.
		if (Time.time < _leftTouchTime)
		{
			return;
		}
		_leftTouchTime = Time.time + _leftTime;
		if (OnLeftUpCallBack != null) 
		{
			OnLeftUpCallBack ();
		}
	}

	void Update()
	{
		
	}
}
