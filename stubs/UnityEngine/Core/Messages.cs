// Stand-in for Unity's message dispatch: finds methods like Update or OnTriggerEnter2D by name (private too) and calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        // The instance method of that name on the type or a base type; with an argument, one-parameter methods come first.
        internal static MethodInfo Find(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (cache.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            MethodInfo best = null;
            for (Type t = type; t != null && best == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int n = m.GetParameters().Length;
                    if (n == (withArg ? 1 : 0))
                    {
                        best = m;
                        break;
                    }
                    if (n <= 1 && best == null)
                    {
                        best = m;
                    }
                }
            }
            cache[key] = best;
            return best;
        }

        // Engine messages (Awake, Update...): only a method without parameters.
        internal static void Call(object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, false);
            if (m != null && m.GetParameters().Length == 0)
            {
                Invoke(target, m, null);
            }
        }

        // SendMessage: returns false when the target has no such method.
        internal static bool Send(object target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name, arg != null);
            if (m == null)
            {
                return false;
            }
            Invoke(target, m, arg);
            return true;
        }

        static void Invoke(object target, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException ex)
            {
                Engine.Report(ex.InnerException ?? ex);
            }
            catch (ArgumentException ex)
            {
                Engine.Report(ex);
            }
        }
    }
}
