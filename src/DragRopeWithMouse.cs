/*
 * Lets the mouse drag a rope: Start makes the rope's first child kinematic, and each frame Update
 * moves that child to the cursor's world position, dropping z.
 */
using UnityEngine;

public class DragRopeWithMouse : MonoBehaviour
{
    public Rope rope;
    private Transform firstSegment;
            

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
        if(rope){
            var mousePos=Camera.main.ScreenToWorldPoint(Input.mousePosition);
            firstSegment.GetComponent<Rigidbody2D>().MovePosition(mousePos);
        }
    }
}
