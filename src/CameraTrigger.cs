/*
 * Enables the Cinemachine virtual camera on this object while a collider with a listed tag is
 * inside its 2D trigger, and disables it on exit. With ActivateOnlyOnce, the trigger collider is
 * switched off at the first qualifying exit after an entry.
 */
using Cinemachine;
using UnityEngine;

public class CameraTrigger : MonoBehaviour
{
    /*===========================================================================*/

    #region Variables
    [SerializeField] private bool DisableCameraOnStart = true;
    [SerializeField] private bool OnEnter = true;
    [SerializeField] private bool OnExit = true;
    [SerializeField] private bool ActivateOnlyOnce;
    [SerializeField] public RelevantTags[] RelevantCollidersTags = { RelevantTags.Player, RelevantTags.PlayerSoul };
    
    private bool WasAlreadyActivated;
    CinemachineVirtualCamera VirtualCamera;
    #endregion

    /*===========================================================================*/

    void Start()
    {
        VirtualCamera = this.GetComponent<CinemachineVirtualCamera>();
        // Starting disabled means this camera only takes over once a listed collider enters.
        if (DisableCameraOnStart) VirtualCamera.enabled = false;
    }

    private void OnEnable()
    {
        // OnEnable runs before Start on first activation, so the camera may already be fetched
        // here.
        if (VirtualCamera == null) VirtualCamera = this.GetComponent<CinemachineVirtualCamera>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!OnEnter) return;
        if (!Util.ColliderHasPermission(col.tag, RelevantCollidersTags)) return;

        VirtualCamera.enabled = true;
        WasAlreadyActivated = true;
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (!OnExit) return;
        if (!Util.ColliderHasPermission(col.tag, RelevantCollidersTags)) return;

        VirtualCamera.enabled = false;
        // WasAlreadyActivated is only set by an entry while OnEnter is true, so with OnEnter off
        // the collider is never disabled.
        if(ActivateOnlyOnce && WasAlreadyActivated) this.GetComponent<Collider2D>().enabled = false;
    }
}
