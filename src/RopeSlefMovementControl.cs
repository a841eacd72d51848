/*
 * Start makes a rope's first child kinematic; Update sets its x velocity to 2·sin(t), so it swings
 * left and right at up to 2 units/s with a period of about 6.3 s.
 */
using UnityEngine;

public class RopeSlefMovementControl : MonoBehaviour
{
    public Rope rope;
    private Transform firstSegment;
    private float elapsedTime;       

    void Start(){
        if(!rope)
            rope=GetComponent<Rope>();
        if(rope){
            firstSegment=rope.transform.GetChild(0);
            firstSegment.GetComponent<Rigidbody2D>().isKinematic=true;
        }
    }

    void Update()
    {
        elapsedTime+=Time.deltaTime;
        if(rope){
            firstSegment.GetComponent<Rigidbody2D>().velocity=new Vector2(2*Mathf.Sin(elapsedTime),0);
        }
    }
}
