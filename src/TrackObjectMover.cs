/*
 * Moves MovingGO across the Track's nodes with DOTween according to a step count, which Activate
 * raises and Deactivate lowers. processActivation turns that count into a final node index.
 * MoveToNextIndex picks the neighbour node and applies the loop mode, and ProcessMove starts the
 * next tween or stops; each completed tween repeats those two calls. StayWhereStops tracks pause
 * or resume the running tween instead. Speed is sampled in LateUpdate, and TrackObjectShaker
 * components on the object are switched on and off with the motion.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

[RequireComponent(typeof(Track))]
public class TrackObjectMover : MonoBehaviour {

    public TextMesh txtDebug;

    [Header("Track Behaviour")]
    public Ease GlobalEase = Ease.Linear;

    /// <summary>
    /// Used as the tween's duration or units per second depending on _speedType, and as the impulse
    /// size in setForces.
    /// </summary>
    [Range(0, 20)] public int speed = 10;
    [Header("Mover Object")]
    public GameObject MovingGO;
    Rigidbody2D MovingGORigidBody;
    private MovingObjectStatus movingObjectStatus;
    public SpeedType _speedType;
    Vector3 lastPosition = Vector3.zero;
    private Vector2 objSpeed;
    public TrackType type;
    public TrackLoopMode loopMode;
    public TrackBehaviourOnOff OnOffOption;

    private Tweener _tweener;

    private int currentIndex;   //current index;
    private int nextIndex;      //next node index;
    private int finalIndex;     //final node for this move
    /// <summary>
    /// For MultipleSteps this count is the final node index itself: two Activate(1) calls give
    /// finalIndex 2.
    /// </summary>
    private int totalSteps;     //amount of steps gotten while moving

    private Rigidbody2D[] ChildRbodies;
    private TrackObjectShaker[] objectShakers;
    private List<Vector3> nodes;
    private Track _track;

    public void Activate(int steps) {
        // SingleStep AlwaysOn tracks ignore outside steps because Awake starts them itself.
        if (this.type == TrackType.SingleStep &&  this.OnOffOption == TrackBehaviourOnOff.AlwaysOn) {
            return;
        }
        this.totalSteps += steps;
        this.processActivation();
    }

    void Awake() {
        this.ChildRbodies = this.transform.GetComponentsInChildren<Rigidbody2D>();
        this.objectShakers = this.transform.GetComponents<TrackObjectShaker>();

        this._track = this.GetComponent<Track>();
        this.nodes = this._track.nodes;
        if (this.MovingGO != null) {
            // Places the object on node 0 and records that position as lastPosition for the first
            // speed sample; this needs at least one node.
            this.lastPosition = this.MovingGO.transform.localPosition = new Vector3(this.nodes[0].x, this.nodes[0].y, this.nodes[0].z);

            this.MovingGORigidBody = this.MovingGO.GetComponent<Rigidbody2D>();
        }

        // A SingleStep AlwaysOn track starts itself with one step.
        if (this.type == TrackType.SingleStep && this.OnOffOption == TrackBehaviourOnOff.AlwaysOn) {
            this.totalSteps = 1;
            this.processActivation();
        }
    }

	/// <summary>
	/// Keeps inspector choices consistent. MultipleSteps forces NoLoop and ReturnToDefinedPosition.
	/// A circled SingleStep has no defined position to return to, so it is switched to
	/// StayWhereStops.
	/// </summary>
	private void OnValidate() {
        if (this.type == TrackType.MultipleSteps) {
            this.loopMode = TrackLoopMode.NoLoop;
            this.OnOffOption = TrackBehaviourOnOff.ReturnToDefinedPosition;
        } else if (this.type == TrackType.SingleStep && this.loopMode == TrackLoopMode.Circled
            && this.OnOffOption == TrackBehaviourOnOff.ReturnToDefinedPosition) {
            Debug.Log("circled tracks doesn't have default position");
            this.OnOffOption = TrackBehaviourOnOff.StayWhereStops;
        }
    }

    void Update()
    {
        if (this.txtDebug != null) {
            this.txtDebug.text = this.getSpeed().ToString();
        }
    }

    private void LateUpdate()
    {
        this.calculateSpeed();
    }

    public Vector2 calculateSpeed() {
        // Called in LateUpdate, after the tween, which runs on the normal update, has moved the
        // object this frame.
        Vector3 currentSpeed = (this.MovingGO.transform.localPosition - this.lastPosition) / Time.deltaTime;
        this.lastPosition= this.MovingGO.transform.localPosition;
        this.objSpeed = currentSpeed;
        return currentSpeed;
    }

    public Vector2 getSpeed() {
        return this.objSpeed;
    }

    public void Deactivate(int steps) {
        if (this.type == TrackType.SingleStep && this.OnOffOption == TrackBehaviourOnOff.AlwaysOn) {
            return;
        }

        // Mirrors Activate, lowering the count; a negative count is kept as is.
        this.totalSteps -= steps;
        this.processActivation();
    }

    private void processActivation() {
        // For StayWhereStops, each call flips an existing tween between paused and playing and
        // returns, whatever the step count. Only a call made while no tween exists goes on to plan
        // a move.
        if (this.OnOffOption == TrackBehaviourOnOff.StayWhereStops) {
            if (this._tweener != null && this._tweener.IsPlaying()) {
                this._tweener.Pause<Tweener>();
                return;
            }
            if (this._tweener != null && !this._tweener.IsPlaying()) {
                this._tweener.Play<Tweener>();
                return;
            }
        }

        // SingleStep maps any positive count to nodes.Count, one past the last node, and zero or
        // less to node 0; MoveToNextIndex then clamps or wraps that value by loop mode.
        if (this.type == TrackType.SingleStep) {
            if (this.totalSteps > 0) {
                this.finalIndex = this.nodes.Count;
            } else {
                this.finalIndex = 0;
            }
        } else {
            this.finalIndex = this.totalSteps;
        }

        // A new step is planned only when the object is idle or the final index now lies behind
        // the current direction. Otherwise the running chain picks up the new finalIndex at its
        // next node.
        if (this.movingObjectStatus == MovingObjectStatus.Idle ||
            this.movingObjectStatus == MovingObjectStatus.MovingUp && this.finalIndex < this.currentIndex ||
            this.movingObjectStatus == MovingObjectStatus.MovingDown && this.finalIndex > this.currentIndex) {
            this.MoveToNextIndex();
            this.ProcessMove();
        }
    }

    private void MoveToNextIndex() {
        // Moves nextIndex one node toward finalIndex, staying within the node list.
        if (this.finalIndex > this.currentIndex) {
            if (this.currentIndex + 1 < this.nodes.Count) {
                this.nextIndex += 1;
            }
        }
        else if (this.finalIndex < this.currentIndex) {
            if (this.currentIndex > 0) {
                this.nextIndex -= 1;
            }
        }

        switch (this.loopMode) {
            case TrackLoopMode.BackAndForth:
                // Bounces at either end. With 4 nodes, at index 3 heading to 4, nextIndex drops
                // back to 2 and finalIndex becomes 0. At node 0 with steps left, finalIndex
                // becomes nodes.Count again.
                if (this.finalIndex > this.currentIndex) {
                    if (this.currentIndex + 1 >= this.nodes.Count) {
                        this.nextIndex -= 1;
                        this.finalIndex = 0;
                    }
                }
                else if (this.finalIndex <= this.currentIndex && this.currentIndex <= 0 && this.totalSteps >= 1) {
                    this.nextIndex += 1;
                    this.finalIndex = this.nodes.Count;
                }
                break;
            case TrackLoopMode.Circled:
                // When the next node would be the final one, currentIndex jumps to it, so
                // ProcessMove sees the end and wraps the object to node 0. For example, with 4
                // nodes and finalIndex 4, this happens at index 3.
                if (this.currentIndex +1 == this.finalIndex) {
                    this.currentIndex = this.finalIndex;
                }
                break;
            case TrackLoopMode.NoLoop:
                // Without a loop the move ends at the last node, past which no node is left to reach.
                if (this.finalIndex >= this.nodes.Count) {
                    // Example: a SingleStep finalIndex of 4 with 4 nodes is clamped to 3.
                    this.finalIndex = this.nodes.Count - 1;
                }
                break;
        }
    }

    private void ProcessMove()
    {
        // A circled track never stops here; reaching the final index sends it back to node 0.
        if (this.currentIndex != this.finalIndex) {
            this.moveObject(this.nextIndex, this.GlobalEase);
        } else {
            if (this.loopMode == TrackLoopMode.Circled) {
                this.nextIndex = 0;
                this.moveObject(this.nextIndex, this.GlobalEase);
            } else {
                this.setState(MovingObjectStatus.Idle);
				this.shakeObjects(false);
            }
        }
    }

    private void moveObject(int nextNodeIndex, Ease nextEase)
    {
        Vector3 finalPosition = new Vector3(this.nodes[nextNodeIndex].x, this.nodes[nextNodeIndex].y, this.nodes[nextNodeIndex].z);

        // The status follows the direction relative to the node being left.
        if (nextNodeIndex > this.currentIndex) {
            this.setState(MovingObjectStatus.MovingUp);
        } else {
            this.setState(MovingObjectStatus.MovingDown);
        }

        if (this._tweener != null && this._tweener.IsPlaying()) {
            this._tweener.Kill();
        }

        // Any running tween is killed first, so only one tween moves the object at a time.
        this._tweener = this.MovingGO.transform.DOLocalMove(finalPosition, speed)
                            .SetEase(nextEase)
                            .SetSpeedBased((this._speedType == SpeedType.SpeedBased) ? true : false)
                            .OnComplete(this.finishedMove)
                            .SetUpdate(UpdateType.Normal);

        this.shakeObjects(true);
        // currentIndex becomes the target node as soon as the tween starts, so when it completes,
        // MoveToNextIndex plans from the node just reached.
        this.currentIndex = nextNodeIndex;
    }
    private void finishedMove()
    {
        this.MoveToNextIndex();
        this.ProcessMove();
    }
    
    private void setState(MovingObjectStatus newState)
    {
        this.movingObjectStatus = newState;
    }

    /// <summary>
    /// Applies a horizontal impulse equal to speed to every child rigidbody found in Awake.
    /// </summary>
    private void setForces() {
        if (this.ChildRbodies == null || this.ChildRbodies.Length == 0) {
            return;
        }
        Debug.Log("setting forces");
        foreach (Rigidbody2D childRbody in this.ChildRbodies) {
            childRbody.AddForce(new Vector2(this.speed, 0), ForceMode2D.Impulse);
        }
    }

    /// <summary>
    /// Passes the on or off state to every TrackObjectShaker component found on this object in
    /// Awake.
    /// </summary>
    private void shakeObjects(bool shake) {
        if (this.objectShakers == null || this.objectShakers.Length == 0) {
            return;
        }

        foreach (var shaker in this.objectShakers) {
            shaker.shakeObject(shake);
        }
    }

    private void clearPreview()
    {
        if (this.MovingGO == null) {
            return;
        }

        // Finds the preview copies by the name suffix that PreviewTrack gives them.
        List<GameObject> objs = this.transform.FindChildrenWithName(this.MovingGO.name + "_preview");
        foreach (GameObject obj in objs) {
            DestroyImmediate(obj);
        }
    }

    public void clearPreview(Track track) {
        List<GameObject> objs = track.transform.FindChildrenWithName(this.MovingGO.name + "_preview");
        foreach (GameObject obj in objs) {
            DestroyImmediate(obj);
        }
    }

    /// <summary>
    /// Puts a yellow copy of MovingGO at each node except one matching the object's current x and
    /// y; each copy keeps its own z.
    /// </summary>
    private void PreviewTrack(Track track)
    {
        this.clearPreview(track);
        foreach (Vector3 node in track.nodes) {
            if (new Vector3(node.x, node.y, this.MovingGO.transform.localPosition.z) != this.MovingGO.transform.localPosition) {
                GameObject newGO = Instantiate(this.MovingGO, track.transform);
                newGO.transform.localPosition = new Vector3(node.x, node.y, newGO.transform.localPosition.z);
                newGO.name = this.MovingGO.name + "_preview";
                foreach (SpriteRenderer sr in newGO.transform.GetComponentsInChildren<SpriteRenderer>()) {
                    sr.material = new Material(Shader.Find("Sprites/Default"));
                    sr.color = Color.yellow;
                    sr.sortingLayerName = "Previewer";
                }
            }
        }
    }
}
