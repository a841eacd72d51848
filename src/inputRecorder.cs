using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records the inputs of each fixed step by the time since the checkpoint, and gives them back for a
/// ghost's replay.
/// </summary>
public class inputRecorder : MonoBehaviour
{
    private Dictionary<float, playerInputStruct> records = new Dictionary<float, playerInputStruct>();

    public void addToDictionary(float time, playerInputStruct input)
    {
        records[time] = input;
    }

    public bool keyExists(float time)
    {
        return records.ContainsKey(time);
    }

    public playerInputStruct getRecordedInputs(float time)
    {
        return records[time];
    }

    public void clearHistory()
    {
        records.Clear();
    }

    public Dictionary<float, playerInputStruct> getAllInputRecords()
    {
        return records;
    }

    public void setGhostInputRecords(Dictionary<float, playerInputStruct> recordInputs)
    {
        records = recordInputs;
    }
}
