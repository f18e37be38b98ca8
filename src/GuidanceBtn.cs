/*
 * Holds the names of the UI elements that guidance steps point at.
 */
using UnityEngine;

public class GuidanceBtn
{
    //界面是虚拟摇杆
    public const string ETCJoystick = "ETCJoystick";
    //公用的界面
    public const string ConfirmBtn = "ConfirmBtn";
    //引导道具界面
    public const string btnMomentMove = "btnMomentMove";
}
