using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

public class MechanicsTests
{
    readonly ITestOutputHelper output;
    public MechanicsTests(ITestOutputHelper o) { output = o; }

    static GameObject Obj(string name, Vector3 pos, Vector2? trigger = null, Transform parent = null)
    {
        var go = Scenes.Make(name, parent);
        go.SetActive(false);
        go.transform.localPosition = pos;
        if (trigger != null)
        {
            var box = go.AddComponent<BoxCollider2D>();
            box.size = trigger.Value;
            box.isTrigger = true;
        }
        return go;
    }

    static TrackMover Track(ActivationBehaviour behaviour, params Vector3[] nodes)
    {
        var go = Obj("Track", Vector3.zero);
        go.AddComponent<Track>().nodes = new List<Vector3>(nodes);
        var mover = go.AddComponent<TrackMover>();
        mover.MovingGO = Scenes.Make("Platform", go.transform);
        mover.activationBehaviour = behaviour;
        return mover;
    }

    static ItemActivator Switch(Vector3 pos, bool useOnly = false)
    {
        var sw = Obj("Switch", pos, new Vector2(1, 2));
        sw.tag = "ItemActivator";
        var ia = sw.AddComponent<ItemActivator>();
        ia.ActivateOnlyWhenPressUse = useOnly;
        return ia;
    }

    static void Use()
    {
        Engine.Press("Use"); Engine.Tick(); Engine.Release("Use"); Engine.Run(0.5f);
    }

    static void Ground(float x) { var g = Scenes.Make("Ground2"); g.transform.position = new Vector3(x, -0.5f, 0); g.layer = LayerMask.NameToLayer("Terrain"); g.AddComponent<BoxCollider2D>().size = new Vector2(20, 1); }

    [Fact]
    public void Explore6()
    {
        var player = Play.NewGame();
        Engine.AddScene("level2", () => {
            Ground(20);
            var ch = Obj("Chapter2", new Vector3(14, 1, 0), new Vector2(1, 2)); ch.AddComponent<ChapterStuff>().Chapter = Resources.Load<GameChapter>("Chapters/2"); ch.SetActive(true);
            var un = Obj("Unloader", new Vector3(16, 1, 0), new Vector2(1, 2)); un.AddComponent<NextLevelLoader>().Unload = true; un.SetActive(true);
        });
        var ch1 = Obj("Chapter1", new Vector3(2, 1, 0), new Vector2(1, 2)); ch1.AddComponent<ChapterStuff>().Chapter = Resources.Load<GameChapter>("Chapters/1"); ch1.SetActive(true);
        var ld = Obj("Loader", new Vector3(5, 1, 0), new Vector2(1, 2)); ld.AddComponent<NextLevelLoader>().SceneToLoad = "level2"; ld.SetActive(true);
        Engine.Hold("MoveHorizontal", new Vector2(1, 0));
        for (int i = 0; i < 30; i++) { Engine.Run(0.1f); var sd = SaveGameData.Instance; output.WriteLine($"{player.transform.position} {SceneManager.GetActiveScene().name} {SceneManager.sceneCount} {GameObject.Find("Ground")!=null} {sd.ActiveChapterObjName} {sd.ActiveChapterIndex} {sd.chapterDatas.Count} {sd.SceneToLoad} {player.gameObject.scene.name} {ch1.GetComponent<BoxCollider2D>().enabled}"); }
        foreach (var e in Engine.Exceptions) output.WriteLine(e.ToString());
    }

