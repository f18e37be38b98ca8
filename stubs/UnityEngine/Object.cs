// Stand-in for UnityEngine.Object: names, instantiation, destruction and Unity's "destroyed equals null".
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed, asset;
        string _name = "";
        public virtual string name { get => _name; set => _name = value ?? ""; }

        // A destroyed object compares equal to null and converts to false, as in Unity.
        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static Object Instantiate(Object original) => Copy(original, null, null, null);
        public static Object Instantiate(Object original, Transform parent) => Copy(original, parent, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Copy(original, null, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Copy(original, null, null, null);

        static Object Copy(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Objects that are neither GameObjects nor components are copied with
                // MemberwiseClone, a shallow copy whose reference-typed fields point at the
                // original's objects; Unity makes its copy through serialization, so serialized
                // lists and arrays are duplicated.
                Object o = (Object)original.MemberwiseClone();
                o.asset = false; o.name = original.name + "(Clone)";
                return o;
            }
            var map = Cloner.Clone(src);
            GameObject go = (GameObject)map[src];
            go.name = src.name + "(Clone)";
            if (parent != null) go.transform.SetParent(parent, false);
            if (pos.HasValue) { go.transform.position = pos.Value; go.transform.rotation = rot.Value; }
            Engine.MakeLive(go);
            return map[original];
        }

        // Destroy waits until the end of the frame (plus t seconds); DestroyImmediate acts now.
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (Dead(obj)) return;
            Engine.destroys.Add((obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj)
        {
            if (Dead(obj)) return;
            if (obj.asset) { Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name); return; }
            if (obj is GameObject go) Engine.Kill(go);
            else if (obj is Component c) Engine.Kill(c);
            else obj.destroyed = true;
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Here an object that is not a root marks its root as kept, while Unity applies
            // DontDestroyOnLoad only to root GameObjects and logs a warning for others.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Engine.AllObjects.Where(g => g.activeInHierarchy)
            .SelectMany(g => type == typeof(GameObject) ? new Object[] { g } : g.components.Where<Object>(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)))
            .FirstOrDefault();
    }
}
