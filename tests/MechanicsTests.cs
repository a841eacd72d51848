/*
 * Builds small scenes of level mechanics, such as switches, tracks, dart cannons, trigger zones
 * and level loaders, and runs them in simulated time to check what they move, show, play and load.
 * Obj creates objects inactive, so a test can wire fields first and then switch them on with On.
 * Zone, Switch, Track, Cannon and Toggle build on that. Trigger zones sit at world x positions, so
 * Walk's direction and duration decide which zones the player enters and leaves. Each test ends by
 * asserting that the engine logged no exceptions.
 */
using System.Collections.Generic;
using EMG.Util;
using FMODUnity;
using InteractiveWind2D;
using TFHC_ForceShield_Shader_Sample;
using TFHC_Shader_Samples;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static UnityEngine.Engine;

public class MechanicsTests
{
    // An inactive object at (x, 1), set up before its Awake; w > 0 adds a trigger box.
    static GameObject Obj(string name, float x, float w = 0)
    {
        var go = Scenes.Make(name);
        go.SetActive(false);
        go.transform.position = new Vector3(x, 1, 0);
        if (w > 0)
        {
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(w, 2);
            box.isTrigger = true;
        }
        return go;
    }

    /// <summary>
    /// Activating the object runs the component's startup with whatever fields the test has set; it
    /// returns the same component for chaining.
    /// </summary>
    static T On<T>(T c) where T : Component { c.gameObject.SetActive(true); return c; }

    /// <summary>
    /// Returns an already active 1-wide trigger, so fields set afterwards, such as Chapter or
    /// Unload, are assigned after it has started.
    /// </summary>
    static T Zone<T>(string name, float x) where T : Component => On(Obj(name, x, 1).AddComponent<T>());

    /// <summary>
    /// Adds the component on a new child named after its type, under the given component's
    /// transform.
    /// </summary>
    static T Child<T>(Component parent) where T : Component => Scenes.Make(typeof(T).Name, parent.transform).AddComponent<T>();

    /// <summary>
    /// A bare child transform, used for lever handles, wheels and cannon firing edges.
    /// </summary>
    static Transform Node(Component parent) => Scenes.Make("Node", parent.transform).transform;

    /// <summary>
    /// Nodes at local (0, 3) and (4, 3) give a 4-unit horizontal run, with a "Platform" child as
    /// MovingGO; the object stays inactive until the test calls On.
    /// </summary>
    static TrackMover Track(ActivationBehaviour behaviour, float x = 0)
    {
        var go = Obj("Track", x);
        go.AddComponent<Track>().nodes = new List<Vector3> { new Vector3(0, 3, 0), new Vector3(4, 3, 0) };
        var mover = go.AddComponent<TrackMover>();
        mover.MovingGO = Scenes.Make("Platform", go.transform);
        mover.activationBehaviour = behaviour;
        return mover;
    }

    /// <summary>
    /// The platform's local x is 0 at the first node and 4 at the last.
    /// </summary>
    static float X(TrackMover t) => t.MovingGO.transform.localPosition.x;

    /// <summary>
    /// A 1-wide inactive trigger tagged "ItemActivator"; useOnly sets ActivateOnlyWhenPressUse.
    /// </summary>
    static ItemActivator Switch(float x, bool useOnly = false)
    {
        var ia = Obj("Switch", x, 1).AddComponent<ItemActivator>();
        ia.tag = "ItemActivator";
        ia.ActivateOnlyWhenPressUse = useOnly;
        return ia;
    }

    /// <summary>
    /// Replaces ObjectsToEnable with a one-element array holding a new inactive object and returns
    /// that object, so it becoming active shows that the switch fired.
    /// </summary>
    static GameObject Shown(ItemActivator ia) => (ia.ObjectsToEnable = new[] { Obj("Shown", 0) })[0];

