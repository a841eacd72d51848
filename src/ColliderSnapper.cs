/*
 * Runs in edit mode as well as play mode. On every Update it overlaps a box centred on SnapPoint's
 * transform position with the collider's size and no rotation, ignoring the collider's offset, and
 * logs once for each Terrain-tagged collider it finds.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ColliderSnapper : MonoBehaviour
{
    public BoxCollider2D SnapPoint;

    public bool SnapIt = false;

    private void Start()
    {
        
    }

    private void Update()
    {
        if (SnapPoint == null) return;

        Collider2D[] other = Physics2D.OverlapBoxAll(SnapPoint.transform.position, SnapPoint.size, 0);

        foreach (Collider2D col in other)
        {
            if (col.tag == "Terrain")
            {
                Debug.Log("yay");
            }
        }
    }

    void OnValidate ()
    {
    }
}
