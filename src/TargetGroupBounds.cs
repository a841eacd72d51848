/*
 * Manages the camera's target group while the player is inside this trigger. Awake records each
 * child's start position and adds a TargetGroupPoint marker to any child that lacks one. When the
 * player enters, its target weight is set to zero and every child is added to the group. When the
 * player leaves, each child slides to the player over two seconds, then leaves the group and
 * returns to its start, and the player's weight is set back to one.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;
using UnityEngine;

public class TargetGroupBounds : MonoBehaviour
{
    /// <summary>
    /// Filled only in Awake, with one entry per child object.
    /// </summary>
    List<TargetPoint> points = new List<TargetPoint>();

    void Awake()
    {
       foreach(GameObject point in gameObject.GetAllChilds())
       {
            if(point.GetComponent<TargetGroupPoint>() == null)
            {
                point.AddComponent<TargetGroupPoint>();
            }

            // Start is the position that RemoveTargetGroupPoint restores after each exit.
            points.Add(new TargetPoint { 
                Start = point.transform.position, 
                Point = point, 
                TPoint = point.GetComponent<TargetGroupPoint>()
            });
        }
    }

    private void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D Col)
    {
        if(Col.tag == "Player")
        {
            Debug.Log("add bounds");

            CameraManager.Instance.SetTargetWeight(Col.transform, 0f, 2f);

            foreach (TargetPoint point in points)
            {
                // A slide left running by a recent exit ends now, so the point is back at its
                // start and out of the group before it is added again.
                if (point.pTween != null && point.pTween.active) point.pTween.Kill(true);
                CameraManager.Instance.TargetGroupAdd(point.Point.transform, 0f, 1f, 5);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D Col)
    {
        if (Col.tag == "Player")
        {
            Debug.Log("remove bounds");
            foreach (TargetPoint point in points)
            {
                // The tween is kept so that a re-entry can end it early. Its completion callback
                // removes the point and resets its position.
                point.pTween = point.Point.transform.DOMove(Col.transform.position, 2, false).OnComplete(() =>
                {
                    RemoveTargetGroupPoint(point);
                });

                CameraManager.Instance.SetTargetWeight(Col.transform, 1f, 2f);                               
            }
        }
    }

    void RemoveTargetGroupPoint(TargetPoint item)
    {
        CameraManager.Instance.TargetGroupRemove(item.Point.transform);
        // Resetting after removal means the next entry adds the point at its original place.
        item.Point.transform.position = item.Start;
    }

    /// <summary>
    /// Links a child object to its recorded start, its marker component and its current exit tween.
    /// </summary>
    private class TargetPoint
    {
        public Vector3 Start;
        public GameObject Point;
        public TargetGroupPoint TPoint;
        /// <summary>
        /// Null until the first exit.
        /// </summary>
        public Tween pTween;
    
    }
}
