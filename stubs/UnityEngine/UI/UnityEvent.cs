// Stand-in for UnityEngine.Events: UnityEvent and UnityAction, a list of runtime listeners that Invoke calls in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Created on first use, so a copy made without it still works.
        private List<Delegate> m_Calls;

        protected void AddCall(Delegate call)
        {
            if (m_Calls == null)
            {
                m_Calls = new List<Delegate>();
            }
            m_Calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            m_Calls?.RemoveAll(c => c.Equals(call));
        }

        // A snapshot, so a listener may add or remove listeners while the event runs.
        protected Delegate[] GetCalls()
        {
            return m_Calls == null ? Array.Empty<Delegate>() : m_Calls.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
