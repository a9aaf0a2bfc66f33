// The host: does Unity's part for the game. It loads the first scene (the splash) and runs frames at 30 per second of
// game time; commands, one a line: click <path> [handler], swipe left|right|up|down, tap, key <KeyCode>, wait <seconds>,
// show <path>, quit.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class GameHost
{
    public const string FirstScene = "splash";
    readonly Action<string> m_Out;

    public GameHost(Action<string> output) { m_Out = output; }

    /// <summary>A fresh start of the game: loads the splash scene and runs its first frame.</summary>
    public void Start()
    {
        Engine.Reset();
        PlayerPrefs.Reload();
        Engine.LoadLevel(FirstScene);
        Engine.Step();
    }

    public bool Quit { get { return Engine.QuitRequested; } }

    public void Execute(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
        string cmd = parts[0], arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (cmd)
        {
            case "": break;
            case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "click": Click(arg); Engine.Step(); break;
            case "tap": Mouse(Vector3.zero, Vector3.zero); break;
            case "swipe":
                var d = arg == "left" ? new Vector3(-200, 0, 0) : arg == "right" ? new Vector3(200, 0, 0) : arg == "up" ? new Vector3(0, 200, 0) : new Vector3(0, -200, 0);
                Mouse(Vector3.zero, d);
                break;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Engine.Step(); break;
            case "show": Show(arg); break;
            case "quit": Engine.QuitRequested = true; break;
            default: m_Out("unknown command: " + cmd); break;
        }
    }

    void Mouse(Vector3 from, Vector3 delta)
    {
        Vector3 start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0) + from;
        Input.SetMouse(0, start, TouchPhase.Began); Engine.Step();
        Input.SetMouse(0, start + delta, TouchPhase.Moved); Engine.Step();
        Input.SetMouse(0, start + delta, TouchPhase.Ended); Engine.Step();
    }

    /// <summary>What tapping the button does: its OnClick message (NGUI delivers it with the button's delegates), or only the named handler its delegate targets.</summary>
    void Click(string arg)
    {
        string path = arg, handler = null;
        int sp = arg.LastIndexOf(' ');
        if (sp > 0 && !arg.Substring(sp + 1).Contains("/") && arg.Substring(sp + 1).StartsWith("Invoke_")) { path = arg.Substring(0, sp); handler = arg.Substring(sp + 1); }
        GameObject go = GameObject.Find(path);
        if (go == null) { m_Out("no active object " + path); return; }
        if (handler == null) { go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); return; }
        foreach (Component c in go.GetComponents<Component>())
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                IEnumerable list = f.GetValue(c) as IEnumerable;
                if (list == null || list is string) continue;
                foreach (object del in list)
                {
                    if (del == null) continue;
                    PropertyInfo m = del.GetType().GetProperty("methodName");
                    if (m == null || (string)m.GetValue(del) != handler) continue;
                    del.GetType().GetMethod("Execute", Type.EmptyTypes).Invoke(del, null);
                    return;
                }
            }
        go.SendMessage(handler, SendMessageOptions.DontRequireReceiver);
    }

    void Show(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) { m_Out("no active object " + path); return; }
        foreach (Component c in go.GetComponentsInChildren<Component>())
        {
            PropertyInfo p = c.GetType().GetProperty("text") ?? c.GetType().GetProperty("spriteName");
            if (p != null && p.PropertyType == typeof(string)) m_Out(Path(c.transform, go.transform) + ": " + p.GetValue(c));
        }
        foreach (string drawn in GUI.Drawn) m_Out("GUI: " + drawn);
    }
    static string Path(Transform t, Transform top)
    {
        string s = t.name;
        for (Transform p = t.parent; t != top && p != null && p != top.parent; t = p, p = p.parent) s = p.name + "/" + s;
        return s;
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        Debug.Logged += (msg, type) => Console.WriteLine((type == LogType.Log ? "" : type + ": ") + msg);
        var host = new GameHost(Console.WriteLine);
        host.Start();
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().StartsWith("#")) continue;
            host.Execute(line);
        }
        return 0;
    }
}
