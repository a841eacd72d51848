/*
 * Drives the main camera through Cinemachine and DOTween and is reached as a singleton. Zoom
 * tweens the main camera's z, remembering the starting z and duration so a later call can tween
 * back. Targets join or leave the player camera's target group by tweening their weight, and
 * removal waits for the fade to finish. Camera states fire Animator triggers and keep one previous
 * state to return to. Totem fog toggles particles and a blackout sprite, while fades and letterbox
 * bars go to UIManager.
 */
using Cinemachine;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UIElements;
using RectTransform = UnityEngine.RectTransform;

public class CameraManager : Singleton<CameraManager>
{

    /*  
     *  INSTANCES
     *  
     */
    private static GameObject _mainCamObj;
    private static Camera _mainCam;
    private static srcCameraLookAt _mainCamLook;
    private CinemachineBrain _brain;

    public GameObject CameraTotem;
    public SpriteRenderer CameraTotemBlackouter;
    public Material FullScreenFog;

    public ParticleSystem[] TotemFog;
    public CinemachineVirtualCamera CameraMomentum;
    /// <summary>
    /// Static, so every CameraManager instance shares it; it is set in Start and fetched lazily in
    /// setCameraState.
    /// </summary>
    private static Animator CameraStateAnimator;

    /// <summary>
    /// prevZoom and prevSpeed hold the last SetZoom start and duration for RemovePreviousZoom;
    /// roomSpeed is stored by SetRoom and used once by RemoveRoom.
    /// </summary>
    private float prevZoom, prevSpeed, roomSpeed;

    public CinemachineVirtualCamera PlayerCam;
    private Transform _Player;

    /// <summary>
    /// DeactivateCamFog restores the fog material to this colour.
    /// </summary>
    private Color fullscreenFogInitialColor = new Vector4(0, 0, 0, 0);      //I want black with 0 alpha
    private Color fullscreenFogFinalColor = new Vector4(2.9960785f, 2.9960785f, 2.9960785f, 1);

    private Vector3 LastCamPos;

    private Quaternion LastCamRot;
    /// <summary>
    /// These strings are used as Animator trigger names; the previous state lets
    /// setCameraState(null) go back one step.
    /// </summary>
    private string camCurrentState = "Play";
    private string camPreviousState = "Play";
    /// <summary>
    /// Lets TotemCamFog ignore a request for the state the fog is already in, so particles and
    /// fades are not restarted.
    /// </summary>
    private bool fogActive = false;

    /*  
     *  SET & INIT
     */

    void Awake()
    {
        // Camera.main finds the camera tagged MainCamera, and the zoom methods and ReturnCameraPos
        // use this cached object.
        _mainCamObj = Camera.main.gameObject;
        TotemCamFog(false);
        resetFieldOfView();
    }

    void Start()
    {
        CameraStateAnimator = GetComponent<Animator>();
        // PauseCamera uses this brain, so it needs Start to have run first.
        _brain = Camera.main.gameObject.GetComponent<CinemachineBrain>();
    }
    public void Initiate()
    {
        setCameraLook(null, null);
    }

    public void SetMainActor(Transform objPlayer)
    {
        _Player = objPlayer.transform;
    }

    public void SetMainActor(GameObject objPlayer, int PlayerNum)
    {
    }

    public void PauseCamera(bool pause)
    {
        // A disabled brain stops Cinemachine from moving the main camera, which then stays where
        // it was.
        _brain.enabled = !pause;
    }

    public void SetPlayerCam(Vector3 pos)
    {
        // Only x and y come from pos and the virtual camera keeps its own z; ForceCameraPosition
        // makes it jump there instead of damping.
        PlayerCam.ForceCameraPosition(new Vector3(pos.x, pos.y, PlayerCam.transform.position.z), PlayerCam.transform.rotation);
    }

    private void UnPauseCamera()
    {
    }

    public void Look(float ViewDistance)
    {
    }

    public Vector3 ReturnCameraPos()
    {
        return _mainCamObj.transform.position;
    }

    // default zoom
    public void SetZoom(float zoom)
    {
        SetZoom(zoom, 1.0f);
    }

    public void SetZoom(float zoom, float speed)
    {
        // The z is read before the tween starts. For example, from z -10, SetZoom(-6, 2) tweens to
        // -6 over 2 s and RemovePreviousZoom then tweens back to -10 over 2 s.
        prevZoom = _mainCamObj.transform.position.z;
        Debug.Log(Vector3.Distance(new Vector3(0, 0, prevZoom), new Vector3(0, 0, zoom)));

        prevSpeed = speed;
        _mainCamObj.transform.DOMoveZ(zoom, speed).SetEase(Ease.InOutSine);
    }

    public void RemovePreviousZoom()
    {
        // remove zoom by going backwards with previous speed
        _mainCamObj.transform.DOMoveZ(prevZoom, prevSpeed).SetEase(Ease.InOutSine);
        // After one reversal both values are 0, so a second call with no SetZoom in between tweens
        // to z 0 with duration 0.
        prevSpeed = 0.0f;
        prevZoom = 0.0f;
    }

    public void AddTarget(Transform obj)
    {
        AddTarget(obj, 0);
    }

    public void AddTarget(Transform obj, float smoothSpeed)
    {
        // The member enters at weight 0 and its weight tweens to 1 over smoothSpeed, so the camera
        // eases toward it; a speed of 0 makes the change instant.
        TargetGroupAdd(obj, 0, 1, smoothSpeed);
    }

    public void RemoveTarget(Transform obj)
    {
        RemoveTarget(obj, 0);
    }

    public void RemoveTarget(Transform obj, float smoothSpeed)
    {
        SetTargetWeight(obj, 0, smoothSpeed);
        // The removal waits as long as the weight fade lasts; the false argument makes the delay
        // follow Time.timeScale.
        DOVirtual.DelayedCall(smoothSpeed, () => TargetGroupRemove(obj), false);
    }

