using System;
using UnityEngine;

/// <summary>
/// Shared helpers and the red-dot bit mask.
/// </summary>
public class GlobalFunc
{
    /// <summary>
    /// Red-dot bits from the server's red-dot message; each bit lights one button (1 and 2
    /// achievements, 64 and 512 the material shop).
    /// </summary>
    public static int _redState;

    /// <summary>
    /// Offset between a user id and the account number shown to players.
    /// </summary>
    public const int UserIdOffset = 100000;

    /// <summary>
    /// The account number shown for a user id, e.g. 25 shows as 100025.
    /// </summary>
    public static int ChangeUserId(int userid)
    {
        return userid + UserIdOffset;
    }

    public static void SetFram(int fram)
    {
        Application.targetFrameRate = fram;
    }

    /// <summary>
    /// Time left from now to target as "hh:mm:ss" (hours may pass 24); "00:00:00" once past.
    /// </summary>
    public static string TimeDateDiff(DateTime target, DateTime now)
    {
        TimeSpan left = target - now;
        if (left.Ticks < 0)
            left = TimeSpan.Zero;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }

    /// <summary>
    /// Angle in degrees (0 to 180) between the camera's facing and the direction to the target;
    /// above 90 the target is behind the camera.
    /// </summary>
    public static float TurnAngle(Transform camera, Transform target)
    {
        return Vector3.Angle(camera.forward, target.position - camera.position);
    }

    /// <summary>
    /// Bearing of the target around the source on the ground plane, 0 to 360 degrees clockwise
    /// from the source's facing: 0 ahead, 90 right, 180 behind, 270 left. -1 without a target.
    /// </summary>
    public static float _getValidAngle(Transform source, Transform target)
    {
        if (target == null)
            return -1f;
        Vector3 dir = target.position - source.position;
        dir.y = 0;
        Vector3 forward = source.forward;
        forward.y = 0;
        float angle = Vector3.Angle(forward, dir);
        if (Vector3.Dot(source.right, dir) < 0)
            angle = 360f - angle;
        return angle;
    }
}
