using UnityEngine;
using UnityEngine.Playables;

[System.Serializable]
public class SimpleBehaviour : PlayableBehaviour
{
    public string message;

    // NOTE: This function is called at runtime and edit time.  Keep that in mind when setting the values of properties.
    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        // Logs on every evaluated frame while the clip is active, in edit mode too.
        Debug.Log(message);
    }
}
