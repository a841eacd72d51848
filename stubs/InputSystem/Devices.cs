// Stand-in for Unity's Input System devices and player component: a gamepad that keeps its motor speeds, a PlayerInput that reports device loss.
using System;

namespace UnityEngine.InputSystem
{
    public class Gamepad
    {
        public static Gamepad current { get; internal set; } = new Gamepad();

        // Host side: the motor speeds last set.
        public float lowFrequency { get; private set; }
        public float highFrequency { get; private set; }

        public void SetMotorSpeeds(float lowFrequency, float highFrequency)
        {
            this.lowFrequency = lowFrequency;
            this.highFrequency = highFrequency;
        }
    }

    public class PlayerInput : MonoBehaviour
    {
        public event Action<PlayerInput> onDeviceLost;

        // Host side: the gamepad goes away.
        public void LoseDevice()
        {
            onDeviceLost?.Invoke(this);
        }
    }
}

namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule : MonoBehaviour
    {
    }
}