    public void SetRoom(Transform obj, float smoothSpeed)
    {
        // Only the speed is stored; RemoveRoom later uses it to fade the room transform out.
        roomSpeed = smoothSpeed;
    }

    public void RemoveRoom(Transform obj)
    {
        RemoveTarget(obj, roomSpeed);
        roomSpeed = 0;
    }

    // The target group that the player's camera follows.
    private CinemachineTargetGroup TargetGroup
    {
        // The group is looked up again on every access, so PlayerCam.Follow must carry a
        // CinemachineTargetGroup.
        get { return PlayerCam.Follow.GetComponent<CinemachineTargetGroup>(); }
    }

    public void TargetGroupAdd(Transform obj, float StartWeight, float EndWeight, float Speed)
    {
        // Radius 0; the weight is then tweened from StartWeight to EndWeight.
        TargetGroup.AddMember(obj, StartWeight, 0);
        SetTargetWeight(obj, EndWeight, Speed);
    }

    public void TargetGroupRemove(Transform obj)
    {
        TargetGroup.RemoveMember(obj);
    }

    // Tweens a member's weight; a transform that is not a member is left alone.
    public void SetTargetWeight(Transform obj, float weight, float speed)
    {
        CinemachineTargetGroup group = TargetGroup;
        if (group.FindMember(obj) < 0) return;
        // The index is looked up again on every tween step because removing other members shifts
        // positions; the setter does nothing if obj has already been removed.
        DOTween.To(() => group.m_Targets[group.FindMember(obj)].weight, w =>
        {
            int index = group.FindMember(obj);
            if (index >= 0) group.m_Targets[index].weight = w;
        }, weight, speed);
    }

    public void SetMainCamPriority(int priority)
    {
    }

    public void CameraShake(float time, float strenght)
    {
        // The strength scales the impulse sent from the CinemachineImpulseSource on this object.
        GetComponent<CinemachineImpulseSource>().GenerateImpulse(strenght);
    }

    public void setFieldOfViewCinematic()
    {
        // 25 gives a narrower view than the default of 40 set by resetFieldOfView.
        Camera.main.fieldOfView = 25;
        return;
    }
    public void resetFieldOfView()
    {
        Camera.main.fieldOfView = 40;
        return;
    }

    public void FadeIn()
    {
        // These overloads use a 1 second fade.
        Singleton<UIManager>.Instance.FadeIn(1f);
    }

    public void FadeOut()
    {
        Singleton<UIManager>.Instance.FadeOut(1f);
    }

    public void FadeIn(float _time)
    {
        Singleton<UIManager>.Instance.FadeIn(_time);
    }

    public void FadeOut(float _time)
    {
        Singleton<UIManager>.Instance.FadeOut(_time);

    }

    public void setLetterBox(bool enable)
    {
        if (enable)
        {
            Singleton<UIManager>.Instance.ShowBars();
        }
        else
        {
            Singleton<UIManager>.Instance.HideBars();
        }
    }

    // fog
    public void setupTotemCam(bool Active)
    {
        if (Active)
        {
            TotemCamFog(true);
        }
        else
        {
            TotemCamFog(false);
        }
    }

    private void TotemCamFog(bool activate)
    {
        // Because the flag starts false, the call made in Awake returns here at once.
        if (fogActive == activate) return;

        if (activate)
        {
            foreach (ParticleSystem p in TotemFog)
            {
                p.Play();
            }

            // The blackout sprite fades to 0.9 alpha over 3 s and fades back to 0 when the fog is
            // turned off.
            if (CameraTotemBlackouter != null) CameraTotemBlackouter.DOFade(0.9f, 3).SetEase(Ease.OutSine);
        }
        else
        {
            foreach (ParticleSystem p in TotemFog)
            {
                p.Stop();
            }

            if (CameraTotemBlackouter != null) CameraTotemBlackouter.DOFade(0, 3).SetEase(Ease.OutSine);
        }

        fogActive = activate;
    }

    public void DeactivateCamFog()
    {
        if (FullScreenFog != null) FullScreenFog.color = fullscreenFogInitialColor;
    }

    //CINEMACHINE: Management dele animazioni della camera

    public void setCameraState(string CameraState)
    {
        // While the camera is in PlayingCutscene and GameController is in the same state, every
        // state change is ignored.
        if (camCurrentState == "PlayingCutscene" && Singleton<GameController>.Instance.GetCurrentGameState() == GameState.PlayingCutscene) return;

        if (CameraStateAnimator == null)
        { CameraStateAnimator = GetComponent<Animator>(); if (CameraStateAnimator == null) { return; } }

        // A null state goes back to the previous one without updating camPreviousState. For
        // example, Play then Zoom leaves current Zoom and previous Play; null fires Play, and a
        // second null fires Play again.
        if (CameraState == null)
        {
            camCurrentState = camPreviousState;
            CameraStateAnimator.SetTrigger(camCurrentState);
            return;
        }

        // Asking for the current state again fires no trigger.
        if (camCurrentState != CameraState)
        {
            camPreviousState = camCurrentState;
            camCurrentState = CameraState;
            CameraStateAnimator.SetTrigger(camCurrentState);
        }
    }

    /*
     * 
     *  Cinema
     * 
     */
    public void setCameraLook(Transform LookAt, Transform MoveTo)
    {
        // Initiate passes null for both, which clears the cinematic camera's aim and follow.
        CameraMomentum.LookAt = LookAt;
        CameraMomentum.Follow = MoveTo;
    }

    public void CutToCamera(Vector3 CameraPos)
    {
        UnityEngine.Debug.Log(gameObject.name);
    }
}
