// Stand-in for Unity's Component and Behaviour, and the SendMessageOptions enum.
using System;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;

        public GameObject gameObject => go;

        public Transform transform => go?.transform;

        public string tag
        {
            get => go.tag;
            set => go.tag = value;
        }

        internal override string GetName() => go != null ? go.name : base.GetName();

        internal override void SetName(string value) => go.name = value;

        // Whether messages like OnEnable/Update reach this component (Behaviour adds its enabled flag).
        internal virtual bool IsEnabled => true;

        /// <summary>
        /// Compares strings directly, so a tag that is not defined just gives false in this stub,
        /// while Unity logs an error for it.
        /// </summary>
        public bool CompareTag(string tag) => go.tag == tag;

        public T GetComponent<T>() => go.GetComponent<T>();

        public Component GetComponent(Type type) => go.GetComponent(type);

        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);

        public T[] GetComponents<T>() => go.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);

        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string methodName) => go.SendMessage(methodName);

        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);

        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                if (awoken && go != null && go.activeInHierarchy)
                {
                    if (value)
                    {
                        World.Enable(this);
                    }
                    else
                    {
                        World.Disable(this);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => enabledValue && go != null && go.activeInHierarchy;

        internal override bool IsEnabled => enabledValue;
    }
}
