using UnityEngine;

public class srcSpeedChecker : MonoBehaviour
{
    public TextMesh txtStatus;
    Rigidbody2D _rb;

    // Start is called before the first frame update
    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (txtStatus != null  )
        {
            // Shows the raw Rigidbody2D velocity each frame. It needs a Rigidbody2D on the same
            // object.
            txtStatus.text = _rb.velocity.ToString();
        }  
    }
}
