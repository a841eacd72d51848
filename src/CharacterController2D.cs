using UnityEngine;

/// <summary>
/// Holds no behaviour; only empty Unity callbacks.
/// </summary>
public class CharacterController2D : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
