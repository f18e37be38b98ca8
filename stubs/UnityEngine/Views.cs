// Stand-in only: builds objects from view files (prefabs in Assets/Resources, scenes in Assets/Scenes).
// One object a line, two spaces of indent a child level: `Name Component Component field=N ...`; `!Name` is inactive.
// `field=N` sizes a serialized list of the component before it; on any other field `field=value` sets a number, enum,
// bool, string or vector `x,y[,z]` (a public property too), and `field=@Name` points it at the object so named in the file (`@` alone: the object itself).
// `field=none` leaves a reference empty (None in the inspector). `list=@Name.Method` adds to a list of serialized
// events (NGUI's onChange) one calling Method on the object so named. Before any component, `tag=T` and `layer=N` set the object's tag and layer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Views
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Prefab(string file)
        {
            var roots = Build(file);
            if (roots.Count != 1) Debug.LogError(file + ": a prefab needs exactly one root object");
            return roots.FirstOrDefault() ?? new GameObject(Path.GetFileNameWithoutExtension(file), false);
        }

        internal static List<GameObject> Scene(string name)
        {
            string dir = Path.Combine(Engine.DataPath, "Scenes");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.txt").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase)) : null;
            if (file != null) return Build(file);
            Debug.LogError("Scene '" + name + "' couldn't be loaded: no file " + Path.Combine(dir, name + ".txt"));
            return new List<GameObject>();
        }

        // Builds the file's objects (not live), then fills the components' serialized fields.
        static List<GameObject> Build(string file)
        {
            var roots = new List<GameObject>();
            var path = new List<GameObject>();
            var sets = new Dictionary<Component, Dictionary<string, string>>();
            int lineNo = 0;
            foreach (string line in File.ReadAllLines(file))
            {
                lineNo++;
                string[] tok = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (tok.Length == 0 || tok[0].StartsWith("#")) continue;
                int depth = Math.Min((line.Length - line.TrimStart(' ').Length) / 2, path.Count);
                path.RemoveRange(depth, path.Count - depth);
                var go = new GameObject(tok[0].TrimStart('!'), false);
                if (depth == 0) roots.Add(go); else go.transform.SetParent(path[depth - 1].transform, false);
                path.Add(go);
                Component last = null;
                foreach (string t in tok.Skip(1))
                {
                    int eq = t.IndexOf('=');
                    Type type = eq < 0 ? FindType(t) : null;
                    if (eq > 0 && last == null)
                    {
                        if (t.StartsWith("tag=")) go.tag = t.Substring(4); else go.layer = int.Parse(t.Substring(6));
                    }
                    else if (eq > 0)
                    {
                        if (!sets.TryGetValue(last, out var d)) sets[last] = d = new Dictionary<string, string>();
                        d[t.Substring(0, eq)] = t.Substring(eq + 1);
                    }
                    else if (type != null) last = go.GetComponent(type) is Component c && c.GetType() == type ? c : go.AddComponent(type);
                    else Debug.LogError(file + ":" + lineNo + ": unknown component or size " + t);
                }
                if (tok[0].StartsWith("!")) go.SetActive(false);
            }
            var sizes = new Dictionary<Component, Dictionary<string, int>>();
            foreach (var cs in sets)
            {
                sizes[cs.Key] = new Dictionary<string, int>();
                foreach (var kv in cs.Value)
                {
                    FieldInfo f = Serialized(cs.Key.GetType()).FirstOrDefault(x => x.Name == kv.Key) ?? cs.Key.GetType().GetField(kv.Key);
                    PropertyInfo p = f == null ? cs.Key.GetType().GetProperty(kv.Key) : null;
                    if (p != null) p.SetValue(cs.Key, Value(kv.Value, p.PropertyType, cs.Key.gameObject, roots));
                    else if (f != null && kv.Value.StartsWith("@") && Element(f.FieldType) is Type et && !IsUnity(et))
                    {
                        int dot = kv.Value.LastIndexOf('.');
                        var go = (GameObject)Value(kv.Value.Substring(0, dot), typeof(GameObject), cs.Key.gameObject, roots);
                        string method = kv.Value.Substring(dot + 1);
                        ((IList)f.GetValue(cs.Key)).Add(Activator.CreateInstance(et, go.components.First(c => c.GetType().GetMethod(method) != null), method));
                    }
                    else if (f == null || Element(f.FieldType) != null) sizes[cs.Key][kv.Key] = int.Parse(kv.Value);
                    else if (kv.Value == "none" && IsUnity(f.FieldType)) sizes[cs.Key][kv.Key] = -1;   // Fill leaves it null
                    else f.SetValue(cs.Key, Value(kv.Value, f.FieldType, cs.Key.gameObject, roots));
                }
            }
            var made = new Dictionary<GameObject, int>();
            var queue = new Queue<GameObject>(roots);
            while (queue.Count > 0)
            {
                GameObject go = queue.Dequeue();
                foreach (var c in go.components.ToArray())
                {
                    sizes.TryGetValue(c, out var d);
                    Fill(c, c, d, made.TryGetValue(go, out int m) ? m : 0, made, 0);
                    foreach (var k in d?.Keys ?? Enumerable.Empty<string>()) Debug.LogError(file + ": " + c.GetType().Name + " has no serialized list " + k);
                }
                foreach (var t in go.transform.children) queue.Enqueue(t.gameObject);
            }
            return roots;
        }

        static object Value(string text, Type type, GameObject self, List<GameObject> roots)
        {
            float[] v = type == typeof(Vector3) || type == typeof(Vector2) ? text.Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray() : null;
            if (v != null) return type == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v[2]);
            if (!text.StartsWith("@")) return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
            GameObject go = text == "@" ? self : roots.SelectMany(r => r.transform.Tree()).FirstOrDefault(t => t.name == text.Substring(1))?.gameObject;
            return type == typeof(GameObject) ? go : go?.GetComponent(type);
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            t = Assemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                .FirstOrDefault(x => (x.Name == name || x.FullName == name) && x.IsSubclassOf(typeof(Component)) && !x.IsAbstract);
            if (t != null) types[name] = t;
            return t;
        }

        // The loaded assemblies and those the game's assemblies reference (NGUI may not be loaded before its first use).
        static IEnumerable<Assembly> Assemblies()
        {
            var seen = new Dictionary<string, Assembly>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                Assembly a = queue.Dequeue();
                string n = a.GetName().Name;
                if (!seen.TryAdd(a.FullName, a) || n.StartsWith("System") || n.StartsWith("Microsoft") || n == "netstandard") continue;
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                    try { queue.Enqueue(Assembly.Load(r)); } catch (IOException) { }
            }
            return seen.Values;
        }

        // Unity's rule: public or [SerializeField], not static, readonly or [NonSerialized], of a type Unity serializes.
        internal static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && Storable(f.FieldType)) yield return f;
        }
        internal static bool IsUnity(Type t) => typeof(Object).IsAssignableFrom(t);
        internal static bool IsClass(Type t) => t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !IsUnity(t) && t.Assembly != typeof(object).Assembly && !t.IsGenericType;
        internal static Type Element(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || IsUnity(t) || IsClass(t) || t.IsValueType && (t.IsSerializable || t.Assembly == typeof(Object).Assembly);
        static bool Storable(Type t) => Plain(t) || Element(t) is Type e && Plain(e);

        // Fills the null Unity-object fields of target (a component or a [Serializable] instance inside one) from or
        // under owner's object, gives lists their sizes, and creates null strings, lists and [Serializable] instances.
        static void Fill(object target, Component owner, Dictionary<string, int> sizes, int gen, Dictionary<GameObject, int> made, int depth)
        {
            foreach (FieldInfo f in Serialized(target.GetType()))
            {
                Type ft = f.FieldType, et = Element(ft);
                object v = f.GetValue(target);
                int n = -1;
                if (et != null && sizes != null && sizes.TryGetValue(f.Name, out int size)) { n = size; sizes.Remove(f.Name); }
                // Unlike Unity, where an unassigned object field deserializes as null (None in the
                // inspector), this stub fills it with a descendant of that name carrying the type,
                // or else a new blank child object. Only a field=none entry leaves it null. List
                // elements get the same treatment below: for example, a list field "wheels" of
                // size 2 looks for children "wheels0" and "wheels1".
                if (IsUnity(ft)) { if (!(v is Object o && o) && !(sizes != null && sizes.Remove(f.Name))) f.SetValue(target, Entry(owner, f.Name, ft, gen, made)); }
                else if (ft == typeof(string)) { if (v == null) f.SetValue(target, ""); }
                else if (et != null && (v == null || n >= 0))
                {
                    IList list = ft.IsArray ? Array.CreateInstance(et, Math.Max(n, 0)) : (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < n; i++)
                    {
                        object e = IsUnity(et) ? Entry(owner, f.Name + i, et, gen, made) : et == typeof(string) ? "" : et.IsValueType || !et.IsAbstract ? New(et) : null;
                        if (e != null && IsClass(et) && depth < 7) Fill(e, owner.transform.Tree().FirstOrDefault(t => t.name == f.Name + i) ?? (Component)owner, null, gen, made, depth + 1);
                        if (ft.IsArray) list[i] = e; else list.Add(e);
                    }
                    f.SetValue(target, list);
                }
                else if (IsClass(ft) && depth < 7)
                {
                    // Nested [Serializable] instances are made and filled only down to depth 7
                    // here. Unity's serializer goes down to depth 10.
                    if (v == null) f.SetValue(target, v = New(ft));
                    Fill(v, owner, null, gen, made, depth + 1);
                }
            }
        }

        // Like Unity's deserializer, makes an instance even of a class with no parameterless constructor.
        internal static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        // A child of owner's object (at any depth) named so and carrying the type; else a new blank one.
        static Object Entry(Component owner, string name, Type type, int gen, Dictionary<GameObject, int> made)
        {
            foreach (Transform t in owner.transform.Tree().Skip(1))
                if (t.name == name)
                {
                    if (type == typeof(GameObject)) return t.gameObject;
                    if (t.gameObject.GetComponent(type) is Component c) return c;
                }
            if (type.IsAbstract || type.IsInterface) return null;
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                var a = (Object)New(type);
                a.name = name;
                return a;
            }
            if (gen >= 3) return null;  // a script whose fields hold its own type would otherwise nest forever
            var go = new GameObject(name, false);
            go.transform.SetParent(owner.transform, false);
            made[go] = gen + 1;
            return type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : (Object)go.AddComponent(type);
        }
    }
}
