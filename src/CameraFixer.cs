using UnityEngine;
using NaughtyAttributes;
//-------------------------------------------------

//Script file for Dungeon camera manage.
//You can set room and zoom level

//-----------------------------------------------
[RequireComponent(typeof(Camera))]
public class CameraFixer : MonoBehaviour
{
    public bool ReloadGizmos;
    [Range(-10, 10)] public int ColliderSize = 2;
    public PolygonCollider2D m_Collider2D;

    private Camera cam;
    private Vector3 camsize = Vector3.zero;
    public bool zoom;
    public bool room;

    private void Awake(){
        if(cam == null){
            cam = GetComponent<Camera>();
        }
        // The Camera component is disabled at startup, so this object only marks a room and zoom,
        // never renders.
        cam.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //Only allow camera functions for objects that are enabled.
        //Which means you can limit camera functionality to certian objects by turn off collider and rendrer or change tag.
        if (collision.tag == "PlayerSoul")
        {
            // Only the soul's trigger collider counts, so a solid collider on the same soul
            // doesn't fire a second time.
            if (collision.isTrigger != true)
            {
                return;
            }
            float lerpSpeed = 1;
            // Room and zoom are independent flags; a zone can set either, both or neither.
            if (room)
            { Singleton<CameraManager>.Instance.SetRoom(transform, lerpSpeed); }
            if (zoom)
            { Singleton<CameraManager>.Instance.SetZoom(transform.position.z, lerpSpeed); }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        //Only allow camera functions for objects that are enabled.
        //Which means you can limit camera functionality to certian objects by turn off collider and rendrer or change tag.
        if (collision.tag == "PlayerSoul")
        {
            if (collision.isTrigger != true)
            {
                return;
            }
            if (room)
            {
                // Leaving releases both the room and the target registered under this transform.
                Singleton<CameraManager>.Instance.RemoveRoom(transform);
                Singleton<CameraManager>.Instance.RemoveTarget(transform);
            }
            if (zoom)
            { Singleton<CameraManager>.Instance.RemovePreviousZoom(); }
        }
    }
}
