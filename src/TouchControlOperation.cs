/*
 * Combines the left and right TouchControl widgets into one PressState reported every frame: right
 * alone, left alone, both for back, or none. Each side's press flag and swipe-up flag come from
 * that widget's callbacks. A set swipe-up flag holds back that side's press report until the swipe
 * ends. Holding Z acts as both sides pressed. Enabling the component resets both widgets and all
 * flags.
 */
using System;
using UnityEngine;

public class TouchControlOperation : MonoBehaviour
{
	public enum PressState
	{
		none,
		left,
		right,
		back
	}

	[SerializeField]
	private TouchControl leftTouchControl;

	[SerializeField]
	private TouchControl rightTouchControl;

	public Action OnLeftTouchUpCallBack;

	public Action OnRightTouchUpCallBack;

	public Action<PressState> OnPressCallBack;

	public Action OnLeavePressRotate;

	private PressState CurrPressState;

	private bool bRightPress;

	private bool bLeftPress;

	private bool bLeftTouchUp;

	private bool bRightTouchUp;

	private float _leftTouchTime;

	private float _rightTouchTime;

	private float _leftTime = 1.0f;

	private float _rightTime = 1.0f;

	void Start()
	{
		CurrPressState = PressState.none;
		leftTouchControl.OnPressCallBack = OnLeftPress;
		leftTouchControl.OnTouchUpCallBack = OnLeftTouchUp;
		leftTouchControl.OnTouchEndCallBack = OnLeftTouchEndCallBack;
		rightTouchControl.OnPressCallBack = OnRightPress;  
		rightTouchControl.OnTouchUpCallBack = OnRightTouchUp;
		rightTouchControl.OnTouchEndCallBack = OnRightTouchEndCallBack;
	}

	private void OnRightTouchEndCallBack()
	{
		bRightTouchUp = false;
	}

	private void OnLeftTouchEndCallBack()
	{
		bLeftTouchUp = false;
	}

	private void OnLeftTouchUp()
	{
		bLeftTouchUp = true;
	}

	private void OnRightTouchUp()
	{
		bRightTouchUp = true;
	}

	private void OnRightPress(bool obj)
	{
		bRightPress = obj;
	}

	private void OnLeftPress(bool obj)
	{
		bLeftPress = obj;
	}

	void Update()
	{
		// While this side's swipe-up flag is set, nothing is reported and CurrPressState keeps its
		// earlier value.
		if (bRightPress && !bLeftPress)
		{
			if (OnPressCallBack != null && !bRightTouchUp) 
			{
				OnPressCallBack (PressState.right);
				CurrPressState = PressState.right;
			}
		}

		if (!bRightPress && bLeftPress)
		{
			if (OnPressCallBack != null && !bLeftTouchUp)
			{
				OnPressCallBack (PressState.left);
				CurrPressState = PressState.left;
			}
		}

		if (bRightPress && bLeftPress)
		{
			// Runs on every frame both sides are held while the state is not yet back, including
			// frames where a swipe-up flag blocks the back report.
			if (OnLeavePressRotate != null && CurrPressState != PressState.back) 
			{
				OnLeavePressRotate ();
			}
			if (OnPressCallBack != null && !bLeftTouchUp && !bRightTouchUp) 
			{
				OnPressCallBack (PressState.back);
				CurrPressState = PressState.back;
			}
		}

		// Read after the checks above, so a Z press appears in the next frame's state.
		if (Input.GetKey (KeyCode.Z)) 
		{
			bRightPress = true;
			bLeftPress = true;
		}

		if (Input.GetKeyUp (KeyCode.Z)) 
		{
			bRightPress = false;
			bLeftPress = false;
		}

		// PressState.none is reported every idle frame. OnLeavePressRotate fires only on the first
		// idle frame after another state.
		if (!bRightPress && !bLeftPress)
		{
			if (OnLeavePressRotate != null && CurrPressState != PressState.none) 
			{
				OnLeavePressRotate ();
			}

			if (OnPressCallBack != null) 
			{
				OnPressCallBack (PressState.none);
				CurrPressState = PressState.none;
			}
		}
	}

	public void ResetData()
	{
		leftTouchControl.ResetData ();
		rightTouchControl.ResetData ();

		_rightTouchTime = 0.0f;
		_rightTime = 1.0f;

		CurrPressState = PressState.none;
		bRightPress = false;
		bLeftPress = false;
		bLeftTouchUp = false;
		bRightTouchUp = false;
		if (OnLeavePressRotate != null) 
		{
			OnLeavePressRotate ();
		}
	}

	private void OnEnable()
	{
		ResetData ();
	}
}
