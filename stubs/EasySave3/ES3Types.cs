// Replacement for Easy Save 3's type system (a save-file library): ES3Types write and read values as JSON through ES3Writer and ES3Reader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ES3Internal;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

[AttributeUsage(AttributeTargets.Class)]
public class ES3PropertiesAttribute : Attribute
{
    public readonly string[] members;

    public ES3PropertiesAttribute(params string[] members)
    {
        this.members = members;
    }
}

public class ES3Writer
{
    internal JToken token;

    internal JObject Obj
    {
        get { return (JObject)(token ??= new JObject()); }
    }

    public void WriteProperty(string name, object value, ES3Type type)
    {
        Obj[name] = ES3Json.Write(value, type);
    }

    // Scene objects are written as their name; ScriptableObjects also with their fields, so reading can rebuild them.
    public void WritePropertyByRef(string name, Object value)
    {
        // Easy Save itself stores such references by an ID from its reference manager, not by
        // name, so objects that share a name or were renamed after saving are told apart there but
        // not here.
        Obj[name] = value == null ? JValue.CreateNull() : ES3Json.Write(value, ES3TypeMgr.GetMemberType(value.GetType()));
    }
}

public class ES3Reader
{
    internal readonly JToken token;
    JToken current;

    internal ES3Reader(JToken token)
    {
        this.token = token;
    }

    internal string RefName
    {
        get { return (token as JObject)?.Value<string>("__ref"); }
    }

    public IEnumerable<string> Properties
    {
        get
        {
            foreach (var p in ((JObject)token).Properties().ToArray())
            {
                if (p.Name.StartsWith("__")) continue;
                current = p.Value;
                yield return p.Name;
            }
        }
    }

    public T Read<T>()
    {
        return Read<T>(ES3TypeMgr.GetOrCreateES3Type(typeof(T)));
    }

    public T Read<T>(ES3Type type)
    {
        return ES3Json.Read<T>(current, type);
    }

    /// <summary>
    /// Skip does nothing in this stub, since Properties already points the reader at each
    /// property's value in turn; in Easy Save it moves the reader past the current value.
    /// </summary>
    public void Skip()
    {
    }
}

public abstract class ES3Type
{
    public Type type;
    public int priority;

    protected ES3Type(Type type)
    {
        this.type = type;
    }

    public abstract void Write(object obj, ES3Writer writer);

    public abstract object Read<T>(ES3Reader reader);

    public virtual void ReadInto<T>(ES3Reader reader, object obj)
    {
        throw new NotSupportedException("Easy Save cannot load into an existing " + type.Name + ".");
    }
}

public abstract class ES3ObjectType : ES3Type
{
    protected ES3ObjectType(Type type) : base(type)
    {
    }

    protected abstract void WriteObject(object obj, ES3Writer writer);

    protected abstract void ReadObject<T>(ES3Reader reader, object obj);

    protected abstract object ReadObject<T>(ES3Reader reader);

    public override void Write(object obj, ES3Writer writer)
    {
        var o = writer.Obj;
        if (obj is Object uo) o["__ref"] = uo.name;
        WriteObject(obj, writer);
    }

    // A scene object still there by that name is loaded into; anything else is built anew under the stored name.
    public override object Read<T>(ES3Reader reader)
    {
        string name = reader.RefName;
        if (!typeof(ScriptableObject).IsAssignableFrom(type))
        {
            // FindRef uses GameObject.Find, so only active objects are found, and of several with
            // the same name just one is loaded into, where Easy Save matches objects by reference
            // ID.
            var found = ES3Json.FindRef(name, type);
            if (found != null)
            {
                ReadObject<T>(reader, found);
                return found;
            }
        }
        var obj = ReadObject<T>(reader);
        if (name != null && obj is Object uo) uo.name = name;
        return obj;
    }

    public override void ReadInto<T>(ES3Reader reader, object obj)
    {
        ReadObject<T>(reader, obj);
    }
}

// Arrays and lists.
public class ES3ArrayType : ES3Type
{
    readonly ES3Type elementType;

