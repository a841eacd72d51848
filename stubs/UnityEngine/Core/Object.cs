// Stand-in for Unity's base object (UnityEngine.Object): names, ids, null semantics, Destroy, Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;

        int id;
        string objectName = "";
        internal bool destroyed;
        internal bool destroyQueued;

        public Object()
        {
            id = ++nextId;
        }

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => objectName;

        internal virtual void SetName(string value) => objectName = value;

        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public override bool Equals(object other) => other == null ? destroyed : other is Object o && this == o;

        public override int GetHashCode() => id;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn && (ReferenceEquals(a, null) || ReferenceEquals(b, null) || ReferenceEquals(a, b));
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        // ---- Destroy ----

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (t > 0f)
            {
                World.delayedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t));
                return;
            }
            if (!obj.destroyQueued)
            {
                obj.destroyQueued = true;
                World.destroyQueue.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj) => World.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go))
            {
                go.transform.root.gameObject.sceneData = SceneManagement.SceneManager.DontDestroyScene;
            }
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => FindAll(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type) => FindAll(type).ToArray();

        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in World.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original) => CloneObject(original, null, false, default, default);

        public static Object Instantiate(Object original, Transform parent) => CloneObject(original, parent, false, default, default);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => CloneObject(original, null, true, position, rotation);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => CloneObject(original, parent, true, position, rotation);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        static Object CloneObject(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.id = ++nextId;
                copy.destroyQueued = false;
                copy.objectName = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            World.suspend++;
            GameObject clone;
            try
            {
                clone = CloneTree(srcGo, map);
                foreach (var pair in map.ToArray())
                {
                    if (pair.Key is Component sc)
                    {
                        CopyFields(sc, (Component)pair.Value, map);
                    }
                }
                clone.name = srcGo.name + "(Clone)";
                if (parent != null)
                {
                    clone.transform.SetParent(parent, false);
                }
                if (placed)
                {
                    clone.transform.position = position;
                    clone.transform.rotation = rotation;
                }
            }
            finally
            {
                World.suspend--;
            }
            World.Activate(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true, src.transform is RectTransform);
            map[src] = go;
            map[src.transform] = go.transform;
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfValue = src.activeSelfValue;
            Transform st = src.transform, dt = go.transform;
            dt.localPos = st.localPos;
            dt.localRot = st.localRot;
            dt.localScl = st.localScl;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = go;
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.LinkParent(dt);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] CopyableFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                return fields;
            }
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
                && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb)
            {
                ((Behaviour)dst).enabledValue = sb.enabledValue;
            }
            foreach (FieldInfo f in CopyableFields(src.GetType()))
            {
                f.SetValue(dst, Remap(f.GetValue(src), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object m) ? m : o;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                if (!array.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            Type generic = value != null && value.GetType().IsGenericType ? value.GetType().GetGenericTypeDefinition() : null;
            if (generic == typeof(Dictionary<,>) || generic == typeof(HashSet<>))
            {
                return Activator.CreateInstance(value.GetType(), value);
            }
            if (value is IList list && generic == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(item is Object ? Remap(item, map) : item);
                }
                return copy;
            }
            return value;
        }
    }
}
