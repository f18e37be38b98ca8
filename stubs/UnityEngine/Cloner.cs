// Stand-in only: the copy behind Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        // Copies a hierarchy (not live yet) and returns the map from each original object and component to its copy.
        // Scripts get their serialized fields copied, engine components all their fields; references into the copied
        // hierarchy (directly or inside lists, arrays and [Serializable] instances) point at the copies.
        internal static Dictionary<Object, Object> Clone(GameObject src)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            Copy(src, null, map, pairs);
            foreach (var (from, to) in pairs)
            {
                var fields = from.GetType().Assembly == typeof(Object).Assembly ? EngineFields(from.GetType()) : Views.Serialized(from.GetType());
                foreach (FieldInfo f in fields) f.SetValue(to, Map(f.GetValue(from), map));
                if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            }
            return map;
        }

        static IEnumerable<FieldInfo> EngineFields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) yield return f;
        }

        static void Copy(GameObject g, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var c = new GameObject(g.name, false) { tag = g.tag, layer = g.layer };
            c.SetActive(g.activeSelf);
            c.transform.SetParent(parent, false);
            c.transform.localPosition = g.transform.localPosition;
            c.transform.localRotation = g.transform.localRotation;
            c.transform.localScale = g.transform.localScale;
            map[g] = c; map[g.transform] = c.transform;
            foreach (var comp in g.components)
                if (!(comp is Transform) && !comp.destroyed)
                {
                    var n = (Component)Activator.CreateInstance(comp.GetType(), true);
                    n.go = c; c.components.Add(n);
                    map[comp] = n; pairs.Add((comp, n));
                }
            foreach (var t in g.transform.children) Copy(t.gameObject, c.transform, map, pairs);
        }

        static object Map(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Map(a.GetValue(i), map), i);
                    return arr;
                case IList l when Views.Element(l.GetType()) != null:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (object e in l) list.Add(Map(e, map));
                    return list;
            }
            if (!Views.IsClass(v.GetType())) return v;
            object copy = Views.New(v.GetType());
            foreach (FieldInfo f in Views.Serialized(v.GetType())) f.SetValue(copy, Map(f.GetValue(v), map));
            return copy;
        }
    }
}
