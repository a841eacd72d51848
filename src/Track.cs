/*
 * Holds a track's node positions and segment settings, and forwards activation steps to the
 * TrackObjectMover on the same object. Other components read most of these fields as
 * configuration. The only runtime logic here is a log message in Awake when SnapOn is set and the
 * relay in Activate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Track : MonoBehaviour
{
    public bool SnapOn = false;
    public TextMesh txtStatus;

    #region Segment Arrays
    [Header("Track Settings")]
    public SpriteRenderer[] SegmentsPrefabs;
    public SpriteRenderer FirstSegmentPrefab;
    public SpriteRenderer LastSegmentPrefab;
    public SpriteRenderer DivisorSegmentPrefab;
    public float SegmentZOffset = 0;
    public SegmentSelectionMode SegmentsModeTrack;
    public LineOverflowMode OverflowModeTrack;
    [HideInInspector]
    public bool useBendLimit = false;
    [HideInInspector]
    public int bendLimit;
    [HideInInspector]
    public bool HangFirstSegment = false;
    [HideInInspector]
    public Vector2 FirstSegmentConnectionAnchor;
    [HideInInspector]
    public Vector2 LastSegmentConnectionAnchor;
    [HideInInspector]
    public bool HangLastSegment = false;
    [HideInInspector]
    public bool BreakableJoints = false;
    [HideInInspector]
    public float BreakForce = 100;
    [Range(-0.5f, 0.5f)]
    public float overlapFactor;
    #endregion Segment Arrays

    #region Runtime Logic
    /// <summary>
    /// These are node positions that the movers apply as local positions; node 0 is the start
    /// point.
    /// </summary>
    public List<Vector3> nodes;

    private TrackObjectMover moverGO;
    #endregion Runtime Logic

    void Start()
    {
    }

    private void Awake() {
        if (this.SnapOn) {
            Debug.Log("SNAP ON GAMEOJECT: " + this.gameObject.name);
        }

        // Looked up once in Awake; when there is no mover, Activate only logs and the steps are
        // dropped.
        this.moverGO = this.GetComponent<TrackObjectMover>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //a method to be called by the Track to Activate its MoverObject
    public void Activate(int steps) {
        if (this.moverGO != null) {
            this.moverGO.Activate(steps);
        } else {
            Debug.Log("No Mover Object to be activated");
        }
    }
}
