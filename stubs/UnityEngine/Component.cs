// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: components on a GameObject, enabled state, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject m_GameObject;
        internal void Attach(GameObject go) { m_GameObject = go; }
        internal static Component Create(Type type)
        {
            // Unity creates components without calling a public constructor; private constructors are allowed.
            return (Component)Activator.CreateInstance(type, true);
        }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }
        public override string name { get { return m_GameObject == null ? base.name : m_GameObject.name; } set { if (m_GameObject != null) m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }
        public Renderer renderer { get { return m_GameObject.GetComponent<Renderer>(); } }
        public Collider collider { get { return m_GameObject.GetComponent<Collider>(); } }
        public Animation animation { get { return m_GameObject.GetComponent<Animation>(); } }
        public Rigidbody rigidbody { get { return m_GameObject.GetComponent<Rigidbody>(); } }
        public ParticleSystem particleSystem { get { return m_GameObject.GetComponent<ParticleSystem>(); } }
        public bool active { get { return m_GameObject.active; } set { m_GameObject.active = value; } }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            // Unity refuses to destroy a Transform and logs an error; this stub destroys the
            // Transform's whole GameObject instead.
            if (this is Transform) { m_GameObject.DestroyNow(); return; }
            DestroyFromObject();
            m_GameObject.m_Components.Remove(this);
        }
        internal void DestroyFromObject()
        {
            if (m_Destroyed) return;
            Lifecycle.Removed(this);
            base.DestroyNow();
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObject != null && gameObject.m_InScene && gameObject.activeInHierarchy) Lifecycle.EnabledChanged(this, value);
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal MonoBehaviour m_Owner;
        internal string m_Method;
        internal bool m_Done;
        internal object m_Waiting;
        internal float m_WaitUntil;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = Messages.Invoke(this, methodName, value, true);
            return StartCoroutine(r as IEnumerator, methodName);
        }
        /// <summary>
        /// Unlike Unity, which logs an error and starts nothing when the GameObject is inactive,
        /// this starts the coroutine whatever the object's active state.
        /// </summary>
        Coroutine StartCoroutine(IEnumerator routine, string name)
        {
            var co = new Coroutine { m_Owner = this, m_Method = name };
            if (routine == null) { co.m_Done = true; return co; }
            co.m_Stack.Push(routine);
            m_Coroutines.Add(co);
            Coroutines.Step(co);
            return co;
        }
        public void StopAllCoroutines() { foreach (Coroutine c in m_Coroutines.ToArray()) Coroutines.Stop(c); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
    }
}
