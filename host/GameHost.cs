// The host: does Unity's part for the game. It loads the first scene (the splash) and runs frames at 30 per second of
// game time; commands, one a line: click <path> [handler], swipe left|right|up|down, tap, key <KeyCode>, type <text>,
// wait <seconds>, show <path>, quit. A path segment Name#n is the n-th active child of that name.
using System;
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
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, true, out key) || !Enum.IsDefined(typeof(KeyCode), key)) { m_Out("unknown key: " + arg); break; }
                Input.PressKey(key); Engine.Step();
                break;
            case "type": Input.Type(arg); Engine.Step(); break;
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

    /// <summary>What tapping an active object does: its OnClick message (NGUI delivers it with its enabled button's delegates),
    /// or only the named handler among its enabled button's delegates.</summary>
    void Click(string arg)
    {
        string path = arg, handler = null;
        int sp = arg.LastIndexOf(' ');
        if (sp > 0 && !arg.Substring(sp + 1).Contains("/") && arg.Substring(sp + 1).StartsWith("Invoke_")) { path = arg.Substring(0, sp); handler = arg.Substring(sp + 1); }
        GameObject go = Find(path);
        if (go == null) { m_Out("no active object " + path); return; }
        if (handler == null) { UICamera.Notify(go, "OnClick", null); return; }
        foreach (NGUIButton button in go.GetComponents<NGUIButton>())
            foreach (EventDelegate del in button.onClick)
                if (button.isActiveAndEnabled && button.isEnabled && del.methodName == handler)
                {
                    NGUIButton.current = button;
                    try { del.Execute(); } finally { NGUIButton.current = null; }
                    return;
                }
        m_Out("no enabled button on " + path + " runs " + handler);
    }

    /// <summary>GameObject.Find, where a path segment Name#n is the n-th active child of that name, counted from 1.</summary>
    static GameObject Find(string path)
    {
        if (!path.Contains("#")) return GameObject.Find(path);
        Transform found = null;
        foreach (string part in path.TrimStart('/').Split('/'))
        {
            int hash = part.LastIndexOf('#'), n;
            string name = part;
            if (hash < 0 || !int.TryParse(part.Substring(hash + 1), out n)) n = 1; else name = part.Substring(0, hash);
            var level = found == null ? Engine.Roots().Select(g => g.transform) : Enumerable.Range(0, found.childCount).Select(found.GetChild);
            found = level.Where(t => t.name == name && t.gameObject.activeInHierarchy).Skip(n - 1).FirstOrDefault();
            if (found == null) return null;
        }
        return found.gameObject;
    }

    void Show(string path)
    {
        GameObject go = Find(path);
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
        while (!host.Quit && (line = Console.ReadLine()) != null) host.Execute(line);
        return 0;
    }
}
