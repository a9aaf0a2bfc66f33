// Stand-in for the Unity player itself: the objects of the scene, the frame loop, Invoke timers, deferred Destroy and level loading.
// The host (and the tests) drive it: Engine.Start(dataDir), Engine.LoadLevel(name), Engine.Step().
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        class InvokeEntry { public MonoBehaviour Target; public string Method; public float Time; public float Repeat; }

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> s_DestroyLater = new List<KeyValuePair<float, Object>>();
        static readonly HashSet<Animation> s_Animations = new HashSet<Animation>();
        static string s_PendingLevel;
        static AsyncOperation s_PendingOp;
        static readonly System.Diagnostics.Stopwatch s_Frame = System.Diagnostics.Stopwatch.StartNew();

        /// <summary>Folder holding Resources/ and Scenes/ (the game's output folder).</summary>
        public static string DataPath = AppContext.BaseDirectory;
        /// <summary>Seconds of game time per frame.</summary>
        public static float FrameTime = 1f / 30f;
        public static bool QuitRequested;
        public static string LoadedLevel = "";

        internal static void Register(GameObject go) { if (!s_Objects.Contains(go)) s_Objects.Add(go); }
        internal static void Unregister(GameObject go) { s_Objects.Remove(go); }
        internal static IEnumerable<GameObject> AllGameObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToArray(); }
        internal static void AddBehaviour(MonoBehaviour mb) { if (!s_Behaviours.Contains(mb)) s_Behaviours.Add(mb); }
        internal static void RemoveBehaviour(MonoBehaviour mb) { s_Behaviours.Remove(mb); }
        public static IEnumerable<GameObject> Roots() { return AllGameObjects().Where(g => g.transform.parent == null); }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Target = mb, Method = method, Time = Time.time + delay, Repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method) { s_Invokes.RemoveAll(e => e.Target == (object)mb && (method == null || e.Method == method)); }
        internal static void Animate(Animation a) { s_Animations.Add(a); }
        internal static void DestroyAtEndOfFrame(Object o) { if (!s_DestroyQueue.Contains(o)) s_DestroyQueue.Add(o); }
        internal static void DestroyLater(Object o, float time) { s_DestroyLater.Add(new KeyValuePair<float, Object>(time, o)); }

        /// <summary>Forgets every object and timer, resets time and the game's static state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray()) if (go.transform.parent == null) go.DestroyNow();
            s_Objects.Clear(); s_Behaviours.Clear(); s_Invokes.Clear(); s_DestroyQueue.Clear(); s_DestroyLater.Clear(); s_Animations.Clear();
            s_PendingLevel = null; s_PendingOp = null; QuitRequested = false; LoadedLevel = "";
            Time.Reset();
            Input.Reset();
            Resources.ClearCache();
            Statics.Reset();
            PlayerPrefs.Reload();
        }

        /// <summary>Loads a scene view (Scenes/name.unity) now: objects not kept by DontDestroyOnLoad are destroyed.</summary>
        public static void LoadLevel(string name)
        {
            string file = Path.Combine(DataPath, "Scenes", name + ".unity");
            if (!File.Exists(file)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            foreach (GameObject go in Roots().ToArray()) if (!go.m_DontDestroy) go.DestroyNow();
            LoadedLevel = name;
            Time.LevelLoaded();
            List<GameObject> roots = ViewFile.Load(file).Build();
            foreach (GameObject root in roots) Lifecycle.Enter(root);
            // as the player's start: the scene's scripts hear that the application runs (not paused) before their Start
            foreach (GameObject root in roots)
                foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>())
                    if (!mb.m_Destroyed && mb.isActiveAndEnabled) Messages.Invoke(mb, "OnApplicationPause", false, true);
        }
        internal static void RequestLevel(string name, AsyncOperation op) { s_PendingLevel = name; s_PendingOp = op; }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step()
        {
            // while a request is pending, frames keep pace with real time, so the game's time-outs are real seconds
            if (WWW.Pending > 0) { int wait = (int)(FrameTime * 1000 - s_Frame.ElapsedMilliseconds); if (wait > 0) System.Threading.Thread.Sleep(wait); }
            s_Frame.Restart();
            Time.Advance(FrameTime);
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) Lifecycle.StartIfNeeded(mb);
            // FixedUpdate runs exactly once per Step, just before Physics.Step. Unity instead
            // calls it zero or more times a frame to keep pace with its fixed timestep.
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (Lifecycle.Runs(mb)) Lifecycle.Tick(mb, "FixedUpdate");
            Physics.Step();
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (Lifecycle.Runs(mb)) Lifecycle.Tick(mb, "Update");
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                foreach (Coroutine co in mb.m_Coroutines.ToArray())
                    if (!co.m_Done && !mb.m_Destroyed && Coroutines.Ready(co)) Coroutines.Step(co);
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Time > Time.time || !s_Invokes.Contains(e)) continue;
                if (e.Target.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (e.Repeat > 0f) e.Time += e.Repeat; else s_Invokes.Remove(e);
                if (e.Repeat > 0f && !e.Target.isActiveAndEnabled) continue;
                Messages.Invoke(e.Target, e.Method, null, false);
            }
            foreach (Animation a in s_Animations.ToArray()) { if (a.m_Destroyed) s_Animations.Remove(a); else a.Advance(Time.deltaTime); }
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (Lifecycle.Runs(mb)) Lifecycle.Tick(mb, "LateUpdate");
            Renderer.UpdateVisibility();
            GUI.Drawn.Clear();
            // OnGUI is called once per frame here. Unity calls it at least twice a frame, once for
            // each GUI event such as layout and repaint.
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (Lifecycle.Runs(mb)) Lifecycle.Tick(mb, "OnGUI");
            EndOfFrame();
        }
        static void EndOfFrame()
        {
            foreach (var p in s_DestroyLater.ToArray())
                if (p.Key <= Time.time) { s_DestroyLater.Remove(p); DestroyAtEndOfFrame(p.Value); }
            while (s_DestroyQueue.Count > 0)
            {
                Object o = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                if (!o.m_Destroyed) o.DestroyNow();
            }
            if (s_PendingLevel != null)
            {
                string name = s_PendingLevel; AsyncOperation op = s_PendingOp;
                s_PendingLevel = null; s_PendingOp = null;
                LoadLevel(name);
                if (op != null) op.Complete();
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }
    }
}
