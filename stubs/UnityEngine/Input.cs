// Stand-in for UnityEngine.Input, fed by Engine.PressKey and Engine.Touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    /// <summary>
    /// Only position is carried here, while Unity's Touch also reports phase, fingerId,
    /// deltaPosition and more.
    /// </summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static List<Touch> pending = new List<Touch>();
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static List<Touch> touches = new List<Touch>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        internal static void NextFrame()
        {
            up = new HashSet<KeyCode>(held); up.ExceptWith(pressed);
            down = new HashSet<KeyCode>(pressed); down.ExceptWith(held);
            held = pressed; pressed = new HashSet<KeyCode>();
            touches = pending; pending = new List<Touch>();
        }
        internal static void Reset() { pressed.Clear(); held.Clear(); down.Clear(); up.Clear(); pending.Clear(); touches.Clear(); }
    }
}
