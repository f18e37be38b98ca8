// The start: the host's part of Unity's player. It points the game at the login server named by
// --server HOST:PORT (and sets its channel by --channel NAME), loads the first scene, runs frames, and takes
// typed commands from standard input until their end or the game's Application.Quit.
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
            else if (args[i] == "--channel")
                CommonDefines._EchannelType = Enum.Parse<CommonDefines.EchannelType>(args[i + 1]);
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

    /// <summary>Runs one typed command; false once the player should quit (the command quit, or the game's Application.Quit).</summary>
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
            case "drag":
                GameObject dragged = Find(words[1]);
                string[] move = words.Length > 2 ? words[2].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
                if (dragged == null)
                    output.WriteLine("no active object " + words[1]);
                else if (move.Length < 2)
                    output.WriteLine("drag NAME DX DY [SECONDS]");
                else
                    Drag(dragged, new Vector2(float.Parse(move[0], CultureInfo.InvariantCulture), float.Parse(move[1], CultureInfo.InvariantCulture)),
                        move.Length > 2 ? float.Parse(move[2], CultureInfo.InvariantCulture) : 0.5f);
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
                return !Engine.QuitRequested;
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
        return !Engine.QuitRequested;
    }

    /// <summary>A click as NGUI delivers it: OnClick to the object's components (its listener and buttons run their handlers once).</summary>
    public static void Click(GameObject go)
    {
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>A finger pressed on go's spot on the screen, moved by delta pixels evenly over that many seconds (frames run meanwhile),
    /// then lifted: OnPress(true), OnDragStart, OnDrag(delta) each frame, OnDragEnd, OnPress(false), with UICamera.currentTouch set as NGUI sets it.</summary>
    public static void Drag(GameObject go, Vector2 delta, float seconds)
    {
        UICamera.MouseOrTouch touch = UICamera.currentTouch;
        Vector2 start = UICamera.currentCamera.WorldToScreenPoint(go.transform.position);
        touch.pos = start;
        touch.delta = Vector2.zero;
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        Engine.Frame();
        int frames = Math.Max(1, (int)Math.Round(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30)));
        for (int i = 1; i <= frames; i++)
        {
            Vector2 pos = start + delta * ((float)i / frames);
            touch.delta = pos - touch.pos;
            touch.pos = pos;
            if (i == 1)
                go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnDrag", touch.delta, SendMessageOptions.DontRequireReceiver);
            Engine.Run(seconds / frames);
        }
        touch.delta = Vector2.zero;
        go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>The last active object in the scene named NAME, or at the end of PATH; a step NAME#N is the Nth active object so named, in show's order.</summary>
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
        string[] step = path[i].Split('#');
        if (t == null || t.name != step[0] || step.Length > 1 && Active().Where(go => go.name == step[0]).ElementAtOrDefault(int.Parse(step[1]) - 1) != t.gameObject)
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

    /// <summary>The active objects, indented by depth, with each label's text, input's value and bar's fill (a slider's value, a
    /// sprite's fill amount other than 1) as =F; outside the UI root,
    /// a world position other than the origin (and its parent's) as @x,z and a car's heading as hDEGREES.</summary>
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
            UISprite sprite = go.GetComponent<UISprite>();
            UISlider slider = go.GetComponent<UISlider>();
            if (sprite != null && sprite.fillAmount != 1f || slider != null)
                screen.Append(string.Format(CultureInfo.InvariantCulture, " ={0:0.00}", slider != null ? slider.value : sprite.fillAmount));
            string spot = Spot(go.transform);
            if (spot != "" && go.transform.root.GetComponent<UIRoot>() == null && (go.transform.parent == null || spot != Spot(go.transform.parent)))
            {
                screen.Append(spot);
                if (go.GetComponent<CarEvent>() != null)
                    screen.Append(string.Format(CultureInfo.InvariantCulture, " h{0:0}", go.transform.eulerAngles.y));
            }
            screen.Append('\n');
        }
        return screen.ToString();
    }

    static string Spot(Transform t)
    {
        Vector3 at = t.position;
        return at == Vector3.zero ? "" : string.Format(CultureInfo.InvariantCulture, " @{0:0.0},{1:0.0}", at.x, at.z);
    }
}
