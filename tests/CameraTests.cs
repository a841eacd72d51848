/*
 * Checks camera behaviour on level1. Each test starts a new game with Play.NewGame and adds zones,
 * cameras or helpers to the scene. It then moves the player with Play.Walk or by setting its
 * position, advances frames with Engine.Tick or Engine.Run, and asserts what the cameras, the
 * Cinemachine target group, the camera Animator and the UI show. Zone builds the trigger strips
 * that the zone tests place on the player's path, and Vcam reads back the virtual camera a zone
 * switches. How long a walk lasts decides whether the player stops inside or past a zone, and
 * every test ends by asserting Engine.Exceptions is empty.
 */
using System;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Camera on level1: switch zones, zoom zones, target groups, follow and look, states and effects.</summary>
public class CameraTests
{
    /// <summary>A trigger box on level1's walking line, with these components after it.</summary>
    static GameObject Zone(string name, float x, float width, params Type[] components)
    {
        // The box is centred at (x, 1) and spans width along x and 4 along y. So Zone(name, 6, 4)
        // covers x 4 to 8 and y -1 to 3, a strip the walking player crosses.
        var go = Scenes.Make(name, null);
        go.transform.position = new Vector3(x, 1, 0);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, 4);
        // A trigger lets the player walk through while still raising enter and exit events.
        box.isTrigger = true;
        // The extra components go on after the box, in the order given, so a CameraTrigger or
        // CameraFixer lands on an object that already has its collider.
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }


    /// <summary>
    /// Returns the zone's virtual camera; the trigger tests check its enabled flag to see whether
    /// the zone switched it.
    /// </summary>
    static CinemachineVirtualCamera Vcam(GameObject zone) => zone.GetComponent<CinemachineVirtualCamera>();

    [Fact]
    public void CameraZoneEnablesItsVirtualCameraWhileThePlayerIsInside()
    {
        actorObject player = Play.NewGame();
        var zone = Zone("CamZone", 6, 4, typeof(CinemachineVirtualCamera), typeof(CameraTrigger));
        // One tick runs the trigger's start-up, which is expected to switch the camera off. The
        // next test sets DisableCameraOnStart to false to keep its camera on instead.
        Engine.Tick();
        Assert.False(Vcam(zone).enabled);

        // One second walking right puts the player between x 4.5 and 7.5, inside the zone's 4 to 8
        // span, so the camera is on.
        Play.Walk(1, 1f);
        Assert.InRange(player.transform.position.x, 4.5f, 7.5f);
        Assert.True(Vcam(zone).enabled);

        // Another 1.2 s carries the player past x 8, and the exit switches the camera back off.
        Play.Walk(1, 1.2f);
        Assert.False(Vcam(zone).enabled);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CameraZoneHonoursItsTagsAndActivatesOnlyOnceAfterARealEntry()
    {
        actorObject player = Play.NewGame();
        // RockZone spans x 2 to 4 and listens only for the Rock tag, so the player walking through
        // must leave its camera off.
        var rockOnly = Zone("RockZone", 3, 2, typeof(CinemachineVirtualCamera), typeof(CameraTrigger));
        rockOnly.GetComponent<CameraTrigger>().RelevantCollidersTags = new[] { RelevantTags.Rock };
        // OnceZone spans x 6 to 8 and is set to work only once.
        var once = Zone("OnceZone", 7, 2, typeof(CinemachineVirtualCamera));
        Scenes.Set(once.AddComponent<CameraTrigger>(), "ActivateOnlyOnce", true);
        // ExitZone spans x 10 to 12. It reacts on exit (OnEnter false), works once, and keeps its
        // camera on at start, which the assert after the tick confirms.
        var exitOnly = Zone("ExitZone", 11, 2, typeof(CinemachineVirtualCamera));
        var exitTrigger = exitOnly.AddComponent<CameraTrigger>();
        Scenes.Set(exitTrigger, "ActivateOnlyOnce", true);
        Scenes.Set(exitTrigger, "OnEnter", false);
        Scenes.Set(exitTrigger, "DisableCameraOnStart", false);
        Engine.Tick();
        Assert.True(Vcam(exitOnly).enabled);

        // 1.15 s of walking stops the player inside OnceZone, having passed RockZone without
        // switching it.
        Play.Walk(1, 1.15f);
        Assert.InRange(player.transform.position.x, 6f, 8f);
        Assert.False(Vcam(rockOnly).enabled);
        Assert.True(Vcam(once).enabled);

        // 1.3 s more takes the player past x 13, through ExitZone. Leaving OnceZone turns its
        // camera off and also disables its collider.
        Play.Walk(1, 1.3f);
        Assert.True(player.transform.position.x > 13f);
        Assert.False(Vcam(once).enabled);
        Assert.False(once.GetComponent<Collider2D>().enabled);
        // Its exit came with no entry, so it stays usable.
        Assert.False(Vcam(exitOnly).enabled);
        Assert.True(exitOnly.GetComponent<Collider2D>().enabled);

        // Walking back into OnceZone raises no new entry because its collider is off, so the
        // camera stays off.
        Play.Walk(-1, 1.3f);
        Assert.InRange(player.transform.position.x, 6f, 8f);
        Assert.False(Vcam(once).enabled);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ZoomZoneTweensTheMainCameraToItsDepthAndBack()
    {
        Play.NewGame();
        Transform cam = Camera.main.transform;
        // The main camera rests at z -10; the zoom zone is expected to pull it to the zone's own z
        // and back.
        Assert.Equal(-10f, cam.position.z);
        var zone = Zone("ZoomZone", 6, 4, typeof(Camera), typeof(CameraFixer));
        // Physics2D ignores z, so the zone still meets the player between x 4 and 8 while its z of
        // -20 sets the target depth.
        zone.transform.position = new Vector3(6, 1, -20);
        zone.GetComponent<CameraFixer>().zoom = true;

        Play.Walk(1, 1f);
        // The extra second gives the tween time to finish; the depth is compared to 3 decimals.
        Engine.Run(1f);
        Assert.Equal(-20f, cam.position.z, 3);

        // Leaving the zone tweens the camera back to -10.
        Play.Walk(1, 1.2f);
        Engine.Run(1f);
        Assert.Equal(-10f, cam.position.z, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ZoomZoneOnlyAnswersTheSoulsTriggerAndItsZoomFlag()
    {
        actorObject player = Play.NewGame();
        Transform cam = Camera.main.transform;
        // RoomZone has room set but not zoom, at z -30; the camera is expected to ignore it.
        var roomOnly = Zone("RoomZone", 0, 4, typeof(Camera), typeof(CameraFixer));
        roomOnly.transform.position = new Vector3(0, 1, -30);
        roomOnly.GetComponent<CameraFixer>().room = true;
        var zoom = Zone("ZoomZone", 30, 4, typeof(Camera), typeof(CameraFixer));
        zoom.transform.position = new Vector3(30, 1, -30);
        zoom.GetComponent<CameraFixer>().zoom = true;
        // A solid body tagged as the soul, inside the zoom zone.
        var solid = Scenes.Make("SolidSoul", null, typeof(BoxCollider2D));
        solid.tag = "PlayerSoul";
        solid.transform.position = new Vector3(30, 1, 0);
        // Kinematic keeps the tagged body where it was placed, inside the zoom zone's span,
        // without falling.
        solid.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Engine.Run(1.5f);
        // After 1.5 s neither the room-only zone nor the solid PlayerSoul body has moved the
        // camera off -10.
        Assert.Equal(-10f, cam.position.z);

        // Placing the player directly in the zoom zone brings the camera to -30 within 1.5 s.
        player.transform.position = new Vector3(30, 1, 0);
        Engine.Run(1.5f);
        Assert.Equal(-30f, cam.position.z, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TargetGroupZoneHandsTheCameraToItsPointsThenSlidesThemBack()
    {
        actorObject player = Play.NewGame();
        var zone = Scenes.Make("Bounds", null);
        zone.transform.position = new Vector3(6, 1, 0);
        var a = Scenes.Make("PointA", zone.transform);
        a.transform.localPosition = new Vector3(0, 6, 0);
        var b = Scenes.Make("PointB", zone.transform, typeof(TargetGroupPoint));
        var box = zone.AddComponent<BoxCollider2D>();
        box.size = new Vector2(4, 4);
        box.isTrigger = true;
        // Added after both children exist. PointA is expected to get a TargetGroupPoint, and
        // PointB to keep exactly one, with no duplicate added.
        zone.AddComponent<TargetGroupBounds>();
        Assert.NotNull(a.GetComponent<TargetGroupPoint>());
        Assert.Single(b.GetComponents<TargetGroupPoint>());

        // The player's camera follows the group; inside, the points take over from the player.
        var group = CameraManager.Instance.PlayerCam.Follow.GetComponent<CinemachineTargetGroup>();
        // Reads an object's weight in the group. FindMember gives -1 for a non-member, so this
        // works only while the object is in the group.
        Func<GameObject, float> weight = go => group.m_Targets[group.FindMember(go.transform)].weight;
        Play.Walk(1, 1f);
        Engine.Run(5f);
        // Inside the zone the player's weight is 0 and both points weigh 1.
        Assert.Equal(new[] { 0f, 1f, 1f }, new[] { player.gameObject, a, b }.Select(weight));

        // 0.8 s more takes the player out past x 8.5. PointA, whose rest spot is world (6, 7), is
        // caught partway: right of x 6 and between y 1.5 and 6.5.
        Play.Walk(1, 0.8f);
        Assert.True(player.transform.position.x > 8.5f);
        Assert.InRange(a.transform.position.y, 1.5f, 6.5f);
        Assert.True(a.transform.position.x > 6f);

        // After 2 s both points are back at world (6, 7) and (6, 1), compared with Vector3's
        // approximate ==. The group then holds only the player, at weight 1.
        Engine.Run(2f);
        Assert.True(a.transform.position == new Vector3(6, 7, 0));
        Assert.True(b.transform.position == new Vector3(6, 1, 0));
        Assert.Equal(new[] { player.transform }, group.m_Targets.Select(t => t.target));
        Assert.Equal(1f, weight(player.gameObject));

        // Back in, out, and in again before the slide back ends: the points stay in the group.
        Play.Walk(-1, 0.5f);
        Engine.Run(5f);
        Play.Walk(1, 0.5f);
        Assert.True(player.transform.position.x > 8.5f);
        Play.Walk(-1, 0.5f);
        Assert.InRange(player.transform.position.x, 4.5f, 7.5f);
        // After 6 s the points sit at rest and have weight 1 again, with the player at 0, as on
        // the first entry.
        Engine.Run(6f);
        Assert.True(a.transform.position == new Vector3(6, 7, 0));
        Assert.Equal(new[] { 0f, 1f, 1f }, new[] { player.gameObject, a, b }.Select(weight));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FollowLookAndListenerTrackTheirTargets()
    {
        actorObject player = Play.NewGame();
        var follow = Scenes.Make("FollowCam", null).AddComponent<CameraFollow>();
        follow.transform.position = new Vector3(-10, 3, -10);
        follow.target = player.transform;
        follow.offset = new Vector3(0, 2, -50);
        follow.smoothFactor = 5;
        var listener = Scenes.Make("Listener", follow.transform, typeof(srcAudioListener));
        // The listener's local offset of (1, 1, 5) is expected to be overridden: it sits at the
        // follow camera's x and y with z 0.
        listener.transform.localPosition = new Vector3(1, 1, 5);
        var look = Scenes.Make("LookCam", null).AddComponent<srcCameraLookAt>();
        var moveTo = Scenes.Make("MoveTo", null).transform;
        moveTo.position = new Vector3(3, 4, 0);
        // setObject is expected to put the look camera at the MoveTo point's x and y with z -30,
        // turned to face the player to within 0.001.
        look.setObject(player.transform, moveTo);

        Engine.Run(1f);
        // After 1 s x has closed most of the gap from -10 (it lies in -0.2 to -0.01). Meanwhile y
        // and z stay at 3 and -10, so the offset's y and z are not applied.
        Assert.InRange(follow.transform.position.x, -0.2f, -0.01f);
        Assert.Equal(3f, follow.transform.position.y, 3);
        Assert.Equal(-10f, follow.transform.position.z);
        Vector3 fp = follow.transform.position;
        Assert.True(listener.transform.position == new Vector3(fp.x, fp.y, 0));
        Assert.True(look.transform.position == new Vector3(3, 4, -30));
        Vector3 toPlayer = (player.transform.position - look.transform.position).normalized;
        Assert.True(Vector3.Distance(toPlayer, look.transform.forward) < 0.001f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AltMouseMovesTheFreeCameraEachButtonItsOwnWay()
    {
        Play.NewGame();
        var free = Scenes.Make("FreeCam", null).AddComponent<CameraMovement>();
        // Starts at yaw 30 with Mouse X at 5. With only the left button held and no Alt, the yaw
        // must stay 30.
        free.transform.eulerAngles = new Vector3(0, 30, 0);
        Input.SetAxis("Mouse X", 5);
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Tick();
        Assert.Equal(30f, free.transform.eulerAngles.y, 3);

        // LeftAlt stays held for the rest of the test, so each later button is read with Alt down.
        // Alt plus the left button turns the yaw from 30 to 40.
        Input.SetKey(KeyCode.LeftAlt, true);
        Engine.Tick();
        Assert.Equal(40f, free.transform.eulerAngles.y, 3);

        Input.SetKey(KeyCode.Mouse0, false);
        // The yaw is reset to 0 so forward is +z; Alt plus the right button moves the camera to
        // (0, 0, 0.7).
        free.transform.eulerAngles = Vector3.zero;
        Input.SetKey(KeyCode.Mouse1, true);
        Engine.Tick();
        Assert.True(free.transform.position == new Vector3(0, 0, 0.7f));

        Input.SetKey(KeyCode.Mouse1, false);
        Input.SetKey(KeyCode.Mouse2, true);
        // The middle button, with a 0.1 s tick and Mouse X still at 5, moves x to -1.5.
        Engine.Tick(0.1f);
        Assert.Equal(-1.5f, free.transform.position.x, 3);

        Input.SetKey(KeyCode.Mouse2, false);
        Input.SetAxis("Mouse X", 0);
        // With Mouse X back to 0, a scroll of 1 moves z from 0.7 to 2.7.
        Input.SetAxis("Mouse ScrollWheel", 1);
        Engine.Tick();
        Assert.Equal(2.7f, free.transform.position.z, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CameraStatesEffectsAndShakeReachWhatThePlayerSees()
    {
        Play.NewGame();
        CameraManager cm = CameraManager.Instance;
        Transform ui = UIManager.Instance.transform;
        // The field of view starts at 40, and setFieldOfViewCinematic sets it to 25.
        Assert.Equal(40f, Camera.main.fieldOfView);

        cm.setCameraState("Totem");
        Assert.True(cm.GetComponent<Animator>().GetBool("Totem"));
        cm.setFieldOfViewCinematic();
        Assert.Equal(25f, Camera.main.fieldOfView);
        // CameraShake(1, 3) is expected to raise an impulse with velocity (0, -3, 0), the second
        // argument pointing down.
        cm.CameraShake(1, 3);
        Assert.True(CinemachineImpulseManager.Events.Last().m_Velocity == new Vector3(0, -3, 0));

        var fog = Scenes.Make("Fog", null).AddComponent<ParticleSystem>();
        cm.TotemFog = new[] { fog };
        cm.CameraTotemBlackouter = Scenes.Make("Blackout", null).AddComponent<SpriteRenderer>();
        // Totem camera on, fade out and letterbox on run together. After 3.1 s the fog plays, the
        // blackout sprite is at alpha 0.9, the fader is opaque and the top bar is 100 tall.
        cm.setupTotemCam(true);
        cm.FadeOut();
        cm.setLetterBox(true);
        Engine.Run(3.1f);
        Assert.True(fog.isPlaying);
        Assert.Equal(0.9f, cm.CameraTotemBlackouter.color.a, 3);
        Assert.Equal(1f, ui.Find("fader").GetComponent<Image>().color.a, 3);
        Assert.Equal(100f, ui.Find("topBar").GetComponent<RectTransform>().sizeDelta.y, 3);

        // All three are reversed. After 3.1 s the fog has stopped, the fader is clear and the
        // bottom bar is back to 0.
        cm.setupTotemCam(false);
        cm.FadeIn(0.5f);
        cm.setLetterBox(false);
        Engine.Run(3.1f);
        Assert.False(fog.isPlaying);
        Assert.Equal(0f, ui.Find("fader").GetComponent<Image>().color.a, 3);
        Assert.Equal(0f, ui.Find("bottomBar").GetComponent<RectTransform>().sizeDelta.y, 3);

        var depthCam = Scenes.Make("DepthCam", null).AddComponent<Camera>();
        depthCam.depthTextureMode = DepthTextureMode.DepthNormals;
        // CameraDepthActivation is expected to add Depth to the mode while keeping DepthNormals
        // set.
        depthCam.gameObject.AddComponent<CameraDepthActivation>();
        Engine.Tick();
        Assert.Equal(DepthTextureMode.Depth | DepthTextureMode.DepthNormals, depthCam.depthTextureMode);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CameraStateGoesBackOnNullRepeatsNothingAndHoldsDuringCutscenes()
    {
        Play.NewGame();
        CameraManager cm = CameraManager.Instance;
        Animator anim = cm.GetComponent<Animator>();

        cm.setCameraState("Totem");
        // The trigger is cleared, then the same state is asked for again; it must not be set
        // again, so a repeated state is not resent.
        anim.ResetTrigger("Totem");
        cm.setCameraState("Totem");
        Assert.False(anim.GetBool("Totem"));

        // A null state sends Play.
        cm.setCameraState(null);
        Assert.True(anim.GetBool("Play"));

        // With the state PlayingCutscene and the game in a cutscene, both Totem and null are
        // ignored, so neither trigger is set.
        cm.setCameraState("PlayingCutscene");
        GameController.Instance.SetCutsceneState(true);
        anim.ResetTrigger("Play");
        cm.setCameraState("Totem");
        cm.setCameraState(null);
        Assert.False(anim.GetBool("Totem"));
        Assert.False(anim.GetBool("Play"));

        // Once the cutscene ends, Totem is accepted again; it is not a repeat, because the last
        // state set was PlayingCutscene.
        GameController.Instance.SetCutsceneState(false);
        cm.setCameraState("Totem");
        Assert.True(anim.GetBool("Totem"));
        Assert.Empty(Engine.Exceptions);
    }
}
