/*
 * Makes MoverTarget, or this object by default, drift around its starting local position with
 * DOTween. Each linear tween heads to a random point within MovingLimits over a random duration
 * from SmoothFactor, and its completion starts the next. Setting start or calling Activate(true)
 * starts a chain; Activate(false) kills the current tween.
 */
using DG.Tweening;
using UnityEngine;


public class srcSmoothMover : MonoBehaviour
{
    public Vector2 SmoothFactor = new Vector2(3.8f, 4.2f);
    public Vector3 MovingLimits = new Vector3(0.05f, 0.05f, 0.01f);
    public Transform MoverTarget;

    private Vector3 InitialPos;
    public bool start;
    
    private Tween currentTween;

    
    void Start()
    {

        if (MoverTarget == null)
        {
            MoverTarget = transform;
        }
        else
        {
            // Only an assigned target is flattened to world z 0 before its start position is
            // recorded.
            MoverTarget.transform.position = new Vector3(MoverTarget.transform.position.x, MoverTarget.transform.position.y, 0);
        }
      
        // Taken from MoverTarget, the object that drifts, which may be a different object.
        InitialPos = MoverTarget.localPosition;
            

        StartMover();
    }
    public void Update()
    {
        if (start)
        {
            start = false;
            StartMover();
        }
    }
    private void StartMover()
    {
        
        float dur = Random.Range(SmoothFactor.x,SmoothFactor.y);
        // E.g. MovingLimits.x 0.05 with an initial x of 1 gives a target x between 0.95 and 1.05.
        Vector3 target = new Vector3(InitialPos.x + Random.Range(-MovingLimits.x,MovingLimits.x), InitialPos.y + Random.Range(-MovingLimits.y, MovingLimits.y), InitialPos.z + Random.Range(-MovingLimits.z, MovingLimits.z));

        currentTween = MoverTarget.DOLocalMove(target, dur).SetUpdate(UpdateType.Late).SetEase(Ease.Linear).OnComplete(StartMover);
    }
    private void StopMover()
    {
        if (currentTween != null)
            currentTween.Kill();
    }
    public void Activate(bool status)
    {
        if (status)
        {
            StartMover();
        }
        else
        {
            StopMover();
        }
    }
}
