/*
 * Moves MovingGO along its Track's nodes with DOTween, one node per tween, and each finished tween
 * starts the next until a target index is reached. AlwaysOn tracks bounce between the first and
 * last node without end. Triggered tracks move when ToggleActive, AddStep or RemoveStep change the
 * target index; StayWhereStops tracks pause or resume one ongoing bounce instead. Each FixedUpdate
 * measures velocity, which starts and stops screen shake and FMOD sounds, and other components
 * read Status and getVelocity. In edit mode it can place yellow preview copies at the nodes.
 */
using DG.Tweening;
using FMODUnity;
using System;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Track))]
public class TrackMover : MonoBehaviour
{
    public string Ground_type = "";

    #region editor variables

    ContinuousImpulse shakeSrc;

    Track _trackObj;

    public GameObject MovingGO;

    Vector3 lastPosition;
    private Vector3 velocity = Vector3.zero;
    /// <summary>
    /// Passed to DOTween as either the duration or the speed, and set in Start from the distance
    /// between the first and last node: nodes 20 units apart with speed 5 give 20 / 10 * 5 = 10.
    /// </summary>
    private float _speed;
    [Range(0, 20)] public float speed = 5;
    public SpeedType SpeedType;
    public ActivationBehaviour activationBehaviour;
    public TrackBehaviour OnOffOption;

    #endregion editor variables

    #region runtime variables

    private Tweener _tweener;

    private MovingObjectStatus status;
    public MovingObjectStatus Status {
        get {
            return status;
        }
    }

    private int currIndex;  //current index;
    private int nextIndex;  //next node index;
    /// <summary>
    /// AddStep and RemoveStep can push this below 0 or above maxIndex; process only steps while a
    /// neighbour node exists in that direction.
    /// </summary>
    private int targetIndex;//final node for this move
    private int numSteps;   //number of current and future steps allowed this move
    private int maxIndex;   //amount of node in the track

    private TextMesh txtSpeed;

    /// <summary>
    /// Toggled by ToggleActive to remember whether a triggered track is on; AlwaysOn tracks set it
    /// to true in Start.
    /// </summary>
    private bool trackActive = false;

    #endregion runtime variables

    #region PlaySFX

    public bool ShakeScreen = false;
    /// <summary>
    /// This flag and playingSounds make the shake and sounds start once when motion begins and stop
    /// once when it ends, not on every physics step.
    /// </summary>
    private bool shaking = false;

    private bool playingSounds = false;

    public StudioEventEmitter TrackToPlayOnStart;
    public StudioEventEmitter TrackToPlayWhileMoving;
    public StudioEventEmitter TrackToPlayOnFinish;

    private void Awake()
    {
        // May be null, in which case calculatevelocity skips the screen shake.
        this.shakeSrc = this.GetComponent<ContinuousImpulse>();
    }

    #endregion

    #region methods
    private void Start()
    {
        // Start does none of its setup when MovingGO is unassigned.
        if (this.MovingGO == null) {
            return;
        }
        this.MovingGO.tag = "PlatformMover";
        this._trackObj = this.GetComponent<Track>();
        // Removes edit-mode preview copies and puts the object on node 0 before lastPosition is
        // recorded, so the first velocity reading starts from the real start point.
        this.ClearPreviewSteps();
        this.setStartPosition();
        this.lastPosition = MovingGO.transform.localPosition;
        // Needs at least one node; with an empty list maxIndex is -1.
        this.maxIndex = this._trackObj.nodes.Count - 1;
        this._speed = Vector3.Distance(this._trackObj.nodes[0], this._trackObj.nodes[this.maxIndex]) / 10 * this.speed;

        // AlwaysOn starts toward the last node right away. A triggered StayWhereStops track starts
        // its first tween and pauses it at once, so ToggleActive later only resumes or pauses it.
        if (this.activationBehaviour == ActivationBehaviour.AlwaysOn) {
            this.targetIndex = this.maxIndex;
            this.process();
            this.trackActive = true;
        } else if (this.activationBehaviour == ActivationBehaviour.DependsOnTrigger &&
            this.OnOffOption == TrackBehaviour.StayWhereStops) {
            this.targetIndex = this.maxIndex;
            this.process();
            this.pause(true);
        }
    }

    private void FixedUpdate() {
        if (this.txtSpeed != null) {
            this.txtSpeed.text = this.velocity.ToString();
        }

        // Runs in FixedUpdate because the tweens update on the fixed step, and there
        // Time.deltaTime is the fixed timestep.
        this.calculatevelocity();
    }

