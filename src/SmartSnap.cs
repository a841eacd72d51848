/*
 * Runs in the editor as well as in play mode. Setting SnapToTop logs the first result slot and the
 * count of colliders overlapping boxCol once, then clears itself; setting abort clears both flags
 * and terrain.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SmartSnap : MonoBehaviour
{
    public bool abort;
    public bool SnapToTop;
    public BoxCollider2D boxCol;
    public PolygonCollider2D polCol;

    GameObject terrain;

    void Start()
    {
        SnapToTop = false;


    }
            
    void Update()
    {
        if(abort){
            SnapToTop = false;
           abort = false;
           terrain = null;
           return;
        }
        if(SnapToTop)
        {
            Collider2D[] col = new Collider2D[99];

             // col holds at most 99 results.
             int overlapCount = Physics2D.OverlapCollider(boxCol, new ContactFilter2D(), col);
            foreach (Collider2D c in col){
                    Debug.Log (c);
                break;
            }
            Debug.Log(overlapCount) ;

            SnapToTop = false;

        }
        // While terrain is set, the object rises 0.1 units on every Update.
        if (terrain != null)
        {
              transform.position = new Vector3(transform.position.x, transform.position.y + .1f, transform.position.z);
        }
    }
}
