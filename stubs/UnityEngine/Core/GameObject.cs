// Stand-in for Unity's GameObject: components, activation, tags, layers, lookups and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool template;
        internal SceneData sceneData;
        string goName;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        // inWorld false makes a Resources template: kept out of the scenes and never active.
        internal GameObject(string name, bool inWorld, bool rect)
        {
            goName = name;
            var tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            components.Add(tr);
            template = !inWorld;
            if (inWorld)
            {
                sceneData = SceneManager.SceneForNewObjects();
                World.objects.Add(this);
            }
        }

        internal override string GetName() => goName;

        internal override void SetName(string value) => goName = value;

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is accepted in this stub, unlike Unity, which throws when the tag is not
        /// defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is kept in this stub, while Unity allows only layers 0 to 31 and logs an error
        /// for others.
        /// </summary>
        public int layer { get; set; }

        public bool CompareTag(string tag) => this.tag == tag;

        public Scene scene => new Scene(transform.root.gameObject.sceneData);

        // ---- Activation ----

        public bool activeSelf => activeSelfValue;

        // Active as far as the hierarchy goes, ignoring whether the root is a Resources template.
        internal bool ActiveInTree => activeSelfValue && (transform.parent == null || transform.parent.gameObject.ActiveInTree);

        public bool activeInHierarchy => !destroyed && ActiveInTree && !transform.root.gameObject.template;

        public void SetActive(bool value)
        {
            if (activeSelfValue != value)
            {
                bool before = activeInHierarchy;
                activeSelfValue = value;
                World.ActivationChanged(this, before);
            }
        }

        // ---- Components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(transform))
                {
                    transform.ReplaceWith((Transform)Activator.CreateInstance(type, true));
                }
                return transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (r != null && GetComponent(r) == null)
                    {
                        AddComponent(r);
                    }
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is MonoBehaviour)
            {
                SerializationDefaults.Fill(c);
            }
            c.go = this;
            components.Add(c);
            if (World.suspend == 0 && activeInHierarchy)
            {
                World.Awaken(c);
            }
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => Matching(typeof(T)).Cast<T>().ToArray();

        IEnumerable<Component> Matching(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => InChildren(typeof(T), includeInactive).Cast<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        IEnumerable<Component> InChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !ActiveInTree)
            {
                return Enumerable.Empty<Component>();
            }
            return Matching(type).Concat(transform.children.ToArray().SelectMany(t => t.gameObject.InChildren(type, includeInactive)));
        }

        public T GetComponentInParent<T>(bool includeInactive = false) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.ActiveInTree)
                {
                    list.AddRange(t.gameObject.GetComponents<T>());
                }
            }
            return list.ToArray();
        }

        // ---- Messages ----

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                received |= !c.destroyed && Messages.Send(c, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---- Static lookups (active objects only) ----

        static IEnumerable<GameObject> Active() => World.objects.ToArray().Where(g => g.activeInHierarchy);

        public static GameObject Find(string name)
        {
            if (!name.Contains("/"))
            {
                return Active().FirstOrDefault(g => g.name == name);
            }
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            return Active().Where(g => g.transform.parent == null && g.name == parts[0])
                .Select(g => g.transform.Find(parts[1])?.gameObject)
                .FirstOrDefault(g => g != null && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Active().FirstOrDefault(g => g.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Active().Where(g => g.tag == tag).ToArray();
    }
}
