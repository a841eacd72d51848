/*
 * While Active, it emits a downward Cinemachine impulse each time the previous one's attack plus
 * sustain time has passed, giving a steady shake; TriggerStart and TriggerStop also switch
 * controller rumble through GameController.
 */
using UnityEngine;
using Cinemachine;


public class ContinuousImpulse : MonoBehaviour
{
    public bool Active;
    private float LastEventTime;

    [CinemachineImpulseDefinitionProperty]
    public CinemachineImpulseDefinition ImpulseDefinition = new CinemachineImpulseDefinition();
    private void Update()
    {
        float now = Time.time;
        float timeBetweenImpulses
                = ImpulseDefinition.m_TimeEnvelope.m_AttackTime
                    + ImpulseDefinition.m_TimeEnvelope.m_SustainTime;
        // For example, an attack of 0.1 s and a sustain of 0.4 s start an event every 0.5 s, so
        // each decay overlaps the next attack.
        if (Active && (now - LastEventTime) > timeBetweenImpulses)
        {
            ImpulseDefinition.CreateEvent(transform.position, Vector3.down);
            LastEventTime = now;
        }
    }

    public void TriggerStart()
    {
        Active = true;
        GameController.Instance.ShakeController(0.6f, true);
    }

    public void TriggerStop() {
        Active = false;
        GameController.Instance.ShakeController(0f, false);
    }
}
