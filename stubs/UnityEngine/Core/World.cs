// Stand-in for the engine's object world: live objects, activation (Awake/OnEnable/OnDisable), destruction, timers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class World
    {
        internal class InvokeTimer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal int frame;
            internal float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        internal static readonly List<KeyValuePair<Object, double>> delayedDestroys = new List<KeyValuePair<Object, double>>();
        internal static readonly List<Object> destroyQueue = new List<Object>();

        // While above zero (scene building, cloning), new components get no Awake/OnEnable yet.
        internal static int suspend;

        /// <summary>
        /// Objects are only marked destroyed here, with no OnDisable or OnDestroy. Unity sends both
        /// messages when it unloads a scene's objects.
        /// </summary>
        internal static void Clear()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            delayedDestroys.Clear();
            destroyQueue.Clear();
            suspend = 0;
        }

        // ---- Activation ----

        internal static void Awaken(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Messages.Call(c, "Awake");
            }
            if (!c.destroyed && c.IsEnabled && !c.enableCalled && c.go.activeInHierarchy)
            {
                Enable(c);
            }
        }

        internal static void Enable(Component c)
        {
            if (!c.enableCalled)
            {
                c.enableCalled = true;
                Messages.Call(c, "OnEnable");
            }
        }

        internal static void Disable(Component c)
        {
            if (c.enableCalled)
            {
                c.enableCalled = false;
                Messages.Call(c, "OnDisable");
            }
        }

        // Delivers Awake/OnEnable to every component of the tree that is now active.
        internal static void Activate(GameObject go)
        {
            if (suspend > 0 || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (!c.destroyed)
                {
                    Awaken(c);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Deactivate(child.gameObject);
            }
        }

        internal static void ActivationChanged(GameObject go, bool before)
        {
            bool now = go.activeInHierarchy;
            if (now && !before)
            {
                Activate(go);
            }
            else if (before && !now)
            {
                Deactivate(go);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb) => coroutines.ForEach(co => co.done |= co.owner == mb);

        // ---- Per-frame messages ----

        static readonly List<GameObject> buffer = new List<GameObject>();

        // Start for every active, enabled component that has not started yet.
        internal static void StartPass()
        {
            Each(c =>
            {
                if (c.awoken && !c.started && c.IsEnabled)
                {
                    c.started = true;
                    Messages.Call(c, "Start");
                }
            });
        }

        internal static void Broadcast(string message)
        {
            Each(c =>
            {
                if (c.started && c.IsEnabled)
                {
                    Messages.Call(c, message);
                }
            });
        }

        static void Each(Action<Component> action)
        {
            buffer.Clear();
            buffer.AddRange(objects);
            foreach (GameObject go in buffer)
            {
                for (int i = 0; i < go.components.Count; i++)
                {
                    Component c = go.components[i];
                    if (!c.destroyed && go.activeInHierarchy)
                    {
                        action(c);
                    }
                }
            }
            buffer.Clear();
        }

        internal static void RunInvokes()
        {
            foreach (InvokeTimer t in invokes.ToArray())
            {
                if (t.owner.destroyed)
                {
                    invokes.Remove(t);
                    continue;
                }
                if (Time.frameCount <= t.frame || Time.timeD < t.due - 1e-9 || !invokes.Contains(t))
                {
                    continue;
                }
                if (t.rate > 0f)
                {
                    t.due += t.rate;
                }
                else
                {
                    invokes.Remove(t);
                }
                Messages.Call(t.owner, t.method);
            }
        }

        // ---- Destruction ----

        internal static void ProcessDestroys()
        {
            for (int i = delayedDestroys.Count - 1; i >= 0; i--)
            {
                if (Time.timeD >= delayedDestroys[i].Value - 1e-9)
                {
                    Object o = delayedDestroys[i].Key;
                    delayedDestroys.RemoveAt(i);
                    Object.Destroy(o);
                }
            }
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy)
                    {
                        Deactivate(go);
                    }
                    go.transform.LinkParent(null);
                    MarkDestroyed(go);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    Disable(c);
                    if (c is MonoBehaviour mb)
                    {
                        StopCoroutines(mb);
                    }
                    if (c.awoken)
                    {
                        Messages.Call(c, "OnDestroy");
                    }
                    c.go.components.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    // A destroyed ScriptableObject gets only OnDestroy in this stub. Unity sends
                    // OnDisable before OnDestroy.
                    Messages.Call(obj, "OnDestroy");
                    obj.destroyed = true;
                    break;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken && !(c is Transform))
                {
                    Messages.Call(c, "OnDestroy");
                }
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                }
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                MarkDestroyed(child.gameObject);
            }
            go.destroyed = true;
            objects.Remove(go);
        }
    }
}
