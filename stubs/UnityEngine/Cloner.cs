// Stand-in for Unity's Instantiate: copies a GameObject hierarchy with its components' serialized fields,
// pointing references inside the copied hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class GameObjectCloner
    {
        internal static GameObject Clone(GameObject original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = Copy(original, null, map);
            foreach (var pair in map)
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            copy.name = original.name + "(Clone)";
            if (parent != null) copy.transform.SetParentRaw(parent);
            if (place) { copy.transform.position = position; copy.transform.rotation = rotation; }
            Lifecycle.Enter(copy);
            return copy;
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            go.m_ActiveSelf = src.m_ActiveSelf;
            if (parent != null) go.transform.SetParentRaw(parent);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = Component.Create(c.GetType());
                n.Attach(go);
                go.m_Components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.Children()) Copy(child.gameObject, go.transform, map);
            return go;
        }

        static readonly Assembly s_Engine = typeof(Object).Assembly;

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour) ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
            for (Type t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                bool engine = t.Assembly == s_Engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !engine) continue;
                    if (!engine && !Fields.Serialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, engine, 0));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool engine, int depth)
        {
            if (v == null) return null;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 8) return v;
            if (v is Array)
            {
                var a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map, engine, depth + 1), i);
                return a;
            }
            if (v is IList && t.IsGenericType)
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (object o in (IList)v) l.Add(CopyValue(o, map, engine, depth + 1));
                return l;
            }
            if (engine || t.IsValueType && t.Assembly == s_Engine) return v;
            // A delegate, a non-list generic object such as a dictionary, or an object of a class
            // without [Serializable] is handed over by reference, so copy and original share it;
            // Unity does not copy such values.
            if (!t.IsSerializable || v is Delegate || t.IsGenericType) return v;
            object n = Activator.CreateInstance(t, true);
            // Unlike Unity, which copies only public or [SerializeField] fields of a nested
            // serializable object and skips [NonSerialized] ones, this copies every writable
            // instance field of it and of its base classes.
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsStatic) f.SetValue(n, CopyValue(f.GetValue(v), map, engine, depth + 1));
            return n;
        }
    }
}
