// Stand-in for Unity's legacy input (Input, KeyCode): the host sets keys, buttons, axes and the mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetButtonDown(string buttonName) => down.Contains("button:" + buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        /// <summary>
        /// Unity's GetAxis smooths toward the input over time while GetAxisRaw does not; here both
        /// return the value the host set, unsmoothed.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        // Host side: press or release a key (mouse buttons are KeyCode.Mouse0..2).
        public static void SetKey(KeyCode key, bool pressed) => Set(key.ToString(), pressed);

        public static void SetButton(string buttonName, bool pressed) => Set("button:" + buttonName, pressed);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        static void Set(string name, bool pressed)
        {
            if (pressed && held.Add(name))
            {
                down.Add(name);
            }
            else if (!pressed)
            {
                held.Remove(name);
            }
        }

        // Down flags last one frame.
        static void EngineUpdate(float deltaTime, float unscaledDeltaTime)
        {
            down.Clear();
        }

        static void EngineReset()
        {
            held.Clear();
            down.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
