using UnityEngine;
using Cinemachine;

public class LockPlayerOnCenterScreen : MonoBehaviour
{
    /// <summary>
    /// This class stores the flag but never reads it.
    /// </summary>
    public bool LockPlayerOnCenterScreenView;
    // Start is called before the first frame update
    void Start()
    {
       
    }
    
    // Update is called once per frame
    void Update()
    {
       
    }
    
    
}
