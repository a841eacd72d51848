using UnityEngine;

public class Saw : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Spins at 100 degrees per second around z, independent of frame rate.
        transform.Rotate(Vector3.forward * Time.deltaTime * 100);
    }
}
