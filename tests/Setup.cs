using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine, the game's singletons and MyNetWork are static: no two tests run at once
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
    // Tests run from the build output, which may lie outside the repository: point the engine at
    // the repository's Assets, and PlayerPrefs at a file wiped at each run.
    [ModuleInitializer]
    internal static void Init()
    {
        Engine.DataPath = Path.Combine(Path.GetDirectoryName(Here()), "..", "Assets");
        // a folder of this run's own for PlayerPrefs and the persistent data path (kept under TMPDIR)
        string own = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        if (Directory.Exists(own)) Directory.Delete(own, true);
        Environment.SetEnvironmentVariable("TMPDIR", Directory.CreateDirectory(own).FullName);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(own, "prefs.txt"));
        Engine.Paced = false;
        Snapshot();
    }

    // Each test class starts the game as a new process would: the game's static state (singletons,
    // dispatchers, MyNetWork's session) is put back as its type initializers left it (an object of
    // the game by a new one of its class, a collection by a copy), and the engine is emptied.
    internal static void FreshGame()
    {
        try { ZalviTix.MyNetWork.Close(); } catch (Exception) { }
        foreach ((FieldInfo f, object v) in initial)
        {
            if (!f.IsInitOnly)
                f.SetValue(null, Fresh(v));
            else if (f.GetValue(null) is object live && !IsSystem(live.GetType()) && Fresh(live) is object made && made != live)
                for (Type t = live.GetType(); t != null; t = t.BaseType)  // a readonly singleton is emptied in place
                    foreach (FieldInfo i in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        i.SetValue(live, i.GetValue(made));
        }
        Engine.Reset();
    }

    static bool IsSystem(Type t) => t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System");

    static object Fresh(object v)
    {
        if (v == null || v is string || v is Delegate || v.GetType().IsValueType || v is UnityEngine.Object)
            return v;
        if (v is Array a)
            return a.Clone();
        Type t = v.GetType();
        ConstructorInfo make = IsSystem(t)
            ? t.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsAssignableFrom(t))
            : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        return make == null ? v : make.Invoke(IsSystem(t) ? new[] { v } : null);
    }

    static readonly List<(FieldInfo, object)> initial = new List<(FieldInfo, object)>();

    static void Snapshot()
    {
        Type[] game = typeof(CoreGame).Assembly.GetTypes();
        IEnumerable<Type> types = game.Where(t => !t.ContainsGenericParameters)
            .Concat(typeof(UICamera).Assembly.GetTypes())
            .Concat(game.Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => typeof(UISingleton<>).MakeGenericType(t)))
            .Append(typeof(DispatcherBase<UIDispatcher, object[], string>))
            .Append(typeof(DispatcherBase<SocketDispatcher, byte[], ushort>));
        foreach (Type t in types)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral)
                {
                    initial.Add((f, Fresh(f.GetValue(null))));
                }
    }

    static string Here([CallerFilePath] string path = "") => path;
}