    public ES3ArrayType(Type type, ES3Type elementType) : base(type)
    {
        this.elementType = elementType;
    }

    public override void Write(object obj, ES3Writer writer)
    {
        var array = new JArray();
        foreach (var item in (IEnumerable)obj) array.Add(ES3Json.Write(item, elementType));
        writer.token = array;
    }

    public override object Read<T>(ES3Reader reader)
    {
        var array = (JArray)reader.token;
        var list = type.IsArray ? Array.CreateInstance(type.GetElementType(), array.Count) : (IList)Activator.CreateInstance(type);
        for (int i = 0; i < array.Count; i++)
        {
            var item = ES3Json.Read<object>(array[i], elementType);
            if (type.IsArray) list[i] = item;
            else list.Add(item);
        }
        return list;
    }
}

public class ES3Type_int : ES3Type
{
    public static ES3Type Instance = new ES3Type_int();

    public ES3Type_int() : base(typeof(int))
    {
    }

    public override void Write(object obj, ES3Writer writer) => writer.token = new JValue((int)obj);

    public override object Read<T>(ES3Reader reader) => reader.token.ToObject<int>();
}

public class ES3Type_float : ES3Type
{
    public static ES3Type Instance = new ES3Type_float();

    public ES3Type_float() : base(typeof(float))
    {
    }

    public override void Write(object obj, ES3Writer writer) => writer.token = new JValue((float)obj);

    public override object Read<T>(ES3Reader reader) => reader.token.ToObject<float>();
}

public class ES3Type_string : ES3Type
{
    public static ES3Type Instance = new ES3Type_string();

    public ES3Type_string() : base(typeof(string))
    {
    }

    public override void Write(object obj, ES3Writer writer) => writer.token = new JValue((string)obj);

    public override object Read<T>(ES3Reader reader) => reader.token.ToObject<string>();
}

public class ES3Type_Vector3 : ES3Type
{
    public static ES3Type Instance = new ES3Type_Vector3();

    public ES3Type_Vector3() : base(typeof(Vector3))
    {
    }

    public override void Write(object obj, ES3Writer writer)
    {
        var v = (Vector3)obj;
        writer.token = new JObject { ["x"] = v.x, ["y"] = v.y, ["z"] = v.z };
    }

    public override object Read<T>(ES3Reader reader)
    {
        var t = reader.token;
        return new Vector3((float)t["x"], (float)t["y"], (float)t["z"]);
    }
}

// A GameObject is written as its name and read back by finding it in the loaded scenes.
public class ES3Type_GameObject : ES3Type
{
    public static ES3Type Instance = new ES3Type_GameObject();

    public ES3Type_GameObject() : base(typeof(GameObject))
    {
    }

    /// <summary>
    /// Only the name is written in this stub; Easy Save, when a GameObject is itself the saved
    /// value, also saves its components and children.
    /// </summary>
    public override void Write(object obj, ES3Writer writer) => writer.token = new JObject { ["__ref"] = ((Object)obj).name };

    public override object Read<T>(ES3Reader reader) => ES3Json.FindRef(reader.RefName, type);
}

namespace ES3Internal
{
    public static class ES3TypeMgr
    {
        static readonly Dictionary<Type, ES3Type> types = new Dictionary<Type, ES3Type>();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();

        public static ES3Type GetOrCreateES3Type(Type type, bool throwException = true)
        {
            if (types.Count == 0)
            {
                foreach (var t in new[] { ES3Type_int.Instance, ES3Type_float.Instance, ES3Type_string.Instance, ES3Type_Vector3.Instance, ES3Type_GameObject.Instance }) Add(t);
            }
            if (types.TryGetValue(type, out var es3Type)) return es3Type;
            ScanUserTypes();
            if (!types.TryGetValue(type, out es3Type))
            {
                es3Type = Create(type);
                types[type] = es3Type;
            }
            return es3Type;
        }

        // Fields and elements: ScriptableObjects are written inline, other engine objects by reference.
        internal static ES3Type GetMemberType(Type type)
        {
            if (typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return type == typeof(GameObject) ? ES3Type_GameObject.Instance : new ES3RefType(type);
            }
            return GetOrCreateES3Type(type);
        }