    /// <summary>
    /// Puts a yellow copy of MovingGO with a fresh material at every node except node 0, where the
    /// object itself is placed back. The copies are tagged Preview so ClearPreviewSteps can find
    /// them.
    /// </summary>
    public void PreviewSteps()
    {
        if (this._trackObj == null) {
            this._trackObj = this.GetComponent<Track>();
        }

        this.ClearPreviewSteps();
        for (int i = 0; i < this._trackObj.nodes.Count; i++) {
            if (i > 0) {
                var newGO = Instantiate(this.MovingGO, this.transform);
                newGO.transform.localPosition = this._trackObj.nodes[i];

                newGO.tag = "Preview";
                foreach (SpriteRenderer sr in newGO.transform.GetComponentsInChildren<SpriteRenderer>()) {
                    sr.material = new Material(Shader.Find("Sprites/Default"));
                    sr.color = Color.yellow;
                    sr.sortingLayerName = "Previewer";
                }
            }
        }
        this.setStartPosition();
    }

    private void setStartPosition() {
        if (this._trackObj == null) {
            return;
        }

        if (this.MovingGO != null && this._trackObj.nodes.Count > 0) {
            this.MovingGO.transform.localPosition = this._trackObj.nodes[0];
        }
    }

    public void ClearPreviewSteps()
    {
        // DestroyImmediate is used because the class also runs in edit mode, where deferred
        // destruction is not available.
        System.Collections.Generic.List<GameObject> objs = this.transform.FindObjectsWithTag("Preview");
        foreach (GameObject obj in objs) {
            DestroyImmediate(obj);
        }
    }

    private int getNextIndex() {
        return 0;
    }

    /// <summary>
    /// Picks the neighbour node toward targetIndex and starts a tween to it; finishedMove calls
    /// this again at every node, so a move is a chain of one-node tweens. In bouncing modes,
    /// reaching either end flips the target: with nodes 0 to 3, arriving at 3 sets the target to 0
    /// and the next step goes to 2.
    /// </summary>
    private void process() {
        if (this.activationBehaviour == ActivationBehaviour.AlwaysOn) {
            if (this.currIndex == this.maxIndex) {
                this.targetIndex = 0;
                this.nextIndex -= 1;
            } else if (this.currIndex == 0) {
                this.targetIndex = this.maxIndex;
                this.nextIndex += 1;
            }
        } else if (this.OnOffOption == TrackBehaviour.ReturnToDefinedPosition) {
            // The target has been reached, so the object goes idle and the chain stops.
            if (this.currIndex == this.targetIndex) {
                this.status = MovingObjectStatus.Idle;
                return;
            } else if (this.status == MovingObjectStatus.Idle && this.currIndex == this.targetIndex) {
                if (this.targetIndex < 0 || this.currIndex + 1> this.maxIndex) {
                    this.status = MovingObjectStatus.Idle;
                    return;
                }
            } else {
                // While moving, the chain stops at the ends of the node list.
                if (this.status == MovingObjectStatus.MovingUp) {
                    if (this.currIndex + 1 > this.maxIndex) {
                        this.status = MovingObjectStatus.Idle;
                        return;
                    }
                } else if (this.status == MovingObjectStatus.MovingDown) {
                    if (this.currIndex - 1 < 0) {
                        this.status = MovingObjectStatus.Idle;
                        return;
                    }
                }
            }
        } else if (this.OnOffOption == TrackBehaviour.StayWhereStops) {
            if (this.activationBehaviour == ActivationBehaviour.DependsOnTrigger) {
                if (this.currIndex == this.maxIndex) {
                    this.targetIndex = 0;
                    this.nextIndex -= 1;
                } else if (this.currIndex == 0) {
                    this.targetIndex = this.maxIndex;
                    this.nextIndex += 1;
                }
            }
        }

        // The step direction comes from comparing currIndex with targetIndex. Equal indices mean
        // the target has been reached, and no new tween starts.
        if (this.currIndex < this.targetIndex) {
            if (this.currIndex + 1 > this.maxIndex) {
                return;
            }
            this.nextIndex = this.currIndex + 1;
            this.move();
        } else if (this.currIndex > this.targetIndex) {
            if (this.currIndex - 1 < 0) {
                return;
            }
            this.nextIndex = this.currIndex - 1;
            this.move();
        } else {
            return;
        }
    }

    private void move()
    {
        // Status follows the direction of the step; when both indices are equal it keeps its
        // previous value.
        if (this.nextIndex > this.currIndex) {
            this.status = MovingObjectStatus.MovingUp;
        } else if (this.nextIndex < this.currIndex) {
            this.status = MovingObjectStatus.MovingDown;
        }

        // Kills a running tween so that only one tween moves the object.
        if (this._tweener != null && this._tweener.IsPlaying()) {
            this._tweener.Kill();
        }

        // With SpeedBased, _speed is units per second; otherwise it is the duration in seconds.
        // The tween runs on the fixed update, and its completion advances the chain.
        this._tweener = this.MovingGO.transform.DOLocalMove(this._trackObj.nodes[this.nextIndex], this._speed)
                            .SetEase(Ease.Linear)
                            .SetSpeedBased(this.SpeedType == SpeedType.SpeedBased)
                            .SetUpdate(UpdateType.Fixed)
                            .OnComplete(this.finishedMove);
    }

