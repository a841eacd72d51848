// Stand-in for Unity's Input System actions: actions keep a value and raise started/performed/canceled when the host works them.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button,
        PassThrough
    }

    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }

    public class InputAction
    {
        public struct CallbackContext
        {
            internal InputAction source;
            internal InputActionPhase phase;

            public InputAction action
            {
                get { return source; }
            }

            public bool started
            {
                get { return phase == InputActionPhase.Started; }
            }

            public bool performed
            {
                get { return phase == InputActionPhase.Performed; }
            }

            public bool canceled
            {
                get { return phase == InputActionPhase.Canceled; }
            }

            public TValue ReadValue<TValue>() where TValue : struct
            {
                return source.ReadValue<TValue>();
            }
        }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public string name { get; }
        public InputActionType type { get; }
        public bool enabled { get; private set; }
        internal Vector2 value;

        public InputAction(string name = null, InputActionType type = InputActionType.Value)
        {
            this.name = name;
            this.type = type;
            InputHost.actions.Add(this);
        }

        public void Enable()
        {
            enabled = true;
        }

        public void Disable()
        {
            if (value != Vector2.zero) Set(Vector2.zero);
            enabled = false;
        }

        public TValue ReadValue<TValue>() where TValue : struct
        {
            // A float read gives the magnitude of the stored Vector2 here, and any other type is
            // unboxed from Vector2, so a struct other than float or Vector2 throws
            // InvalidCastException. The Input System instead reads the control's own value type.
            if (typeof(TValue) == typeof(float)) return (TValue)(object)value.magnitude;
            return (TValue)(object)value;
        }

        // Started and performed on the change from zero, performed on another value, canceled on the return to zero.
        internal void Set(Vector2 v)
        {
            // The action type is not consulted: a Button raises performed on every non-zero change
            // just as a Value does, and a PassThrough still raises started and canceled.
            var old = value;
            value = v;
            if (v == Vector2.zero)
            {
                if (old != Vector2.zero) Raise(canceled, InputActionPhase.Canceled);
                return;
            }
            if (old == Vector2.zero) Raise(started, InputActionPhase.Started);
            Raise(performed, InputActionPhase.Performed);
        }

        void Raise(Action<CallbackContext> handler, InputActionPhase phase)
        {
            handler?.Invoke(new CallbackContext { source = this, phase = phase });
        }
    }

    public class InputActionMap
    {
        readonly List<InputAction> actions = new List<InputAction>();

        public string name { get; }

        public InputActionMap(string name = null)
        {
            this.name = name;
        }

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value)
        {
            var action = new InputAction(name, type);
            actions.Add(action);
            return action;
        }

        public void Enable()
        {
            foreach (var a in actions) a.Enable();
        }

        public void Disable()
        {
            foreach (var a in actions) a.Disable();
        }
    }

    // Host side: Engine.Press/Release/Hold reach here and work every enabled action of that name, as a gamepad would.
    public static class InputHost
    {
        internal static readonly List<InputAction> actions = new List<InputAction>();

        public static void Press(string action)
        {
            Hold(action, Vector2.right);
        }

        public static void Release(string action)
        {
            Hold(action, Vector2.zero);
        }

        public static void Hold(string action, Vector2 value)
        {
            foreach (var a in actions.ToArray())
            {
                if (a.enabled && a.name == action) a.Set(value);
            }
        }

        public static void EngineReset()
        {
            actions.Clear();
            Gamepad.current = new Gamepad();
        }
    }
}
