/*
 * Shakes ObjectToShake with a long DOTween position shake while the TrackMover on the same object
 * is not idle. It polls Status every frame and acts only when the state changes. shakeObject is
 * public, so other components can also turn the shake on or off directly.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(TrackMover))]
public class TrackObjectShaker : MonoBehaviour {

    public GameObject ObjectToShake;
    private TrackMover objMover;
    private bool Moving;
    private Tweener _tween;

    public Vector3 strenght = new Vector3(0.5f, 0.5f, 0);
    [Range(0, 20)] public int vibrato = 1;
    [Range(0, 5)] public float randomness = 0.5f;

    void Start() {
        this.objMover = this.GetComponent<TrackMover>();
    }

    void Update() {

        if (this.objMover == null) {
            return;
        }

        // Moving records the last state acted on, so the shake only starts or ends when the mover
        // changes between idle and moving.
        if (this.objMover.Status != MovingObjectStatus.Idle && !this.Moving) {
            this.Moving = true;
            this.shakeObject(true);
        } else if (this.objMover.Status == MovingObjectStatus.Idle && this.Moving) {
            this.Moving = false;
            this.shakeObject(false);
        }
    }

    public void shakeObject(bool shake) {

        if (this.objMover == null) {
            return;
        }

        if (shake) {
            // A shake already running is ended first, so only one tween moves the object.
            if (this._tween != null) {
                // Kill(true) completes the tween before removing it, and the same is done when
                // stopping.
                this._tween.Kill(true);
            }
            // The 900-second duration lets the shake outlast any move until it is killed. The two
            // false arguments turn off snapping and fade-out.
            this._tween = ObjectToShake.transform.DOShakePosition(900, this.strenght, this.vibrato, this.randomness, false, false);
        } else {
            if (this._tween != null) {
                this._tween.Kill(true);
            }
        }
    }
}