    /// <summary>
    /// Adds 0.2 seconds after the walk for triggers to settle.
    /// </summary>
    static void Walk(float x, float seconds)
    {
        Play.Walk(x, seconds);
        Run(0.2f);
    }

    /// <summary>
    /// Holds Use for one tick, then runs half a second for whatever it sets off.
    /// </summary>
    static void Use()
    {
        Press("Use");
        Tick();
        Release("Use");
        Run(0.5f);
    }

    [Fact]
    public void SwitchTouchedByThePlayerDrivesItsTargets()
    {
        Play.NewGame();
        var track = Track(ActivationBehaviour.OnOff);
        // No walking happens before the first checks, so the player must already overlap this
        // switch at x = 0.
        var ia = Switch(0);
        var lever = ia.gameObject.AddComponent<LeverController>();
        lever.LeverHandle = Node(ia);
        lever.ActiveIndicator = Child<SpriteRenderer>(ia);
        lever.speed = 0.2f;
        // A second track at x = 10 that keeps its position when stopped and plays a studio emitter
        // while moving.
        var paused = Track(ActivationBehaviour.DependsOnTrigger, 10);
        paused.OnOffOption = TrackBehaviour.StayWhereStops;
        var hum = paused.TrackToPlayWhileMoving = Child<StudioEventEmitter>(paused);
        ia.TracksToActivate = new[] { On(track), On(paused) };
        var shown = Shown(ia);
        var hidden = (ia.ObjectsToDisable = new[] { Scenes.Make("Hidden") })[0];
        On(ia);
        // 2.5 seconds let the OnOff track cover its four units to the far node and go Idle.
        Run(2.5f);
        Assert.Equal(4, X(track), 2);
        Assert.Equal(MovingObjectStatus.Idle, track.Status);
        Assert.True(shown.activeSelf && !hidden.activeSelf);
        Assert.Equal(0.41f, lever.LeverHandle.localRotation.z, 2);
        Assert.Contains(RuntimeManager.OneShots, e => e.Path.EndsWith("sfx_object_lever"));
        Assert.True(hum.IsPlaying());

        // Walking right for a second leaves the switch: the OnOff track returns to 0 and the shown
        // object hides, while the paused track stops partway, stays there for the next two seconds
        // and stops its emitter.
        Walk(1, 1);
        float stop = X(paused);
        Run(2);
        Assert.Equal(0, X(track), 2);
        Assert.False(shown.activeSelf);
        Assert.True(stop > 0 && X(paused) == stop);
        Assert.False(hum.IsPlaying());

        // A temple's reset tweens the lever off; loading the temple as active snaps it on.
        ia.ReactivateStickyActivator();
        ia.SilentStartActive();
        Run(0.5f);
        Assert.Equal(lever.ActiveColor, lever.ActiveIndicator.color);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void UseSwitchStepsTracksAndFiresTurnsAndChainsWhatItControls()
    {
        Play.NewGame();
        var track = Track(ActivationBehaviour.IncrementalSteps);
        // Inserting (2, 3) puts nodes at local x 0, 2 and 4, so one incremental step stops at 2.
        track.GetComponent<Track>().nodes.Insert(1, new Vector3(2, 3, 0));
        var cannon = Cannon(DartSpitterActivateReaction.FireOncePerActivation);
        // A use-only sticky switch at x = -4 whose shown object stays on once it has been set.
        var sticky = Switch(-4, true);
        sticky.Sticky = true;
        var stuck = Shown(sticky);
        // At x = 40 the checkpoint is far from the player and can be turned on only through
        // ObjectsToControl.
        var checkpoint = Obj("Checkpoint", 40).AddComponent<Checkpoint>();
        checkpoint.anim = checkpoint.gameObject.AddComponent<Animator>();
        var ia = Switch(0, true);
        ia.TracksToActivate = new[] { On(track) };
        ia.ObjectsToControl = new[] { On(cannon).gameObject, On(sticky).gameObject, On(checkpoint).gameObject };
        ia.ObjectsToRotate = new[] { cannon.gameObject };
        // The starter at x = 60 starts active and also lists the sticky switch; after a second its
        // own object is shown while the sticky one's is still hidden.
        var starter = Switch(60);
        starter.StartActive = true;
        starter.ObjectsToControl = new[] { sticky.gameObject };
        var lit = Shown(starter);
        On(ia);
        On(starter);
        Run(1);
        Assert.True(lit.activeSelf && !stuck.activeSelf);

        // The first Use fires a single dart that is already flagged destroyed right of x = -2,
        // turns the cannon wheel to 45 degrees, leaves the cannon's animator inactive, steps the
        // track to 2 and turns on the sticky switch and the checkpoint.
        Use();
        var dart = Assert.Single(Object.FindObjectsOfType<Dart>());
        Assert.True(dart.destroyed && dart.transform.position.x > -2);
        Run(1);
        Assert.Equal(2, X(track), 2);
        Assert.Equal(45, cannon.CannonWheel.transform.eulerAngles.z, 1);
        Assert.False(cannon.GetComponent<Animator>().GetBool("active"));
        Assert.True(stuck.activeSelf && checkpoint.anim.GetBool("active"));

        // The second Use brings the track back to 0, but the sticky switch's object stays shown.
        Use();
        Run(1);
        Assert.Equal(0, X(track), 2);
        Assert.True(stuck.activeSelf);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void TrackMoverLoopsAndDrivesItsAddOns()
    {
        Play.NewGame();
        // An AlwaysOn track at x = 50 with screen shake; its add-ons are wired to the platform
        // before On.
        var track = Track(ActivationBehaviour.AlwaysOn, 50);
        track.ShakeScreen = true;
        var go = track.gameObject;
        var wheel = Node(track.MovingGO.transform);
        go.AddComponent<TrackObjectMoverRotating>().ObjectToRotate = new[] { wheel };
        var body = Scenes.Make("Body", track.MovingGO.transform);
        go.AddComponent<TrackObjectShaker>().ObjectToShake = body;
        var dust = Child<ParticleSystem>(track);
        go.AddComponent<TrackParticleActivator>()._ParticlesWhenMoving = new[] { dust };
        go.AddComponent<ContinuousImpulse>();
        track.TrackToPlayWhileMoving = Child<StudioEventEmitter>(track);
        On(track);
        Run(1);
        // One second in, the platform moves at 2 units per second in x, and the wheel's z angle
        // reads -2 degrees once wrapped from 360.
        Assert.Equal(2, track.getVelocity().x, 2);
        Assert.Equal(-2, wheel.localEulerAngles.z - 360, 0);
        Assert.NotEqual(Vector3.zero, body.transform.localPosition);
        Assert.True(dust.isPlaying && track.TrackToPlayWhileMoving.IsPlaying());
        Assert.NotEmpty(Cinemachine.CinemachineImpulseManager.Events);
        Assert.Equal(0.8f, UnityEngine.InputSystem.Gamepad.current.highFrequency);
        // 2.5 seconds at 2 units per second cover 5 units; on the 4-unit run that ends at x = 3,
        // one unit back from the far end.
        Run(1.5f);
        Assert.Equal(3, X(track), 1);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void SwitchDrivenTrackPlaysItsEndParticlesWhenItStops()
    {
        Play.NewGame();
        var track = Track(ActivationBehaviour.OnOff);
        var sparks = Child<ParticleSystem>(track);
        track.gameObject.AddComponent<TrackParticleActivator>()._ParticlesWhenEnded = new[] { sparks };
        var ia = Switch(0);
        ia.TracksToActivate = new[] { On(track) };
        On(ia);
        // One second in, the platform is still crossing the 4-unit run, so the end particles are
        // off; 1.5 seconds later it rests at x = 4 and they play.
        Run(1);
        Assert.False(sparks.isPlaying);
        Run(1.5f);
        Assert.Equal(4, X(track), 2);
        Assert.True(sparks.isPlaying);
        Assert.Empty(Exceptions);
    }

    /// <summary>
    /// Builds a TrackObjectMover over nodes (0, 3), (2, 3) and (2, 5) at speed 2 and reads its
    /// Track and TrackMover from the same object after adding only the mover. With shaker, a "Body"
    /// child under the platform is shaken, and the TrackMover gets the same MovingGO. The Track is
    /// returned already active.
    /// </summary>
    static Track Steps(TrackType type, TrackLoopMode loop, TrackBehaviourOnOff option = 0, bool shaker = false)
    {
        var mover = Obj("Steps", 0).AddComponent<TrackObjectMover>();
        mover.GetComponent<Track>().nodes = new List<Vector3> { new Vector3(0, 3, 0), new Vector3(2, 3, 0), new Vector3(2, 5, 0) };
        mover.MovingGO = Scenes.Make("Platform", mover.transform);
        mover.type = type;
        mover.loopMode = loop;
        mover.OnOffOption = option;
        mover.speed = 2;
        if (shaker)
        {
            mover.gameObject.AddComponent<TrackObjectShaker>().ObjectToShake = Scenes.Make("Body", mover.MovingGO.transform);
            mover.GetComponent<TrackMover>().MovingGO = mover.MovingGO;
        }
        return On(mover.GetComponent<Track>());
    }

    /// <summary>
    /// The local position of the first child, the platform.
    /// </summary>
    static Vector3 At(Track t) => t.transform.GetChild(0).localPosition;

    [Fact]
    public void TrackActivateStepsItsMoverByTypeAndLoopMode()
    {
        Play.NewGame();
        var steps = Steps(TrackType.MultipleSteps, TrackLoopMode.NoLoop);
        var bounce = Steps(TrackType.SingleStep, TrackLoopMode.BackAndForth);
        var circle = Steps(TrackType.SingleStep, TrackLoopMode.Circled, TrackBehaviourOnOff.StayWhereStops);
        // This one adds the shaker and time-based speed and is activated one tick after the
        // others.
        var once = Steps(TrackType.SingleStep, TrackLoopMode.NoLoop, 0, true);
        once.GetComponent<TrackObjectMover>()._speedType = SpeedType.TimeBased;
        foreach (var t in new[] { steps, bounce, circle })
            t.Activate(1);
        Tick();
        once.Activate(1);
        // For circle, 2.7 seconds at 2 units per second cover 5.4 units: the two 2-unit legs reach
        // (2, 5) after 4, and 1.4 units along the closing diagonal toward (0, 3) give about (1.0,
        // 4.0), inside the asserted box.
        Run(2.7f);
        Assert.Equal(new Vector3(2, 3, 0), At(steps));
        Assert.True(At(circle).x is > 0.2f and < 1.8f && At(circle).y is > 3.2f and < 4.8f);
        Run(0.8f);
        // At 3.5 seconds the bouncing platform is on the first leg, so y is exactly 3.
        Assert.InRange(At(bounce).x, 0.2f, 1.8f);
        Assert.Equal(3, At(bounce).y);

        // Activate(-1) sends steps back to (0, 3), while circle, set to stay where it stops,
        // freezes in place.
        steps.Activate(-1);
        circle.Activate(-1);
        Vector3 stopped = At(circle);
        Run(2);
        Assert.Equal(stopped, At(circle));
        Assert.Equal(new Vector3(0, 3, 0), At(steps));
        Assert.Equal(new Vector3(2, 5, 0), At(once));
        // Stopped at (2, 5), the shaken body is back at a zero offset.
        Assert.Equal(Vector3.zero, once.transform.GetChild(0).GetChild(0).localPosition);

        // Half a second after Activate(-1), the platform is partway down the vertical leg, between
        // y 3.2 and 4.8.
        once.Activate(-1);
        Run(0.5f);
        Assert.InRange(At(once).y, 3.2f, 4.8f);
        Assert.Empty(Exceptions);
    }

    /// <summary>
    /// A cannon at x = -6 with an Animator, an emitter and the dart prefab from Resources; its one
    /// firing edge sits 0.5 right of the wheel. It stays inactive until On.
    /// </summary>
    static DartSpitter Cannon(DartSpitterActivateReaction reaction)
    {
        var cannon = Obj("Cannon", -6).AddComponent<DartSpitter>();
        cannon.gameObject.AddComponent<Animator>();
        cannon.gameObject.AddComponent<StudioEventEmitter>();
        cannon.Dart = Resources.Load<GameObject>("Prefabs/Dart");
        cannon.CannonWheel = Scenes.Make("Wheel", cannon.transform);
        var edge = Node(cannon.CannonWheel.transform);
        edge.localPosition = new Vector3(0.5f, 0, 0);
        cannon.CannonEdges = new[] { edge.gameObject };
        cannon.ActivateReaction = reaction;
        return cannon;
    }

    [Fact]
    public void DartSpitterFiresDartsThatTripSwitchesOrKill()
    {
        Play.NewGame();
        var cannon = Cannon(DartSpitterActivateReaction.OnOff);
        cannon.startActive = true;
        // With Timer 2, the first dart leaves shortly after two seconds and meets the switch at x
        // = -3.
        cannon.Timer = 2;
        var ia = Switch(-3);
        var shown = Shown(ia);
        On(ia);
        On(cannon);
        Run(2.3f);
        var dart = GameObject.Find("Dart(Clone)");
        // By 2.3 seconds the dart has hit the switch: the shown object is on, the dart is flagged
        // destroyed and the emitter is playing.
        Assert.True(shown.activeSelf && dart.GetComponent<Dart>().destroyed);
        Assert.True(cannon.GetComponent<StudioEventEmitter>().IsPlaying());
        // 0.6 seconds later the switch has let go and hides the object; the dart object is gone
        // half a second after that.
        Run(0.6f);
        Assert.False(shown.activeSelf);
        Run(0.5f);
        Assert.True(dart == null);
        // With the switch off and the prefab tagged "Hazard", darts created from then on kill the
        // player, heard as the dying one-shot.
        ia.gameObject.SetActive(false);
        cannon.Dart.tag = "Hazard";
        Run(1);
        Assert.Contains(RuntimeManager.OneShots, e => e.Path.EndsWith("sfx_player_dying"));
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void FireAndRotateCannonFiresOnItsTimerAndTurnsAfterTheSetDarts()
    {
        Play.NewGame();
        var cannon = Cannon(DartSpitterActivateReaction.FireAndRotate);
        cannon.startActive = true;
        cannon.Timer = 1;
        // Timer 1 with RotateAfterNumberOfDarts 2: one dart by 1.1 seconds with the wheel at 0,
        // then a second dart by 2.5 seconds with the wheel at 45 degrees.
        cannon.RotateAfterNumberOfDarts = 2;
        On(cannon);
        Run(1.1f);
        var first = Assert.Single(Object.FindObjectsOfType<Dart>());
        Assert.Equal(0, cannon.CannonWheel.transform.eulerAngles.z, 1);
        Run(1.4f);
        Assert.Contains(Object.FindObjectsOfType<Dart>(), d => d != first);
        Assert.Equal(45, cannon.CannonWheel.transform.eulerAngles.z, 1);
        Assert.Empty(Exceptions);
    }

    /// <summary>
    /// objectActivator's fields are set by name through Scenes.Set before On; the test expects
    /// activate true to show the target on entry and false to hide it. The target is returned for
    /// the checks.
    /// </summary>
    static GameObject Toggle(float x, bool activate, GameObject target)
    {
        var zone = Obj("Toggle", x, 1).AddComponent<objectActivator>();
        Scenes.Set(zone, "Activate", activate);
        Scenes.Set(zone, "ObjectToActivateOrDeactivate", new[] { target });
        On(zone);
        return target;
    }

    [Fact]
    public void ZonesRespawnShowHideRainPushAndGround()
    {
        Play.NewGame();
        var rain = Obj("Rain", 0, 2).AddComponent<RainManager>();
        rain.rainSound = rain.gameObject.AddComponent<StudioEventEmitter>();
        var drops = (rain.RainParticles = new[] { Child<ParticleSystem>(rain) })[0];
        rain.Lightning = Scenes.Make("Lightning");
        var shown = Toggle(3, true, Obj("Shown", 0));
        var hidden = Toggle(5, false, Scenes.Make("Hidden"));
        // A 1-wide trigger at x = 7 without gravity, which must end up moving right faster than 3
        // once the player arrives.
        var shy = Obj("Shy", 7, 1).AddComponent<Rigidbody2D>();
        shy.gravityScale = 0;
        shy.gameObject.AddComponent<ShyCollider>();
        // The rock starts over the pit trigger at x = -8, whose ObjectSpawner brings it back at
        // the reborn area at x = -12.
        var rock = Obj("Rock", -8).AddComponent<Rigidbody2D>();
        rock.gameObject.AddComponent<BoxCollider2D>();
        var pit = Obj("Pit", -8).AddComponent<ObjectSpawner>();
        pit.GetComponent<PolygonCollider2D>().isTrigger = true;
        pit.ObjectToSpawn = rock.gameObject;
        pit.RebornArea = Obj("Reborn", -12);
        var crate = Obj("Crate", -15).AddComponent<CapsuleCollider2D>();
        crate.size = new Vector2(1, 2);
        // The grounder's private m_WhatIsGround is set to the "Terrain" layer; the crate ends up
        // parented under "Ground".
        Scenes.Set(crate.gameObject.AddComponent<objGrounder>(), "m_WhatIsGround", (LayerMask)LayerMask.GetMask("Terrain"));
        foreach (Component c in new Component[] { rain, shy, rock, pit, crate })
            On(c);
        // Short walks left and then right keep the player inside the 2-wide rain zone, which by
        // 19.5 seconds has started rain, sound, particles and exactly one lightning clone.
        Walk(-1, 0.4f);
        Walk(1, 0.4f);
        Run(19.5f);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Lightning(Clone)");
        Assert.True(rain.active && rain.rainSound.IsPlaying() && drops.isPlaying);
        Assert.NotNull(GameObject.Find("Lightning(Clone)"));
        Assert.Equal(new Vector3(-12, 0.5f, 0), rock.transform.position);
        Assert.Equal("Ground", crate.transform.parent.name);

        // Walking right for 1.5 seconds leaves the rain zone, crosses the toggles at x = 3 and 5
        // and reaches the shy body at 7.
        Walk(1, 1.5f);
        Assert.False(rain.active || rain.rainSound.IsPlaying() || drops.isPlaying);
        Assert.True(shown.activeSelf && !hidden.activeSelf && shy.velocity.x > 3);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void ChapterZonesAndLevelLoadersStreamTheLevels()
    {
        actorObject player = Play.NewGame();
        // level2 is built on load with a chapter 2 zone at x = 9, an unload zone at 13 and a crate
        // at 13.
        AddScene("level2", () =>
        {
            Zone<ChapterStuff>("Chapter2", 9).Chapter = Resources.Load<GameChapter>("Chapters/2");
            Zone<NextLevelLoader>("Unload2", 13).Unload = true;
            Scenes.Make("Crate", null, typeof(Rigidbody2D), typeof(BoxCollider2D)).transform.position = new Vector3(13, 1, 0);
        });
        // In the first scene, the chapter 3 zone at 3, the unload zone at 4 and the level2 loader
        // at 5 come in walking order.
        var first = Zone<ChapterStuff>("Chapter3", 3);
        first.Chapter = Resources.Load<GameChapter>("Chapters/3");
        Zone<NextLevelLoader>("Unload1", 4).Unload = true;
        Zone<NextLevelLoader>("Load2", 5).SceneToLoad = "level2";
        Walk(1, 1f);
        var save = SaveGameData.Instance;
        Assert.Equal("3", save.ActiveChapterObjName);
        // After the first second, chapter "3" is active and level2 is loaded alongside, with three
        // scenes in all.
        Assert.Equal(3, SceneManager.sceneCount);
        // Entering level2's chapter zone makes level2 the active scene with chapter index 2, while
        // the first chapter zone keeps its collider enabled.
        Walk(1, 0.8f);
        Assert.Equal("level2", SceneManager.GetActiveScene().name);
        Assert.Equal(2, save.ActiveChapterIndex);
        Assert.True(first.GetComponent<BoxCollider2D>().enabled);
        // Crossing level2's unload zone removes level1, and the player object now belongs to
        // level2.
        Walk(1, 0.6f);
        Assert.False(SceneManager.GetSceneByName("level1").IsValid());
        Assert.Equal("level2", player.gameObject.scene.name);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void SceneryScriptsRunOnTheStandIn()
    {
        Play.NewGame();
        var rt = Obj("RainRT", 0).AddComponent<CustomRTRainUpdate>();
        // The rain updater is given a new CustomRenderTexture before it starts.
        rt.RainCustomRT = new CustomRenderTexture();
        On(rt);
        // Two objects tagged "Highlander" each get srcHighlander, and only one of them must remain
        // after two seconds.
        foreach (var one in new[] { Obj("One", 0), Obj("Two", 0) })
        {
            one.tag = "Highlander";
            On(one.AddComponent<srcHighlander>());
        }
        Scenes.Make("Rock", null, typeof(Rigidbody2D), typeof(CapsuleCollider2D), typeof(Rock)).transform.position = new Vector3(-6, 1, 0);
        Scenes.Make("Rain", null, typeof(SpriteRenderer), typeof(cutsceneRain)).GetComponent<cutsceneRain>().Lightning = Scenes.Make("Lightning");
        Scenes.Make("Track", null, typeof(Track), typeof(MovingPlatform));
        var drifter = Scenes.Make("Drifter").transform;
        drifter.position = new Vector3(5, 2, 0);
        // A smooth mover at x = -3 targets the drifter, which must stay within 0.1 of where it was
        // placed at (5, 2).
        On(Obj("Drift", -3).AddComponent<srcSmoothMover>()).MoverTarget = drifter;
        // Each listed type gets its own active object with a SpriteRenderer; the run must finish
        // without exceptions.
        foreach (var type in new[] { typeof(Saw), typeof(srcSmoothMover), typeof(OffsetMover), typeof(EM_Grass),
            typeof(ShaderInstancer), typeof(WindParallax), typeof(ObjectShadowCaster), typeof(SpriteMaskController),
            typeof(highlightAnimated), typeof(ForceShieldImpactDetection), typeof(ForceShieldDestroyBall), typeof(ForceShieldShootBall),
            typeof(SimpleMoveExample), typeof(SRPURPOmniDecalMovement), typeof(SetSortingLayer), typeof(renamer),
            typeof(ColliderSnapper), typeof(SmartSnap) })
            Scenes.Make(type.Name, null, typeof(SpriteRenderer), type);
        Run(2);
        // After two seconds the Saw's z angle reads 200 degrees.
        Assert.Equal(200, GameObject.Find("Saw").transform.eulerAngles.z, 0);
        Assert.NotNull(GameObject.Find("Lightning(Clone)"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Highlander"));
        Assert.InRange(Vector3.Distance(new Vector3(5, 2, 0), drifter.position), 0, 0.1f);
        Assert.Empty(Exceptions);
    }
}
