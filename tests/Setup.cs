using System.IO;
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
        string prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        File.Delete(prefs);
        System.Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        Engine.Paced = false;
    }

    static string Here([CallerFilePath] string path = "") => path;
}