    [Fact]
    public void Explore5()
    {
        var player = Play.NewGame();
        // spawner: a rock falls into a pit zone
        var rock = Obj("Rock", new Vector3(-8, 6, 0)); rock.AddComponent<Rigidbody2D>(); rock.AddComponent<BoxCollider2D>();
        var pit = Obj("Pit", new Vector3(-8, 3, 0), new Vector2(2, 1)); var sp = pit.AddComponent<ObjectSpawner>();
        var reborn = Obj("Reborn", new Vector3(-12, 2, 0));
        sp.ObjectToSpawn = rock; sp.RebornArea = reborn;
        var show = Obj("Show", new Vector3(2, 1, 0), new Vector2(1, 2)); var sa = show.AddComponent<objectActivator>(); Scenes.Set(sa, "Activate", true);
        var shown = Obj("Shown", Vector3.zero); Scenes.Set(sa, "ObjectToActivateOrDeactivate", new[] { shown });
        var hide = Obj("Hide", new Vector3(4, 1, 0), new Vector2(1, 2)); var ha = hide.AddComponent<objectActivator>();
        var hidden = Scenes.Make("Hidden"); Scenes.Set(ha, "ObjectToActivateOrDeactivate", new[] { hidden });
        var rain = Obj("Rain", new Vector3(7, 1, 0), new Vector2(2, 2)); var rm = rain.AddComponent<RainManager>();
        rm.rainSound = rain.AddComponent<FMODUnity.StudioEventEmitter>(); rm.RainParticles = new[] { Scenes.Make("drops", rain.transform).AddComponent<ParticleSystem>() };
        var lt = Obj("Lightning", Vector3.zero, null, Obj("prefabs", Vector3.zero).transform); lt.AddComponent<srcLightining>(); lt.SetActive(true);
        rm.Lightning = lt;
        var shy = Obj("Shy", new Vector3(10, 1, 0)); shy.AddComponent<Rigidbody2D>().gravityScale = 0; shy.AddComponent<BoxCollider2D>().isTrigger = true; shy.AddComponent<ShyCollider>();
        var box = Obj("Box", new Vector3(-10, 5, 0)); box.AddComponent<CapsuleCollider2D>(); box.AddComponent<Rigidbody2D>(); var gr = box.AddComponent<objGrounder>();
        Scenes.Set(gr, "m_WhatIsGround", (LayerMask)LayerMask.GetMask("Terrain"));
        output.WriteLine($"{player.transform.position}");
        foreach (var g in new[] { rock, pit, reborn, show, hide, rain, shy, box }) { g.SetActive(true); Engine.Tick(); output.WriteLine($"{g.name} {player.transform.position}"); }
        Engine.Hold("MoveHorizontal", new Vector2(1, 0));
        for (int i = 0; i < 25; i++) { Engine.Run(0.1f); output.WriteLine($"{player.transform.position} rock {rock.transform.position} {rock.GetComponent<Rigidbody2D>().velocity} shown {shown.activeSelf} hidden {hidden.activeSelf} rain {rm.active} {rm.rainSound.IsPlaying()} shy {shy.GetComponent<Rigidbody2D>().velocity} box {box.transform.position} {box.transform.parent?.name}"); }
        Engine.Hold("MoveHorizontal", new Vector2(0, 0));
        Engine.Run(20);
        output.WriteLine($"{GameObject.FindObjectsOfType<srcLightining>().Length}");
        foreach (var e in Engine.Exceptions) output.WriteLine(e.ToString());
    }

    [Fact]
    public void Explore4()
    {
        var player = Play.NewGame();
        var cgo = Obj("Cannon", new Vector3(-6, 1, 0));
        cgo.AddComponent<Animator>(); cgo.AddComponent<FMODUnity.StudioEventEmitter>();
        var c = cgo.AddComponent<DartSpitter>();
        c.Dart = Resources.Load<GameObject>("Prefabs/Dart");
        c.CannonWheel = Scenes.Make("Wheel", cgo.transform);
        c.CannonEdges = new[] { Scenes.Make("Edge", c.CannonWheel.transform) };
        c.CannonEdges[0].transform.localPosition = new Vector3(0.5f, 0, 0);
        c.startActive = true; c.Timer = 1;
        c.RotationAngle = new float[] { 90, 180 };
        var ia = Switch(new Vector3(-3, 1, 0));
        var on = Obj("On", Vector3.zero);
        ia.ObjectsToEnable = new[] { on };
        cgo.SetActive(true); ia.gameObject.SetActive(true);
        for (int i = 0; i < 20; i++) { Engine.Run(0.1f); var d = GameObject.Find("Dart(Clone)"); output.WriteLine($"{(d == null ? "-" : d.transform.position.ToString() + d.GetComponent<Dart>().destroyed)} {on.activeSelf} {player.currentState}"); }
        c.RotateCanonExternal();
        Engine.Run(0.5f);
        output.WriteLine($"{c.CannonWheel.transform.eulerAngles}");
        for (int i = 0; i < 20; i++) { Engine.Run(0.1f); var d = GameObject.Find("Dart(Clone)"); output.WriteLine($"{(d == null ? "-" : d.transform.position.ToString() + d.GetComponent<Dart>().destroyed)} {on.activeSelf} {player.currentState}"); }
        foreach (var e in Engine.Exceptions) output.WriteLine(e.ToString());
    }

