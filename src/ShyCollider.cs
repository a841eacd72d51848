using UnityEngine;

public class ShyCollider : MonoBehaviour
{
    [Range(0.1f, 10.0f)]
    public float _ForceModifier = 1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Pushes this body by the other body's velocity times _ForceModifier as an impulse.
    /// Terrain-tagged colliders and bodies without a Rigidbody2D are ignored. This object needs its
    /// own Rigidbody2D.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "Terrain")
        {
            return;
        }

        Rigidbody2D _rig = GetComponent<Rigidbody2D>();

        Rigidbody2D _other = col.GetComponent<Rigidbody2D>();

        if(_other != null)
        {
            _rig.AddForce(_other.velocity * _ForceModifier, ForceMode2D.Impulse);
        }
       
    }
    
}
