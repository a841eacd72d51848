using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    Track controller;

    Vector3 PlatSpeed = Vector3.zero;
    Vector3 lastPosition = Vector3.zero;

    //debug
    public TextMesh txtDebug1;
    // Start is called before the first frame update
    void Start()
    {
        controller = transform.GetComponentInParent<Track>();
        lastPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if(txtDebug1!=null)
        {
            txtDebug1.text = getSpeed().ToString() + "\n " + PlatSpeed.ToString() ;
        }
    }

    /// <summary>
    /// Measured in LateUpdate, after this frame's Update movement, in units per second. For
    /// example, 0.05 units in 0.02 s gives 2.5.
    /// </summary>
    void LateUpdate()
    {
        // While paused no time passes, so the last speed is kept.
        if (Time.deltaTime == 0)
        {
            return;
        }
        PlatSpeed =  (transform.position - lastPosition)/Time.deltaTime;
        lastPosition = transform.position;
    }

    /// <summary>
    /// The conversion to Vector2 drops z.
    /// </summary>
    public Vector2 getSpeed()
    {
        return PlatSpeed;
    }
}