    [Fact]
    public void Explore3()
    {
        var player = Play.NewGame();
        foreach (var (type, loop, opt) in new[] { (TrackType.MultipleSteps, TrackLoopMode.NoLoop, TrackBehaviourOnOff.ReturnToDefinedPosition), (TrackType.SingleStep, TrackLoopMode.NoLoop, TrackBehaviourOnOff.ReturnToDefinedPosition), (TrackType.SingleStep, TrackLoopMode.BackAndForth, TrackBehaviourOnOff.ReturnToDefinedPosition), (TrackType.SingleStep, TrackLoopMode.Circled, TrackBehaviourOnOff.StayWhereStops), (TrackType.SingleStep, TrackLoopMode.NoLoop, TrackBehaviourOnOff.AlwaysOn) })
        {
            var go = Obj("Track", Vector3.zero);
            var track = go.AddComponent<Track>();
            track.nodes = new List<Vector3> { new Vector3(0, 3, 0), new Vector3(2, 3, 0), new Vector3(2, 5, 0) };
            var m = go.AddComponent<TrackObjectMover>();
            m.MovingGO = Scenes.Make("Platform", go.transform);
            m.type = type; m.loopMode = loop; m.OnOffOption = opt; m.speed = 2;
            go.SetActive(true);
            output.WriteLine($"{type} {loop} {opt}");
            track.Activate(1);
            for (int i = 0; i < 8; i++) { Engine.Run(0.5f); output.WriteLine($" {m.MovingGO.transform.localPosition} {m.getSpeed()}"); }
            track.Activate(-1);
            for (int i = 0; i < 8; i++) { Engine.Run(0.5f); output.WriteLine($" - {m.MovingGO.transform.localPosition} {m.getSpeed()}"); }
            UnityEngine.Object.Destroy(go);
        }
        foreach (var e in Engine.Exceptions) output.WriteLine(e.ToString());
    }

    [Fact]
    public void Explore2()
    {
        var player = Play.NewGame();
        var tm = Track(ActivationBehaviour.AlwaysOn, new Vector3(0, 3, 0), new Vector3(4, 3, 0));
        tm.ShakeScreen = true;
        var go = tm.gameObject;
        var wheel = Scenes.Make("Wheel", tm.MovingGO.transform);
        go.AddComponent<TrackObjectMoverRotating>().ObjectToRotate = new[] { wheel.transform };
        var shaker = go.AddComponent<TrackObjectShaker>(); shaker.ObjectToShake = wheel;
        var pa = go.AddComponent<TrackParticleActivator>();
        var ps = Scenes.Make("Dust", go.transform).AddComponent<ParticleSystem>();
        pa._ParticlesWhenMoving = new[] { ps };
        go.AddComponent<FMODUnity.StudioEventEmitter>();
        go.AddComponent<ContinuousImpulse>();
        tm.TrackToPlayWhileMoving = Scenes.Make("Loop", go.transform).AddComponent<FMODUnity.StudioEventEmitter>();
        go.SetActive(true);
        for (int i = 0; i < 10; i++) {
            Engine.Run(0.5f);
            output.WriteLine($"{tm.MovingGO.transform.localPosition} {tm.Status} {tm.getVelocity()} {wheel.transform.localEulerAngles} {wheel.transform.localPosition} {ps.isPlaying} {Cinemachine.CinemachineImpulseManager.Events.Count} {UnityEngine.InputSystem.Gamepad.current.highFrequency} {tm.TrackToPlayWhileMoving.IsPlaying()}");
        }
        foreach (var e in Engine.Exceptions) output.WriteLine(e.ToString());
    }

    [Fact]
    public void Explore()
    {
        var player = Play.NewGame();
        var tm = Track(ActivationBehaviour.IncrementalSteps, new Vector3(0, 3, 0), new Vector3(2, 3, 0), new Vector3(4, 3, 0));
        var ia = Switch(new Vector3(0, 1, 0), true);
        ia.numberOfSteps = 1;
        var cannonGo = Obj("Cannon", new Vector3(10, 5, 0)); var cannon = cannonGo.AddComponent<DartSpitter>();
        cannonGo.AddComponent<Animator>();
        var chained = Switch(new Vector3(20, 1, 0), true); var chainedOn = Obj("ChainedOn", Vector3.zero); chained.ObjectsToEnable = new[] { chainedOn };
        var cp = Obj("CP", new Vector3(30, 1, 0)); cp.tag = "Checkpoint"; cp.AddComponent<Checkpoint>();
        ia.TracksToActivate = new[] { tm };
        ia.ObjectsToControl = new[] { cannonGo, chained.gameObject, cp };
        foreach (var g in new[] { tm.gameObject, ia.gameObject, cannonGo, chained.gameObject, cp }) g.SetActive(true);
        Engine.Run(0.5f);
        Use();
        Engine.Run(2);
        output.WriteLine($"{player.transform.position} {tm.MovingGO.transform.localPosition} {tm.Status} {chainedOn.activeSelf} {cannonGo.GetComponent<Animator>().GetBool("active")}");
        Use();
        Engine.Run(2);
        output.WriteLine($"{player.transform.position} {tm.MovingGO.transform.localPosition} {tm.Status} {chainedOn.activeSelf} {cannonGo.GetComponent<Animator>().GetBool("active")}");
        foreach (var e in Engine.Exceptions) output.WriteLine(e.ToString());
    }
}
