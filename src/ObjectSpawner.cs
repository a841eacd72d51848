/*
 * Respawns one object: when ObjectToSpawn enters this trigger collider, it goes back to RebornArea
 * with the rotation it had at Start and zero velocity.
 */
using UnityEngine;

[RequireComponent(typeof(PolygonCollider2D))]
public class ObjectSpawner : MonoBehaviour
{

    public GameObject ObjectToSpawn;
    private Rigidbody2D ObjectToSpawnRigidBody;

    public GameObject RebornArea;

    private Quaternion initialRotation; 

    // Start is called before the first frame update
    void Start()
    {
        if (ObjectToSpawn != null)
        {
            // Captured once; every respawn restores this rotation, not the one the object had
            // before it fell.
            initialRotation = ObjectToSpawn.transform.rotation;
            ObjectToSpawnRigidBody = ObjectToSpawn.GetComponent<Rigidbody2D>();
        }
    }

    // Update is called once per frame
    void Update()
    {
      
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (ObjectToSpawn != null)
        {
            // Other colliders entering the trigger are ignored.
            if (collision.gameObject==ObjectToSpawn)
            {
                ObjectToSpawn.SetActive(false);
                
                ObjectToSpawn.transform.position = RebornArea.transform.position;
                ObjectToSpawn.transform.rotation = initialRotation;
                if (ObjectToSpawnRigidBody!=null)
                {
                    // Only linear velocity is cleared; angular velocity carries over.
                    ObjectToSpawnRigidBody.velocity = Vector2.zero;
                }

                
                ObjectToSpawn.SetActive(true);
            }
            

        }
    }
    
    
    void OnCollisionEnter2D(Collision2D collision)
    {
    }
    
    
}