    private void pause(bool pause) {
        // There is nothing to pause or resume before the first tween exists.
        if (this._tweener == null) {
            return;
        }

        // A paused object stands still, so it reads as idle until it resumes its move.
        if (pause) {
            this._tweener.Pause<Tweener>();
            this.status = MovingObjectStatus.Idle;
        } else {
            this._tweener.Play<Tweener>();
            // On resume, the status comes from the direction of the pending step.
            this.status = this.nextIndex > this.currIndex ? MovingObjectStatus.MovingUp : MovingObjectStatus.MovingDown;
        }
    }

    private void finishedMove()
    {
        // Commits the node just reached before process chooses the next one.
        this.currIndex = this.nextIndex;
        this.process();
    }

    /// <summary>
    /// Reacts to a changed targetIndex. An idle object starts a new chain. A moving object whose
    /// target now lies behind the node it is heading to treats that node as reached and turns back.
    /// For example, moving up from 2 to 3 when the target drops to 1 gives currIndex 3 and
    /// nextIndex 2, and the new tween starts from the object's current position.
    /// </summary>
    private void preprocess_steps() {
        if (this.status == MovingObjectStatus.Idle) {
            this.process();
        } else {
            if (this.status == MovingObjectStatus.MovingUp) {
                if (this.targetIndex < this.nextIndex) {
                    this.currIndex = this.nextIndex;
                    this.nextIndex = this.currIndex - 1;
                    this.move();
                }
            } else if (this.status == MovingObjectStatus.MovingDown) {
                if (this.targetIndex > this.nextIndex) {
                    this.currIndex = this.nextIndex;
                    this.nextIndex = this.currIndex + 1;
                    this.move();
                }
            }
        }
    }
    /// <summary>
    /// Triggered StayWhereStops tracks only pause or resume. Other tracks shift targetIndex by
    /// maxIndex, which sends the object to one end: from target 0, switching on gives maxIndex and
    /// switching off gives 0 again.
    /// </summary>
    public void ToggleActive()
    {
        if (this.trackActive) {
            if (this.activationBehaviour == ActivationBehaviour.DependsOnTrigger &&
                this.OnOffOption == TrackBehaviour.StayWhereStops) {
                this.pause(true);
            } else {
                RemoveStep(this.maxIndex);
            }
            this.trackActive = false;
            return;
        }

        if (this.activationBehaviour == ActivationBehaviour.DependsOnTrigger &&
            this.OnOffOption == TrackBehaviour.StayWhereStops) {
            this.pause(false);
        } else {
            AddStep(this.maxIndex);
        }
        this.trackActive = true;
    }

    /// <summary>
    /// This overload and RemoveStep() both move the target by a single node.
    /// </summary>
    public void AddStep()
    {
        this.AddStep(1);
    }

    public void AddStep(int step)
    {
        this.targetIndex += step;
        this.preprocess_steps();
    }

    public void RemoveStep()
    {
        this.RemoveStep(1);
    }

    public void RemoveStep(int step)
    {
        this.targetIndex -= step;
        this.preprocess_steps();
    }
    #endregion methods

    #region helper methos
    private void LateUpdate() {
    }

    public void calculatevelocity() {
        
        // While not idle, velocity is the local displacement since the last call divided by the
        // timestep. On the first such call, the shake and the start and moving sounds begin. On
        // the first idle call, they end, the finish sound plays and velocity becomes zero.
        if (this.Status != MovingObjectStatus.Idle) {
            this.velocity = (this.MovingGO.transform.localPosition - this.lastPosition) / Time.deltaTime;

            if (ShakeScreen && !shaking && shakeSrc != null)
            {
                shaking = true;
                shakeSrc.Active = true;
                GameController.Instance.ShakeController(0.8f, true);
            }

            if (!playingSounds) {
                playingSounds = true;
                if (TrackToPlayOnStart != null) {
                    TrackToPlayOnStart.Play();
                }
                if (TrackToPlayWhileMoving != null) {
                    // AllowFadeout is set before Play so that the later Stop fades this sound out.
                    TrackToPlayWhileMoving.AllowFadeout = true;
                    TrackToPlayWhileMoving.Play();
                }
            }
            
        } else {

            if (shaking && shakeSrc != null)
            {
                shaking = false;
                shakeSrc.Active = false;
                GameController.Instance.ShakeController(1f, false);
            }

            if (playingSounds) {
                playingSounds = false;
                if (TrackToPlayWhileMoving != null) {
                    TrackToPlayWhileMoving.Stop();
                }
                if (TrackToPlayOnFinish != null) {
                    TrackToPlayOnFinish.Play();
                }
            }
            this.velocity = Vector3.zero;
        }
        // Updated on every call, so the next displacement covers exactly one step.
        this.lastPosition = this.MovingGO.transform.localPosition;
    }

    /// <summary>
    /// Returned as a Vector2, which drops z.
    /// </summary>
    public Vector2 getVelocity() {
        return this.velocity;
    }
    #endregion helper methods
}
