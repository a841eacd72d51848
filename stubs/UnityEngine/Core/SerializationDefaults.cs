// Stand-in for the engine's serializer filling a new script's serialized fields: strings empty, lists and arrays empty, [Serializable] classes created.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializationDefaults
    {
        internal static void Fill(object target, int depth = 0)
        {
            // Nesting stops at depth 8 here, so a [Serializable] object eight levels below the
            // script is created but its own fields are left unfilled. Unity's serializer allows a
            // depth of 10.
            if (depth > 7)
            {
                return;
            }
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(target) != null)
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (ft == typeof(string))
                    {
                        f.SetValue(target, "");
                    }
                    else if (ft.IsArray && ft.GetArrayRank() == 1)
                    {
                        f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
                    {
                        f.SetValue(target, (IList)Activator.CreateInstance(ft));
                    }
                    else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && !ft.IsGenericType && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(ft);
                        f.SetValue(target, value);
                        Fill(value, depth + 1);
                    }
                }
            }
        }
    }
}
