/*
 * Relays an animation-end notification to an optional callback; nothing happens when it is unset.
 */
using System;
using UnityEngine;

public class DetectionAnimationEnd : MonoBehaviour
{
    public Action OnEndCallBack;


    public void OnAnimationEnd()
    {
        if (OnEndCallBack != null)
        {
            OnEndCallBack();
        }
    }

}
