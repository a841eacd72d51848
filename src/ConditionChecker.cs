using UnityEngine;

/// <summary>
/// Returns the inverse of valid, so continuing is allowed only while valid is false.
/// </summary>
public class ConditionChecker : MonoBehaviour
{
    public bool valid;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool CanContinue()
    {
        // Logs on every call.
        Debug.Log(valid);
        return !valid;
    }
}
