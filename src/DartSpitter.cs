/*
 * Fires a dart prefab from every active muzzle object in CannonEdges while the cannon is active.
 * When it repeats is set by ActivateReaction. The countdown runs every frame, whether active or
 * not; each volley sets it back to Timer. FireAndRotate also turns the wheel through RotationAngle
 * after a set number of shots, and activate resets the shot count and drives the animator's
 * "active" flag.
 */
using System;
using UnityEngine;
using DG.Tweening;
using TMPro;
using FMODUnity;

public class DartSpitter : MonoBehaviour
{
    public bool DebugThis = false;
    public bool startActive = false;
    public float Timer = 3;
    /// <summary>
    /// This goes below zero while the cannon is idle, so the first active frame after a long wait
    /// fires straight away.
    /// </summary>
    float countDown;

    public DartSpitterActivateReaction ActivateReaction = DartSpitterActivateReaction.OnOff;

    /// <summary>
    /// In FireAndRotate, the darts fired before the wheel turns; with 3, every third shot turns it.
    /// RotateCanonExternal requests count toward the same threshold.
    /// </summary>
    [Range(1, 10)]
    public int RotateAfterNumberOfDarts = 1;
    /// <summary>
    /// These are absolute Z angles, used in order and wrapping around. Example: with {45, 90} the
    /// wheel turns to 45, then to 90, then back to 45.
    /// </summary>
    public float[] RotationAngle = { 45 };


    public GameObject Dart;
    public GameObject[] CannonEdges;
    public GameObject CannonWheel;

    bool Active;
    bool rotating;
    
    Animator _animator;
    int rotateCount = 0;
    int RotationAngleIndex = 0;

    public TextMeshPro txtDebug;

    StudioEventEmitter audioSpitDart;

    int shotCount = 0;
    void Start()
    {
        audioSpitDart = GetComponent<StudioEventEmitter>();

        _animator = GetComponent<Animator>();

        countDown = Timer;

        if (startActive)
        {
            activate(true);
        }
    }

    void Update()
    {
        if (txtDebug != null)
        {
            txtDebug.text = countDown.ToString() + "\nShots: " + shotCount.ToString();
        }
        countDown -= Time.deltaTime;

        if (!Active) return;

        // Fires on the first active frame, whatever the countdown, and then switches itself off,
        // so each activate(true) gives exactly one volley.
        if (ActivateReaction == DartSpitterActivateReaction.FireOncePerActivation)
            FireOnce();

        if (countDown <= 0)
        {
            if (ActivateReaction == DartSpitterActivateReaction.OnOff || ActivateReaction == DartSpitterActivateReaction.Fire || ActivateReaction == DartSpitterActivateReaction.FireAndRotate)
            {
                countDown = Timer;
                Fire();
                if (ActivateReaction == DartSpitterActivateReaction.FireAndRotate)
                    RotateCanon();
            }          
        }
    }

    public void activate(bool _activate)
    {
        shotCount = 0;
        if (_animator != null)
            _animator.SetBool("active", _activate);

        Active = _activate;
    }


    public void RotateCanonExternal()
    {
        RotateCanon();
    }
    void RotateCanon()
    {
        rotateCount++;
        if (rotateCount >= RotateAfterNumberOfDarts)
        {
            rotating = true;

            // The turn lasts a third of Timer, so it ends before the next shot. RotateMode.Fast
            // takes the shortest way to the angle.
            CannonWheel.transform.DORotate(new Vector3(0, 0, RotationAngle[RotationAngleIndex]), Timer / 3, RotateMode.Fast).OnComplete(RotateComplete);

            rotateCount = 0;

            if (RotationAngle.Length > 0)
            {
                RotationAngleIndex++;

                if (RotationAngleIndex >= RotationAngle.Length)
                    RotationAngleIndex = 0;
            }
        }
        else
        {
            RotateComplete();
        }
    }

    void RotateComplete()
    {
        rotating = false;
    }

    void FireOnce()
    {
        _animator.SetTrigger("fire");

        ShootDart();

        activate(false);
    }

    void Fire()
    {
        _animator.SetTrigger("fire");

        ShootDart();
    }

    void ShootDart()
    {
        foreach (GameObject end in CannonEdges)
        {
            if (end!=null && end.activeInHierarchy)
            {
                // Each dart takes the muzzle's position but the rotation of the muzzle's parent,
                // so every muzzle needs a parent.
                GameObject dart = Instantiate(Dart, end.transform.position, end.transform.parent.rotation);
                dart.SendMessage("TheStart", DebugThis);
            }
        }
        // One sound plays per volley, and shotCount counts volleys, not darts.
        audioSpitDart.Play();
        shotCount++;

    }

    /// <summary>
    /// ShootDart skips muzzles that are inactive in the hierarchy, so toggling one changes which
    /// edges fire.
    /// </summary>
    public void toggleCannon(GameObject _obj)
    {
        _obj.SetActive(!_obj.activeSelf);
    }
}
