// Stand-in for Cinemachine's impulse source, definition and manager (Cinemachine): impulses are recorded, not played.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineImpulseManager
    {
        [Serializable]
        public struct EnvelopeDefinition
        {
            public float m_AttackTime;
            public float m_SustainTime;
        }

        public class ImpulseEvent
        {
            public Vector3 m_Position;
            public Vector3 m_Velocity;
        }

        // Every impulse raised since the last Engine.Reset, in order.
        public static readonly List<ImpulseEvent> Events = new List<ImpulseEvent>();

        public static void EngineReset()
        {
            Events.Clear();
        }
    }

    [Serializable]
    public class CinemachineImpulseDefinition
    {
        public CinemachineImpulseManager.EnvelopeDefinition m_TimeEnvelope = new CinemachineImpulseManager.EnvelopeDefinition { m_SustainTime = 0.2f };

        /// <summary>
        /// Unlike Cinemachine, the event keeps only position and velocity; m_TimeEnvelope is never
        /// read, and nothing expires an event.
        /// </summary>
        public void CreateEvent(Vector3 position, Vector3 velocity)
        {
            CinemachineImpulseManager.Events.Add(new CinemachineImpulseManager.ImpulseEvent { m_Position = position, m_Velocity = velocity });
        }
    }

    public class CinemachineImpulseDefinitionPropertyAttribute : Attribute
    {
    }

    public class CinemachineImpulseSource : MonoBehaviour
    {
        public CinemachineImpulseDefinition m_ImpulseDefinition = new CinemachineImpulseDefinition();
        public Vector3 m_DefaultVelocity = new Vector3(0f, -1f, 0f);

        public void GenerateImpulse()
        {
            GenerateImpulse(1f);
        }

        public void GenerateImpulse(float force)
        {
            m_ImpulseDefinition.CreateEvent(transform.position, m_DefaultVelocity * force);
        }
    }
}
