// Stand-in for Unity's camera (pinhole or orthographic projection onto the screen) and immediate-mode GUI.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5;
        public bool orthographic;
        public Rect rect = new Rect(0, 0, 1, 1);

        // The first enabled camera tagged MainCamera, else any enabled camera.
        public static Camera main
        {
            get
            {
                var cams = Physics.Live<Camera>().Where(c => c.enabled).ToList();
                // Unlike this fallback, Unity gives null when no enabled camera is tagged
                // MainCamera.
                return cams.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? cams.FirstOrDefault();
            }
        }

        float pixelWidth => rect.width * Screen.width;
        float pixelHeight => rect.height * Screen.height;
        float aspect => pixelHeight > 0 ? pixelWidth / pixelHeight : 1;
        /// <summary>
        /// Draws nothing, unlike Unity's Render, which renders the camera's view at once.
        /// </summary>
        public void Render() { }

        // Half the view's height and width at distance z in front of the camera.
        Vector2 HalfView(float z)
        {
            float h = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }
        Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector2 hv = HalfView(l.z);
            if (hv.y == 0) return new Vector3(0.5f, 0.5f, l.z);
            return new Vector3(0.5f + 0.5f * l.x / hv.x, 0.5f + 0.5f * l.y / hv.y, l.z);
        }
        Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 hv = HalfView(v.z);
            return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * hv.x, (v.y - 0.5f) * 2 * hv.y, v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(rect.x * Screen.width + v.x * pixelWidth, rect.y * Screen.height + v.y * pixelHeight, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) =>
            ViewportToWorldPoint(new Vector3((s.x - rect.x * Screen.width) / pixelWidth, (s.y - rect.y * Screen.height) / pixelHeight, s.z));
    }

    public class GUIStyleState { public Texture2D background; public Color textColor = Color.black; }
    public class GUIStyle { public int fontSize; public GUIStyleState normal = new GUIStyleState(); }

    // Immediate-mode GUI draws nothing and is never clicked.
    public static class GUI
    {
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) => false;
    }
}
