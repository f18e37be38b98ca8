/*
 * Spinner that lowers rotateObj's fill by 0.01 each frame from 0.99 to 0.01, then jumps back to
 * full, repeating every 100 frames.
 */
using UnityEngine;

/// <summary>
/// UI刷新视图(转圈效果)
/// </summary>
public class UIRefreshView : UIWindowViewBase
{
    public UISprite rotateObj;
    float value = 100;

    protected override void OnOpen()
    {
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        value = value - 1;
        if (value <= 0)
        {
            value = 100f;
        }
        float number = value / 100f;

        rotateObj.fillAmount = number;
    }


}