        static void Add(ES3Type es3Type)
        {
            if (!types.TryGetValue(es3Type.type, out var old) || old.priority <= es3Type.priority) types[es3Type.type] = es3Type;
        }

        // The project's own ES3UserType_* classes, each built once; array types last, as they take their element's Instance.
        static void ScanUserTypes()
        {
            string stubs = typeof(ES3Type).Assembly.GetName().Name;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!scanned.Add(asm) || !asm.GetReferencedAssemblies().Any(n => n.Name == stubs)) continue;
                var userTypes = asm.GetTypes()
                    .Where(t => t.IsSubclassOf(typeof(ES3Type)) && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null)
                    .OrderBy(t => t.IsSubclassOf(typeof(ES3ArrayType)));
                foreach (var t in userTypes) Add((ES3Type)Activator.CreateInstance(t));
            }
        }

        static ES3Type Create(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(decimal)) return new ES3ValueType(type);
            if (type.IsArray) return new ES3ArrayType(type, GetMemberType(type.GetElementType()));
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return new ES3ArrayType(type, GetMemberType(type.GetGenericArguments()[0]));
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return new ES3DictionaryType(type);
            return new ES3ReflectedType(type);
        }
    }

    class ES3ValueType : ES3Type
    {
        public ES3ValueType(Type type) : base(type)
        {
        }

        public override void Write(object obj, ES3Writer writer) => writer.token = JToken.FromObject(obj);

        public override object Read<T>(ES3Reader reader) => reader.token.ToObject(type);
    }

    class ES3RefType : ES3Type
    {
        public ES3RefType(Type type) : base(type)
        {
        }

        public override void Write(object obj, ES3Writer writer) => writer.token = new JObject { ["__ref"] = ((Object)obj).name };

        public override object Read<T>(ES3Reader reader) => ES3Json.FindRef(reader.RefName, type);
    }

    // Dictionaries as a list of [key, value] pairs.
    class ES3DictionaryType : ES3Type
    {
        readonly ES3Type keyType;
        readonly ES3Type valueType;

        public ES3DictionaryType(Type type) : base(type)
        {
            keyType = ES3TypeMgr.GetMemberType(type.GetGenericArguments()[0]);
            valueType = ES3TypeMgr.GetMemberType(type.GetGenericArguments()[1]);
        }

        public override void Write(object obj, ES3Writer writer)
        {
            var pairs = new JArray();
            foreach (DictionaryEntry e in (IDictionary)obj) pairs.Add(new JArray(ES3Json.Write(e.Key, keyType), ES3Json.Write(e.Value, valueType)));
            writer.token = pairs;
        }

        public override object Read<T>(ES3Reader reader)
        {
            var dict = (IDictionary)Activator.CreateInstance(type);
            foreach (var pair in (JArray)reader.token) dict[ES3Json.Read<object>(pair[0], keyType)] = ES3Json.Read<object>(pair[1], valueType);
            return dict;
        }
    }

    // Any other class or struct: its public and [SerializeField] fields, as the engine serializes them (engine base classes' own fields left out).
    class ES3ReflectedType : ES3ObjectType
    {
        readonly List<FieldInfo> fields = new List<FieldInfo>();

        public ES3ReflectedType(Type type) : base(type)
        {
            // Only fields are gathered in this stub; Easy Save's reflection also saves public
            // properties that have both a getter and a setter.
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t.Assembly == typeof(ES3Type).Assembly && typeof(Object).IsAssignableFrom(t)) break;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly) fields.Add(f);
                }
            }
        }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            foreach (var f in fields) writer.WriteProperty(f.Name, f.GetValue(obj), ES3TypeMgr.GetMemberType(f.FieldType));
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            foreach (var name in reader.Properties)
            {
                var f = fields.Find(x => x.Name == name);
                if (f != null) f.SetValue(obj, reader.Read<object>(ES3TypeMgr.GetMemberType(f.FieldType)));
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            var obj = ES3Json.Create(type);
            ReadObject<T>(reader, obj);
            return obj;
        }
    }
}
