using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The game's engine state is global, as in Unity: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, with its saved data in a fresh folder, and records the log.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();
    protected readonly GameHost Host;
    readonly string m_Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_Dir);
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        Debug.Logged += OnLog;
        Host = new GameHost(Log.Add);
        Host.Start();
    }
    void OnLog(string message, LogType type) { Log.Add(type + ": " + message); }

    protected void Run(params string[] commands) { foreach (string c in commands) Host.Execute(c); }

    public void Dispose()
    {
        Debug.Logged -= OnLog;
        Engine.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        try { Directory.Delete(m_Dir, true); } catch (IOException) { }
    }
}
