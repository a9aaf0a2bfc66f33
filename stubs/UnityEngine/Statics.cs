// Stand-in for a new start of the player process: the game's static state (singletons, events, caches, tables) is set
// back to what a fresh process has once its types are initialized, so that starting again in one process is a real new
// start. The first start initializes every type of the game and keeps a copy of its static fields; later starts put
// copies of those values back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Statics
    {
        static List<KeyValuePair<FieldInfo, object>> s_Fresh;

        internal static void Reset()
        {
            Assembly game;
            try { game = Assembly.Load("Assembly-CSharp"); } catch (System.IO.IOException) { return; } // the game's scripts, before any of them ran
            if (s_Fresh == null) { s_Fresh = Snapshot(game); return; }
            foreach (var pair in s_Fresh)
            {
                FieldInfo f = pair.Key;
                if (!f.IsInitOnly) { f.SetValue(null, Copy(pair.Value, new Dictionary<object, object>(ReferenceEqualityComparer.Instance))); continue; }
                // a readonly table the game changed: its contents are put back in place
                object now = f.GetValue(null);
                if (now is IDictionary && pair.Value is IDictionary)
                {
                    ((IDictionary)now).Clear();
                    foreach (DictionaryEntry e in (IDictionary)pair.Value) ((IDictionary)now)[e.Key] = e.Value;
                }
                else if (now is IList && !(now is Array) && pair.Value is IList)
                {
                    ((IList)now).Clear();
                    foreach (object o in (IList)pair.Value) ((IList)now).Add(o);
                }
            }
        }

        static List<KeyValuePair<FieldInfo, object>> Snapshot(Assembly game)
        {
            var types = new List<Type>(game.GetTypes().Where(t => !t.ContainsGenericParameters));
            // closed generic types of the game's generic classes (Singleton<X> ...), from the module's TypeSpec table
            Module module = game.ManifestModule;
            int rows;
            using (var pe = new System.Reflection.PortableExecutable.PEReader(System.IO.File.OpenRead(game.Location)))
                rows = System.Reflection.Metadata.Ecma335.MetadataReaderExtensions.GetTableRowCount(System.Reflection.Metadata.PEReaderExtensions.GetMetadataReader(pe), System.Reflection.Metadata.Ecma335.TableIndex.TypeSpec);
            for (int row = 1; row <= rows; row++)
            {
                Type t;
                try { t = module.ResolveType(0x1B000000 | row); }
                catch (ArgumentException) { continue; } // open in a generic context
                if (t.IsGenericType && !t.ContainsGenericParameters && t.GetGenericTypeDefinition().Assembly == game) types.Add(t);
            }
            var fresh = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type t in types.Distinct())
            {
                try { RuntimeHelpers.RunClassConstructor(t.TypeHandle); }
                catch (TypeInitializationException e) { Debug.LogException(e.InnerException); continue; }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral) fresh.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null), new Dictionary<object, object>(ReferenceEqualityComparer.Instance))));
            }
            return fresh;
        }

        // A copy deep enough that what the game changes later does not reach the kept values.
        static object Copy(object v, Dictionary<object, object> seen)
        {
            if (v == null || v is string || v is Type || v is Delegate || v is Object || v is MemberInfo) return v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            object done;
            if (seen.TryGetValue(v, out done)) return done;
            if (v is Array)
            {
                var a = (Array)((Array)v).Clone();
                seen[v] = a;
                for (int i = 0; i < a.Length; i++) a.SetValue(Copy(a.GetValue(i), seen), i);
                return a;
            }
            if (v is IDictionary && t.IsGenericType)
            {
                var d = (IDictionary)Activator.CreateInstance(t);
                seen[v] = d;
                foreach (DictionaryEntry e in (IDictionary)v) d[Copy(e.Key, seen)] = Copy(e.Value, seen);
                return d;
            }
            if (v is IList && t.IsGenericType)
            {
                var l = (IList)Activator.CreateInstance(t);
                seen[v] = l;
                foreach (object o in (IList)v) l.Add(Copy(o, seen));
                return l;
            }
            if (t.Assembly != typeof(Statics).Assembly && t.Namespace != null && t.Namespace.StartsWith("System")) return v;
            object n = RuntimeHelpers.GetUninitializedObject(t);
            seen[v] = n;
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(n, Copy(f.GetValue(v), seen));
            return n;
        }
    }
}
