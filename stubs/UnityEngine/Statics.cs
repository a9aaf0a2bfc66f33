// Stand-in for a new start of the player process: the game's static state (singletons, events, caches) is set back
// as a fresh process would have it, so that starting again in one process is a real new start.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Statics
    {
        internal static void Reset()
        {
            Assembly game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Assembly-CSharp");
            if (game == null) return;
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
            foreach (Type t in types.Distinct())
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                try { if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }
}
