/*
 * Sets the Animator's "active" bool on request, and plays ground-button activate and deactivate
 * sounds at this object's position through the AudioManager singleton.
 */
using NaughtyAttributes;
using UnityEngine;

public class ButtonController : MonoBehaviour {
    private bool active;
    private Animator animator;

    private void Awake() {
        // The Animator is cached here for activate to use, so calling activate before Awake would
        // find it null.
        animator = GetComponent<Animator>();
    }

    public void activate(bool _active) {
        animator.SetBool("active", _active);
    }

    private void PlayActivateSound() {
        Singleton<AudioManager>.Instance.ButtonGroundActivate(transform.position);
    }

    private void PlayDeactivateSoud() {
        Singleton<AudioManager>.Instance.ButtonGroundDeActivate(transform.position);
    }
}
