using UnityEngine.Playables;

/// <summary>
/// What a TimeMachineClip does when the director reaches it; the mixer reads it.
/// </summary>
[System.Serializable]
public class TimeMachineBehaviour : PlayableBehaviour
{
    public enum TimeMachineAction
    {
        Marker,
        JumpToMarker,
        JumpToTime,
        Pause
    }

    public TimeMachineAction action;
    public bool clipExecuted = false;
    public string markerToJumpTo;
    public float timeToJumpTo;

    /// <summary>
    /// The clips carry no condition of their own, so a jump always happens.
    /// </summary>
    public bool ConditionMet()
    {
        return true;
    }
}
