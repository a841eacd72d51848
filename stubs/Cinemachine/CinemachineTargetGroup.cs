// Stand-in for Cinemachine's target group (Cinemachine): it keeps its members with their weights and radii, and does no camera math.
using System;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineTargetGroup : MonoBehaviour
    {
        [Serializable]
        public struct Target
        {
            public Transform target;
            public float weight;
            public float radius;
        }

        public Target[] m_Targets = new Target[0];

        public void AddMember(Transform t, float weight, float radius)
        {
            Array.Resize(ref m_Targets, m_Targets.Length + 1);
            m_Targets[m_Targets.Length - 1] = new Target { target = t, weight = weight, radius = radius };
        }

        public void RemoveMember(Transform t)
        {
            m_Targets = Array.FindAll(m_Targets, m => m.target != t);
        }

        // The member's index, or -1.
        public int FindMember(Transform t)
        {
            return Array.FindIndex(m_Targets, m => m.target == t);
        }
    }
}
