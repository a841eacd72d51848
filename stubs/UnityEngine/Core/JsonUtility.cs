// Stand-in for Unity's JsonUtility: public and [SerializeField] fields of [Serializable] types, via Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        internal static readonly JsonSerializerSettings Settings = MakeSettings(false);

        // For Resources: also fills settable public properties that the stand-ins declare (e.g. enabled, size).
        internal static readonly JsonSerializerSettings AssetSettings = MakeSettings(true);

        static JsonSerializerSettings MakeSettings(bool stubProperties)
        {
            return new JsonSerializerSettings
            {
                ContractResolver = new FieldResolver { stubProperties = stubProperties },
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore
            };
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        /// <summary>
        /// This stub has no check on the target type, while Unity's FromJson throws for types
        /// derived from UnityEngine.Object, such as MonoBehaviour.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            return JsonConvert.DeserializeObject(json, type, Settings);
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || typeof(IDictionary).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.IsArray)
            {
                // Jagged arrays pass here because the element check recurses, while Unity's
                // serializer skips an array whose elements are arrays or lists.
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                // Nested lists pass here because the element check recurses, while Unity's
                // serializer skips a list whose elements are lists or arrays.
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            if (t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))
            {
                return true;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        class FieldResolver : DefaultContractResolver
        {
            internal bool stubProperties;

            static bool IsCoreBase(Type t)
            {
                return t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component)
                    || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType) ? CreateObjectContract(objectType) : base.CreateContract(objectType);
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var props = new List<JsonProperty>();
                var names = new HashSet<string>();
                for (Type t = type; t != null && !IsCoreBase(t); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                            || !IsSerializable(f.FieldType) || !names.Add(f.Name))
                        {
                            continue;
                        }
                        JsonProperty p = CreateProperty(f, memberSerialization);
                        p.Readable = true;
                        p.Writable = true;
                        props.Add(p);
                    }
                }
                if (stubProperties && typeof(Object).IsAssignableFrom(type))
                {
                    foreach (PropertyInfo pi in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
                    {
                        if (pi.DeclaringType.Assembly == typeof(Object).Assembly && pi.CanRead && pi.CanWrite
                            && pi.GetSetMethod() != null && pi.GetIndexParameters().Length == 0
                            && pi.DeclaringType != typeof(Object) && pi.DeclaringType != typeof(Component)
                            && IsSerializable(pi.PropertyType) && names.Add(pi.Name))
                        {
                            JsonProperty p = CreateProperty(pi, memberSerialization);
                            p.Readable = true;
                            p.Writable = true;
                            props.Add(p);
                        }
                    }
                }
                return props;
            }
        }
    }
}
