/*
 * Tests whether a component is of type T or derives from it.
 */
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        public static bool IsSameOrSubclassOf<T>(this UnityEngine.Component t)
        {
            return t is T;
        }
    }
}
