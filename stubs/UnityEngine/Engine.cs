// Stand-in only (not Unity API): the player loop that drives the stand-in engine, for the start program and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Invocation { public MonoBehaviour mb; public string method; public float time; }
        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        static string dataPath;

        /// <summary>When true, Run sleeps so game time keeps to real time.</summary>
        public static bool Paced = true;
        /// <summary>Set by Application.Quit; Run stops when it is set.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Name of the scene last loaded ("" before any).</summary>
        public static string SceneName { get; private set; } = "";
        /// <summary>The Assets folder (Application.dataPath): UNITY_DATA_PATH, else the first "Assets" folder up from the current directory, then from the program's folder.</summary>
        public static string DataPath { get => dataPath ??= Application.FindAssets(); set => dataPath = value; }
        /// <summary>Live root objects of the scene (DontDestroyOnLoad ones included), in creation order.</summary>
        public static GameObject[] Roots => objects.Where(g => g.transform.parent == null).ToArray();
        /// <summary>Every live GameObject, in creation order.</summary>
        public static GameObject[] AllObjects => objects.ToArray();

        /// <summary>Holds a key down for exactly the next frame: GetKeyDown/GetKey then, GetKeyUp the frame after.</summary>
        public static void PressKey(KeyCode key) => Input.pressed.Add(key);
        /// <summary>A finger on the screen at this position during the next frame (call every frame to hold it).</summary>
        public static void Touch(Vector2 position) => Input.pending.Add(new Touch { position = position });
        /// <summary>Sends OnApplicationPause(paused) and OnApplicationFocus(!paused) to every live script.</summary>
        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); Broadcast("OnApplicationFocus", !paused); }

        /// <summary>Runs one frame: time, input, scene loads, FixedUpdate + physics steps, Start, Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines, destroys.</summary>
        public static void Frame()
        {
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            Time.Advance(dt);
            Input.NextFrame();
            Loads();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixed = true;
                RunStarts();
                Each("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixed = false;
            }
            RunStarts();
            Each("Update");
            foreach (var i in invokes.ToArray())
            {
                if (i.time > Time.time || !invokes.Remove(i) || !i.mb) continue;
                if (!Call(i.mb, i.method, null)) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.method + " couldn't be called.");
            }
            Resume(false);
            Each("LateUpdate");
            Resume(true);
            foreach (var d in destroys.ToArray())
                if (d.time <= Time.time && destroys.Remove(d)) Object.DestroyImmediate(d.obj);
        }

        /// <summary>Runs frames for this much (unscaled) game time; paced to real time when Paced is true.</summary>
        public static void Run(float seconds)
        {
            var sw = Stopwatch.StartNew();
            for (double t = 0; t < seconds - 1e-6 && !QuitRequested;)
            {
                Frame();
                t += Time.unscaledDeltaTime;
                double ahead = t - sw.Elapsed.TotalSeconds;
                if (Paced && ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }

        /// <summary>Wipes every object, coroutine, pending load, asset cache, time, input and settings (for tests).</summary>
        public static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); loads.Clear(); pendingStart.Clear();
            Resources.cache.Clear(); PlayerPrefs.values = null;
            Time.Reset(); Input.Reset(); clock.Restart();
            SceneName = ""; QuitRequested = false; Application.targetFrameRate = -1;
        }

        static void Each(string message)
        {
            foreach (var go in objects.ToArray())
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.started && mb.enabled && !mb.destroyed && go.activeInHierarchy) Call(mb, message, null);
        }
        static void Broadcast(string message, object arg)
        {
            foreach (var go in objects.ToArray()) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static void RunStarts()
        {
            foreach (var mb in pendingStart.ToArray())
            {
                if (mb.destroyed) pendingStart.Remove(mb);
                else if (mb.enabled && mb.gameObject.activeInHierarchy) { pendingStart.Remove(mb); mb.started = true; Call(mb, "Start", null); }
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
                if (c.Ready(endOfFrame)) c.Step(endOfFrame);
        }

        static void Loads()
        {
            while (loads.Count > 0)
            {
                AsyncOperation op = loads[0];
                op.progress = Math.Max(op.progress, 0.9f);
                if (!op.allowSceneActivation) break;
                loads.RemoveAt(0);
                foreach (var r in Roots) if (!r.keep) Kill(r);
                var roots = Views.Scene(op.scene);
                SceneName = op.scene;
                foreach (var r in roots) MakeLive(r);
                op.progress = 1f; op.isDone = true;
            }
        }

        // Calls a message method (any access, no argument or one) found on the script's class or its bases.
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methods[(type, name)] = m;
            }
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                object r = m.Invoke(mb, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
            return true;
        }

        // Puts a built hierarchy into the scene and wakes it if active.
        internal static void MakeLive(GameObject root)
        {
            foreach (var t in root.transform.Tree()) { t.gameObject.live = true; objects.Add(t.gameObject); }
            if (root.activeInHierarchy) Activate(root);
        }

        // After an object's activeSelf or parent changed: runs Awake/OnEnable or OnDisable when activeInHierarchy flipped.
        internal static void Changed(GameObject go, bool was)
        {
            if (!go.live || go.destroyed || go.activeInHierarchy == was) return;
            if (was) Deactivate(go); else Activate(go);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; pendingStart.Add(mb); Call(mb, "Awake", null); }
            if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable", null); }
        }

        internal static void Toggled(MonoBehaviour mb)
        {
            if (mb.gameObject == null || !mb.gameObject.live || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable", null); }
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (go.activeInHierarchy) Wake(c);
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf && go.activeInHierarchy) Activate(t.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    coroutines.RemoveAll(r => r.owner == mb && r.Stop());
                    if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable", null); }
                }
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf) Deactivate(t.gameObject);
        }

        internal static void Kill(GameObject go)
        {
            var tree = go.transform.Tree().Select(t => t.gameObject).ToList();
            if (go.live && go.activeInHierarchy) Deactivate(go);
            foreach (var g in tree)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                    if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy", null);
            go.transform.parent?.children.Remove(go.transform);
            foreach (var g in tree) { g.destroyed = true; foreach (var c in g.components) Gone(c); }
            objects.RemoveAll(g => g.destroyed);
        }

        internal static void Kill(Component c)
        {
            if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
            if (c is MonoBehaviour mb)
            {
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable", null); }
                if (mb.awoken) Call(mb, "OnDestroy", null);
            }
            c.gameObject.components.Remove(c);
            Gone(c);
        }

        static void Gone(Component c)
        {
            c.destroyed = true;
            coroutines.RemoveAll(r => r.owner == c && r.Stop());
            invokes.RemoveAll(i => i.mb == c);
        }
    }
}
