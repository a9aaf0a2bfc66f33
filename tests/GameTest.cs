using System;
using System.Collections.Generic;
using Process = System.Diagnostics.Process;
using ProcessStartInfo = System.Diagnostics.ProcessStartInfo;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The game's engine state is global, as in Unity: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, with its saved data in a fresh folder, and records the log.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();
    protected readonly GameHost Host;
    /// <summary>
    /// A new folder for each test keeps one test's saved data away from the next; Dispose deletes
    /// it.
    /// </summary>
    readonly string m_Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    Process m_Server;
    /// <summary>The phone's channel (the setting GAME_CHANNEL) in every test.</summary>
    protected const string Channel = "test-channel";

    /// <summary>Starts the game offline, or with the server stand-in on a free loopback port.</summary>
    protected GameTest() : this(false) { }
    protected GameTest(bool withServer)
    {
        // The variables are set before the host is created and started, so the game started here
        // sees this test's folder, server and channel.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_Dir);
        // Setting null removes the variable, so an offline test starts with no server address at
        // all.
        Environment.SetEnvironmentVariable("GAME_SERVER", withServer ? StartServer() : null);
        Environment.SetEnvironmentVariable("GAME_CHANNEL", Channel);
        Debug.Logged += OnLog;
        // Tests compare the recorded calls as a whole list, so the list starts empty in every
        // test.
        Android.GameActivity.Calls.Clear();
        UnityEngine.Random.seed = 1; // the same draws in every run of a test
        Host = new GameHost(Log.Add);
        Host.Start();
    }

    string StartServer()
    {
        // Port 0 lets the system pick a free loopback port; the probe is stopped so the server
        // process can bind that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        m_Server = Process.Start(new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + "\" " + port) { RedirectStandardOutput = true });
        // ReadLine blocks until the server prints its first line, so no request is sent before it
        // listens.
        m_Server.StandardOutput.ReadLine(); // "GameServer listening on ..."
        return "http://127.0.0.1:" + port;
    }

    /// <summary>A player past the tutorial (which keeps the home panel's buttons closed), who takes today's login award
    /// when it pops up on the home panel once the server's date is in.</summary>
    protected void PastTheTutorialTakingTodaysAward()
    {
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false);
        Singleton<TutorialControl>.Instance.IsTutorialEnable = false;
        WaitFor(() => Singleton<DailyLogLogic>.Instance.IsSuccessGetDate, m_Server == null ? 3 : 10); // offline the date never comes
        Run("wait 0.2");
        if (UILogic.m_pIns.CurPanelName == PANEL_NAME.DAILYLOG_PANEL)
            Run("click /UI Root/DailyLogPanel/GetTodayBtn", "wait 0.5", "click /UI Root/DailyLogPanel/LogAward/OKBtn", "wait 5", "click /UI Root/DailyLogPanel/Mask", "wait 0.5");
    }

    /// <summary>Runs frames until the condition holds (the server answers on other threads), at most the given seconds.</summary>
    protected void WaitFor(Func<bool> condition, float seconds)
    {
        // Each step runs 0.1 game seconds and then sleeps 5 ms of real time, so answers from other
        // threads can arrive; 10 seconds gives about 100 steps.
        for (float t = 0; t < seconds && !condition(); t += 0.1f) { Run("wait 0.1"); System.Threading.Thread.Sleep(5); }
    }
    /// <summary>A bomb's mark or an obstacle on the hero's lane just ahead: the side a player steps aside to, else null.</summary>
    protected string StepAside()
    {
        // Only things within 1.5 units of the hero's x and between 0 and 25 units ahead count; a
        // hero left of the middle (x < 0) steps right, otherwise left.
        Vector3 hero = RoleControl.m_pIns.transform.position;
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if ((t.name == "DropTip(Clone)" || t.GetComponent<ObstacleBase>() != null) && t.gameObject.activeInHierarchy
                && Mathf.Abs(t.position.x - hero.x) < 1.5f && t.position.z > hero.z && t.position.z < hero.z + 25)
                return hero.x < 0 ? "swipe right" : "swipe left";
        return null;
    }
    /// <summary>Runs the level as a player: jumps now and then, reads the one-time dialogs, steps aside from an obstacle or a bomb's mark on the hero's lane;
    /// one who collects also keeps to the lane of the next number or fruit ahead and throws at the chest monster.</summary>
    protected void RunLevel(int jumps, float seconds, Func<bool> done, bool collect = false)
    {
        const string dialog = "/Managers/DialogManager/Dialog(Clone)/Mask";
        // t counts game seconds; a collecting player checks every 0.25 s to steer between items,
        // otherwise every 0.5 s.
        for (float t = 0; t < seconds && !done(); t += collect ? 0.25f : 0.5f)
        {
            Run(collect ? "wait 0.25" : "wait 0.5");
            // Checked again after the wait so no input is sent once the run is over.
            if (done()) break;
            string aside = StepAside();
            Vector3 hero = RoleControl.m_pIns.transform.position;
            // Only items more than 2 and less than 30 units ahead count, the nearest first.
            StudyItem next = collect ? UnityEngine.Object.FindObjectsOfType<StudyItem>().Where(i => i.gameObject.activeInHierarchy && i.transform.position.z > hero.z + 2
                && i.transform.position.z < hero.z + 30).OrderBy(i => i.transform.position.z).FirstOrDefault() : null;
            float dx = next == null ? 0 : next.transform.position.x - hero.x;
            ChestMonsterLogic chest = ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic;
            // One action per step, in this order: dialog, step aside, steer to the item, throw at
            // the chest, jump; dodging always wins over collecting.
            if (GameObject.Find(dialog) != null) Run("click " + dialog, "click " + dialog);
            else if (aside != null) Run(aside);
            else if (Mathf.Abs(dx) > 1) Run(dx < 0 ? "swipe left" : "swipe right");
            else if (collect && chest != null && chest.CanBeAttack) Run("tap");
            else if (jumps > 0 && t > 5 && t % 1 == 0) { Run("swipe up"); jumps--; }
        }
    }
    protected void CloseOpenBoxPanel()
    {
        // At most 10 card clicks, so a panel that never closes cannot hang the test.
        for (int i = 0; i < 10 && UILogic.m_pIns.CurPanelName == PANEL_NAME.OPENBOX_PANEL; i++) Run("click /UI Root/OpenBoxPanel/Card", "wait 1");
    }
    void OnLog(string message, LogType type) { Log.Add(type + ": " + message); }

    protected static int Gold { get { return GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue; } }
    protected static int Gem { get { return GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue; } }
    /// <summary>
    /// Throws when the path is not found, because Find returns null; use Shown for something that
    /// may be missing.
    /// </summary>
    protected static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
    protected static bool Shown(string path) { return GameObject.Find(path) != null; }

    protected void Run(params string[] commands) { foreach (string c in commands) Host.Execute(c); }

    public void Dispose()
    {
        // Unhooked first, because the event is static and would otherwise keep filling this test's
        // log during later tests.
        Debug.Logged -= OnLog;
        Engine.Reset();
        if (m_Server != null) { m_Server.Kill(); m_Server.Dispose(); }
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        Environment.SetEnvironmentVariable("GAME_CHANNEL", null);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        // An IOException, including a missing folder, does not fail a test that has already
        // finished.
        try { Directory.Delete(m_Dir, true); } catch (IOException) { }
    }
}
