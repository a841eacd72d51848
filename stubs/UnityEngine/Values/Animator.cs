// Stand-in for Unity's Animator: keeps the parameters that code sets and reads them back; plays no clips.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        // A trigger stays set until ResetTrigger, as no state machine consumes it here.
        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public void ResetTrigger(string name)
        {
            parameters[name] = false;
        }

        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;

        // Back to the default state: parameters cleared.
        public void Rebind()
        {
            parameters.Clear();
        }

        // Advances the animation by deltaTime; there is nothing to advance here.
        public void Update(float deltaTime)
        {
        }
    }
}
