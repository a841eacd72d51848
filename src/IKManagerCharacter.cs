/*
 * Snapshots the world position and rotation of this object and every active transform beneath it,
 * then writes them back on request. LoadValues only replays the list that SaveValues last filled,
 * so it does nothing before a save. Two constant classes map landing surfaces to sound names.
 */
using System.Collections.Generic;
using UnityEngine;


public class IKManagerCharacter : MonoBehaviour
{
    private List<PlayerTransformDefaultPosition> DefaultValues = new List<PlayerTransformDefaultPosition>();
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void SaveValues()
    {
        // Clearing first stops repeated saves from stacking duplicate entries, so a load applies
        // only the newest snapshot.
        DefaultValues.Clear();
        foreach (Transform tr in transform.GetComponentsInChildren<Transform>())
        {
            PlayerTransformDefaultPosition defaultPosition = new PlayerTransformDefaultPosition(){
                obj = tr,
                pos = tr.position,
                rot = tr.rotation
            };
            DefaultValues.Add(defaultPosition);
            Debug.Log(defaultPosition.obj.name + " | " + defaultPosition.pos + " | " + defaultPosition.rot);
        }
    }

    public void LoadValues()
    {
        foreach (PlayerTransformDefaultPosition defaultPosition in DefaultValues)
        {
            // World-space values are restored, so a moved parent cannot offset its children.
            defaultPosition.obj.position = defaultPosition.pos;
            defaultPosition.obj.rotation = defaultPosition.rot;
            Debug.Log(defaultPosition.obj.name + " | " + defaultPosition.pos + " | " + defaultPosition.rot);
        }
    }

}

public class PlayerAudio
{ 
    public const string JumpStart = "";
    public const string JumpLandLeaves = "leaves";
    public const string JumpLandStones = "stones";
}

public class ItemAudio {
    public const string JumpLandLeaves = "leaves";
    public const string JumpLandStones = "stones";
}
