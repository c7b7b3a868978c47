// Stand-in for Unity's message dispatch: finds a method by name from the runtime type up (cached) and calls it, logging exceptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        public static MethodInfo Find(Type type, string name)
        {
            if (!cache.TryGetValue(type, out var byName)) cache[type] = byName = new Dictionary<string, MethodInfo>();
            if (byName.TryGetValue(name, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(Flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            return byName[name] = found;
        }

        public static void Call(Component c, string name) { Send(c, name, null); }

        public static bool Send(Component c, string name, object arg)
        {
            var m = Find(c.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            var result = Invoke(m, c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            if (result is IEnumerator e && c is MonoBehaviour mb) Coroutines.Start(mb, e);
            return true;
        }

        public static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }
    }
}
