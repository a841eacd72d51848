/*
 * Plays particle systems and an FMOD emitter while the TrackMover's velocity is non-zero, polling
 * getVelocity every frame. When the velocity returns to zero, the moving particles and the sound
 * stop, and the ended particles play.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(TrackMover))]
public class TrackParticleActivator : MonoBehaviour {

    private TrackMover objMover;
    private bool Moving;

    public ParticleSystem[] _ParticlesWhenMoving;
    public ParticleSystem[] _ParticlesWhenEnded;

    private ItemAudio _audio;
    private FMODUnity.StudioEventEmitter audio;

    private void Awake()
    {
        this.objMover = this.GetComponent<TrackMover>();
        audio = this.GetComponent<FMODUnity.StudioEventEmitter>();
    }

    void Update() {

        if (this.objMover == null) {
            return;
        }

        Vector2 speed = this.objMover.getVelocity();
        // Moving records the last state acted on, so the effects switch only when the velocity
        // changes between zero and non-zero.
        if (speed != Vector2.zero && !this.Moving) {
            this.Moving = true;
            this.triggerMovingParticles(true);
        } else if (speed == Vector2.zero && this.Moving) {
            this.Moving = false;
            this.triggerMovingParticles(false);
            // The ended particles play once on each stop, after the moving ones are told to stop.
            foreach (ParticleSystem particle in this._ParticlesWhenEnded) {
                particle.Play();
            }
        }
    }

    public void triggerMovingParticles(bool enabled) {

        // With no moving particles assigned, the sound is not switched either.
        if (this._ParticlesWhenMoving == null || this._ParticlesWhenMoving.Length == 0) {
            return;
        }
        if (audio != null) {
            // The emitter is optional; without one, only the particles change.
            if (enabled) { audio.Play(); } else { audio.Stop(); }
        }
        foreach (ParticleSystem particle in this._ParticlesWhenMoving) {
            if (enabled) {
                particle.Play();
            } else {
                particle.Stop();
            }
        }
    }
}
