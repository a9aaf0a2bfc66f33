// Stand-in for Unity's player loop: message calls by name (Awake, OnEnable, Start, Update ... SendMessage), coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo m;
            if (s_Cache.TryGetValue((type, name), out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; if (mi.GetParameters().Length == 0) break; }
            s_Cache[(type, name)] = m;
            return m;
        }
        // Calls the method; an exception is logged as Unity does and the loop goes on.
        internal static object Invoke(Component target, string name, object arg, bool hasArg)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { hasArg || arg != null ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            catch (ArgumentException e) { Debug.LogException(e); return null; }
        }
        internal static bool Send(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                // Neither the GameObject's active state nor the component's enabled flag is
                // checked here; Unity's SendMessage reaches disabled behaviours too, but sends
                // nothing to inactive objects.
                if (c.m_Destroyed || !(c is MonoBehaviour) || Find(c.GetType(), name) == null) continue;
                any = true;
                object r = Invoke(c, name, value, true);
                if (r is IEnumerator) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
            }
            return any;
        }
    }

    static class Lifecycle
    {
        internal class State { public bool Awoken, Enabled, Started; }
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<MonoBehaviour, State> s_States = new System.Runtime.CompilerServices.ConditionalWeakTable<MonoBehaviour, State>();
        internal static State Of(MonoBehaviour mb) { return s_States.GetOrCreateValue(mb); }

        static void Call(MonoBehaviour mb, string name)
        {
            object r = Messages.Invoke(mb, name, null, false);
            if (r is IEnumerator && !mb.m_Destroyed) mb.StartCoroutine((IEnumerator)r);
        }

        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            Engine.AddBehaviour(mb);
            if (c.gameObject.activeInHierarchy) Wake(mb);
        }
        static void Wake(MonoBehaviour mb)
        {
            State s = Of(mb);
            if (!s.Awoken) { s.Awoken = true; Call(mb, "Awake"); }
            if (mb.m_Enabled && !s.Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) { s.Enabled = true; Call(mb, "OnEnable"); }
        }
        static void Sleep(MonoBehaviour mb)
        {
            State s = Of(mb);
            if (s.Enabled) { s.Enabled = false; Call(mb, "OnDisable"); }
        }
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Transform t in go.transform.AllBelow())
            {
                if (t.gameObject.activeInHierarchy != nowActive) continue;
                foreach (Component c in t.gameObject.m_Components.ToArray())
                {
                    if (!nowActive && c is Collider) Physics.Forget((Collider)c); // as Unity, a deactivated collider loses its IgnoreCollision pairs
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed) continue;
                    if (nowActive) Wake(mb);
                    else { Sleep(mb); mb.StopAllCoroutines(); }
                }
            }
        }
        internal static void EnabledChanged(Behaviour b, bool value)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null) return;
            if (value) Wake(mb); else Sleep(mb);
        }
        internal static void Removed(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            State s = Of(mb);
            Sleep(mb);
            mb.StopAllCoroutines();
            Engine.CancelInvoke(mb, null);
            if (s.Awoken) Call(mb, "OnDestroy");
            Engine.RemoveBehaviour(mb);
        }
        // Brings a freshly built hierarchy (a loaded scene or an instantiated prefab) into the scene.
        internal static void Enter(GameObject root)
        {
            foreach (Transform t in root.transform.AllBelow()) { t.gameObject.m_InScene = true; Engine.Register(t.gameObject); }
            foreach (Transform t in root.transform.AllBelow())
                foreach (Component c in t.gameObject.m_Components.ToArray())
                    if (c is MonoBehaviour) Engine.AddBehaviour((MonoBehaviour)c);
            foreach (Transform t in root.transform.AllBelow())
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.m_Components.ToArray())
                        if (c is MonoBehaviour && !c.m_Destroyed) Wake((MonoBehaviour)c);
        }
        internal static void StartIfNeeded(MonoBehaviour mb)
        {
            State s = Of(mb);
            if (s.Started || !s.Awoken || mb.m_Destroyed || !mb.isActiveAndEnabled) return;
            s.Started = true;
            Call(mb, "Start");
            if (!mb.m_Destroyed) Call(mb, "Main"); // Unity calls Main (UnityScript's Start) right after Start
        }
        internal static bool Runs(MonoBehaviour mb) { State s = Of(mb); return s.Started && !mb.m_Destroyed && mb.isActiveAndEnabled; }
        internal static void Tick(MonoBehaviour mb, string name) { if (Messages.Find(mb.GetType(), name) != null) Call(mb, name); }
    }

    static class Coroutines
    {
        internal static void Step(Coroutine co)
        {
            while (!co.m_Done && co.m_Stack.Count > 0)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(co); return; }
                if (co.m_Done) return;
                if (!moved) { co.m_Stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator) { co.m_Stack.Push((IEnumerator)cur); continue; }
                co.m_Waiting = cur;
                co.m_WaitUntil = cur is WaitForSeconds ? Time.time + ((WaitForSeconds)cur).m_Seconds : Time.frameCount;
                return;
            }
            Finish(co);
        }
        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Owner.m_Coroutines.Remove(co);
        }
        internal static void Stop(Coroutine co) { co.m_Stack.Clear(); Finish(co); }
        internal static bool Ready(Coroutine co)
        {
            object w = co.m_Waiting;
            if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).m_Done;
            // Any other yielded value, null included, resumes only in a later frame; in Unity,
            // WaitForEndOfFrame instead resumes at the end of the same frame.
            return Time.frameCount > co.m_WaitUntil;
        }
    }
}
