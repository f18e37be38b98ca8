// The start: the host's part of Unity's player. It points the game at the login server named by
// --server HOST:PORT, loads the first scene, runs frames, and takes typed commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Player
{
    public const string FirstScene = "loginScene";

    public static void Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--server")
            {
                string[] hostPort = args[i + 1].Split(':');
                CommonDefines._loginIp = hostPort[0];
                CommonDefines._loginPort = int.Parse(hostPort[1]);
            }
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && Command(line, Console.Out))
        {
        }
    }

    /// <summary>Loads the first scene and runs the frames that bring it up.</summary>
    public static void Start()
    {
        SceneManager.LoadScene(FirstScene);
        Engine.Frame();
    }

    /// <summary>Runs one typed command; false once the player should quit.</summary>
    public static bool Command(string line, System.IO.TextWriter output)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        switch (words[0])
        {
            case "click":
            case "press":
            case "release":
                GameObject target = Find(words[1]);
                if (target == null)
                    output.WriteLine("no active object " + words[1]);
                else if (words[0] == "click")
                    Click(target);
                else
                    target.SendMessage("OnPress", words[0] == "press", SendMessageOptions.DontRequireReceiver);
                break;
            case "type":
                GameObject field = Find(words[1]);
                UIInput input = field == null ? null : field.GetComponentInChildren<UIInput>();
                if (input == null)
                    output.WriteLine("no input " + words[1]);
                else
                    input.value = words.Length > 2 ? words[2] : string.Empty;
                break;
            case "key":
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return true;
            case "show":
                output.Write(Show());
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command " + words[0]);
                break;
        }
        Engine.Frame();
        return true;
    }

    /// <summary>A click as NGUI delivers it: OnClick to the object's components (its listener and buttons run their handlers once).</summary>
    public static void Click(GameObject go)
    {
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>The last active object in the scene named NAME, or at the end of PATH.</summary>
    public static GameObject Find(string nameOrPath)
    {
        string[] path = nameOrPath.Split('/');
        GameObject found = null;
        foreach (GameObject go in Active())
            if (Matches(go.transform, path, path.Length - 1))
                found = go;
        return found;
    }

    static bool Matches(Transform t, string[] path, int i)
    {
        if (t == null || t.name != path[i])
            return false;
        return i == 0 || Matches(t.parent, path, i - 1);
    }

    static IEnumerable<GameObject> Active()
    {
        return Engine.Roots.Where(root => root.activeSelf).SelectMany(root => Below(root.transform));
    }

    static IEnumerable<GameObject> Below(Transform t)
    {
        yield return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf)
                foreach (GameObject go in Below(t.GetChild(i)))
                    yield return go;
    }

    /// <summary>The active objects, indented by depth, with each label's text and input's value.</summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject go in Active())
        {
            int depth = 0;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                depth++;
            screen.Append(' ', depth * 2).Append(go.name);
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && !string.IsNullOrEmpty(label.text))
                screen.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
            UIInput input = go.GetComponent<UIInput>();
            if (input != null)
                screen.Append(" [").Append(input.value).Append(']');
            screen.Append('\n');
        }
        return screen.ToString();
    }
}
