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
    public ConditionChecker condition;

    /// <summary>
    /// A jump happens while the clip's scene checker allows continuing, or always when the clip has
    /// no checker.
    /// </summary>
    public bool ConditionMet()
    {
        return condition == null || condition.CanContinue();
    }
}
