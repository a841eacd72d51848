/*
 * With Activate set, a matching collider entering turns the listed objects on; with it clear, a
 * matching collider leaving turns them off and stops the listed particles. Each mode ignores the
 * other event.
 */
using UnityEngine;

public class objectActivator : MonoBehaviour
{
    /// <summary>
    /// Defaults to Player and PlayerSoul; tags are checked with Util.ColliderHasPermission.
    /// </summary>
    [SerializeField] private RelevantTags[] RelevantCollidersTags = { RelevantTags.Player, RelevantTags.PlayerSoul };

    [SerializeField] private bool Activate;

    [SerializeField] private GameObject[] ObjectToActivateOrDeactivate;
    
    public ParticleSystem[] ParticlesToActivateOrDeactivate;
    
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (Activate)
        {
            if (Util.ColliderHasPermission(col.tag, RelevantCollidersTags))
            {
                foreach (var _object in ObjectToActivateOrDeactivate)
                {
                    if(_object != null)
                        _object.SetActive(true);
                }
            }
        }


    }


    private void OnTriggerExit2D(Collider2D col)
    {
        if (!Activate)
        {
            if (Util.ColliderHasPermission(col.tag, RelevantCollidersTags))
            {
                foreach (var _object in ObjectToActivateOrDeactivate)
                {
                    if(_object != null)
                        _object.SetActive(false);
                }

                foreach (var particles in ParticlesToActivateOrDeactivate)
                {
                    // StopEmitting halts new particles but lets existing ones finish; nothing here
                    // restarts them on entry.
                    particles.Stop(true, ParticleSystemStopBehavior.StopEmitting);
                }
            }
        }
        
    }
}
