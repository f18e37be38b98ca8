/*
 * Parents a transform under a target and resets its local position, rotation and scale so it sits
 * exactly on the target.
 */
using UnityEngine;

/// <summary>
/// 扩展方法类
/// </summary>
public static class ExtendMethod
{
    /// <summary>
    /// 设置挂接节点
    /// </summary>
    public static void SetMountPoint(this Transform tran, Transform target)
    {
        tran.parent = target;
        tran.localPosition = Vector3.zero;
        tran.localRotation = Quaternion.identity;
        tran.localScale = Vector3.one;
    }
}
