/*
 * Shows a two-state lever through the handle's rotation and the indicator's colour. activate
 * animates both with DOTween and can play a sound, while activateSilent and init snap them at
 * once. The two kinds of call share the tweens in progress, which every change kills first.
 */
using UnityEngine;
using DG.Tweening;

public class LeverController : MonoBehaviour
{
    bool active;

    /// <summary>
    /// Passed to DOTween as the duration in seconds, so larger values make a slower motion.
    /// </summary>
    public float speed = 20f;

    public Color ActiveColor = new Color(0.075f, 1f, 0f, 1);
    public Color InactiveColor = new Color(1f, 0f, 0.045f, 1);
    public Quaternion ActiveAngle = new Quaternion(0f, 0f, 0.4f, 0.9f);
    /// <summary>
    /// This pose differs from ActiveAngle only in the sign of its z component, mirroring the
    /// handle.
    /// </summary>
    public Quaternion InactiveAngle = new Quaternion(0f, 0f, -0.4f, 0.9f);
    public SpriteRenderer ActiveIndicator;
    public Transform LeverHandle;

    private DG.Tweening.Tweener _tweener;
    private DG.Tweening.Tweener _colorTweener;

    private void Awake()
    {
        init();
    }

    public void activate(bool _active)
    {
        activate(_active, false);
    }

    public void activate(bool _active, bool silent)
    {
        active = _active;
        // Killing the previous rotation and colour tweens stops an old tween from overriding a
        // quick reversal.
        if (_tweener != null)
        {
            _tweener.Kill();
        }
        if (_colorTweener != null)
        {
            _colorTweener.Kill();
        }

        if (active)
        {
            _tweener = LeverHandle.DOLocalRotateQuaternion(ActiveAngle, speed);
            _colorTweener = ActiveIndicator.DOColor(ActiveColor, speed);

            if(!silent)
            {
                AudioManager.Instance.ButtonLeverActivate(transform.position);
            }
        }
        else
        {
            _tweener = LeverHandle.DOLocalRotateQuaternion(InactiveAngle, speed);
            _colorTweener = ActiveIndicator.DOColor(InactiveColor, speed);

            if (!silent)
            {
                AudioManager.Instance.ButtonLeverDeActivate(transform.position);
            }
        }
    }

    /// <summary>
    /// Snaps to the pose with no tween or sound. The running tweens are killed first so an
    /// animation in progress cannot move the handle away after the snap.
    /// </summary>
    public void activateSilent(bool _active, bool silent)
    {
        active = _active;
        if (_tweener != null)
        {
            _tweener.Kill();
        }
        if (_colorTweener != null)
        {
            _colorTweener.Kill();
        }

        if (active)
        {
            LeverHandle.localRotation = ActiveAngle;
            ActiveIndicator.color = ActiveColor;
        }
        else
        {
            LeverHandle.localRotation = InactiveAngle;
            ActiveIndicator.color = InactiveColor;
        }
    }

    /// <summary>
    /// Called from Awake, this snaps to the pose for the current state. That state is off unless
    /// activate has already run.
    /// </summary>
    void init()
    {
        if (active)
        {
            LeverHandle.localRotation = ActiveAngle;
            if (ActiveIndicator != null)
                ActiveIndicator.color = ActiveColor;
        }
        else
        {
            LeverHandle.localRotation = InactiveAngle;
            if (ActiveIndicator != null)
                ActiveIndicator.color = InactiveColor;
        }
    }
}
