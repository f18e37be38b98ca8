using System;
using UnityEngine;

/// <summary>
/// A touch button: each press and release reports the touch's world position on the UI camera and
/// whether it is now held. bStopTouch (set while guidance locks input) holds every zone back.
/// </summary>
public class TouchZone : MonoBehaviour
{
    public static bool bStopTouch;

    public event Action<Vector3, bool> OnTouchingEvent;

    void OnPress(bool isPressed)
    {
        // A stopped zone starts no touch, but a release still ends one.
        if (OnTouchingEvent == null || (bStopTouch && isPressed))
            return;
        Vector2 pos = UICamera.currentTouch.pos;
        OnTouchingEvent(UICamera.currentCamera.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0)), isPressed);
    }
}
