// Stand-in for UnityEngine.Resources: loads Assets/Resources/<path> (case-insensitive) as view-file prefabs, TextAssets or blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        // A .txt file is a view file when a GameObject, Object or Component is asked, else a TextAsset; any other file
        // is a TextAsset; a path with no file is missing art and loads as a blank placeholder of the asked type.
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            bool view = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string[] files = Files(path);
            string txt = files.FirstOrDefault(f => f.EndsWith(".txt", StringComparison.OrdinalIgnoreCase)), file = txt ?? files.FirstOrDefault();
            Object o;
            if (view && txt != null) o = Cached(path + "|view", () => Views.Prefab(txt));
            else if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
                return Cached(path + "|text", () => new TextAsset { name = last, bytes = File.ReadAllBytes(file) });
            else if (view)
                o = Cached(path + "|" + type.FullName, () =>
                {
                    // Unity's Resources.Load returns null for a path with no asset, while this
                    // stub builds a GameObject named after the last path part.
                    var g = new GameObject(last, false);
                    if (type.IsSubclassOf(typeof(Component)) && !type.IsAbstract) g.AddComponent(type);
                    return g;
                });
            else return type.IsAbstract ? null : Cached(path + "|" + type.FullName, () => { var a = (Object)Views.New(type); a.name = last; return a; });
            return type.IsSubclassOf(typeof(Component)) ? ((GameObject)o).GetComponent(type) : o;
        }

        /// <summary>
        /// Nothing is unloaded and the cache keeps every asset; the returned operation is already
        /// done, whereas Unity frees unreferenced assets over following frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };

        static Object Cached(string key, Func<Object> make)
        {
            if (cache.TryGetValue(key, out Object o)) return o;
            o = make();
            o.asset = true;
            if (o is GameObject g) foreach (var t in g.transform.Tree()) { t.gameObject.asset = true; t.gameObject.components.ForEach(c => c.asset = true); }
            return cache[key] = o;
        }

        static string[] Files(string path)
        {
            string dir = Path.Combine(Engine.DataPath, "Resources");
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1 && dir != null; i++)
                dir = Directory.Exists(dir) ? Directory.GetDirectories(dir).FirstOrDefault(d => Path.GetFileName(d).Equals(parts[i], StringComparison.OrdinalIgnoreCase)) : null;
            if (dir == null || !Directory.Exists(dir)) return new string[0];
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f).Equals(parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase)).ToArray();
        }
    }
}
