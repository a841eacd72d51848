/*
 * Checks cutscene behaviour on level1 by building timelines in code. Cutscene starts a new game,
 * creates a PlayableDirector with a fresh TimelineAsset and an srcTimelineManager, and stores them
 * in the timeline and director fields. The Clip helpers then add tracks and clips to that timeline
 * before the test starts it. Slideshow tests instead give srcCutsceneLoader inactive frame objects
 * built by Frame. Tests advance frames, press Jump or walk with WalkTo, and assert game and player
 * state, UI and overlay text, FMOD playback and scene loads.
 */
using System;
using System.IO;
using System.Linq;
using DefaultPlayables;
using FMOD.Studio;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.Video;
using Xunit;
using TM = TimeMachineBehaviour.TimeMachineAction;

/// <summary>Cutscenes: timelines, dialogue, slideshows, overlay texts, hooks.</summary>
public class CutsceneTests : IDisposable
{
    TimelineAsset timeline;
    PlayableDirector director;

    /// <summary>
    /// xUnit builds a fresh instance for each test and disposes it afterwards, so every test ends
    /// by checking that no exception was logged during its frames.
    /// </summary>
    public void Dispose() => Assert.Empty(Engine.Exceptions);

    static UIManager UI => UIManager.Instance;
    /// <summary>
    /// Pairs the game state with the active player's state, so one assert checks both.
    /// </summary>
    static (GameState, PlayerState) States => (GameController.Instance.CurrentGameState, GameController.Instance.ActivePlayer.currentState);
    /// <summary>
    /// Voiceover event paths are VO plus a frame name and a line index, as Frame builds them; for
    /// example, VO + "one0" is the first line of frame one.
    /// </summary>
    const string VO = "event:/voiceover/cutscene/EN/", Music = "event:/music/cutscene";
    /// <summary>
    /// Height of the top letterbox bar: the asserts expect 250 while an in-game cutscene runs and 0
    /// once it ends.
    /// </summary>
    static float Bars => UI.transform.Find("topBar").GetComponent<RectTransform>().sizeDelta.y;
    static string Loc(string key) => LocManager.Instance.getKeyVal(key);
    static TMP_Text Overlay(string name) => OverlayTextManager.Instance.transform.Find(name).GetComponent<TMP_Text>();
    /// <summary>
    /// State of the most recent FMOD instance with this path; Last throws if none has been created,
    /// which fails the test.
    /// </summary>
    static PLAYBACK_STATE Sound(string path) => RuntimeManager.Instances.Last(i => i.Path == path).State;

    /// <summary>
    /// Holds Jump for exactly one frame, so it counts as a single press.
    /// </summary>
    static void Jump()
    {
        Engine.Press("Jump");
        Engine.Tick();
        Engine.Release("Jump");
    }

    static void WalkTo(float x)
    {
        Transform player = GameController.Instance.ActivePlayer.transform;
        // dir is -1, 0 or 1. At 0 the loop condition is false from the start, so no frames run;
        // the 600-tick cap ends the walk if the player never reaches x.
        float dir = Math.Sign(x - player.position.x);
        Engine.Hold("MoveHorizontal", new Vector2(dir, 0));
        for (int n = 0; n < 600 && (x - player.position.x) * dir > 0; n++)
            Engine.Tick();
        Engine.Hold("MoveHorizontal", Vector2.zero);
        // Input is released and 0.3 s more frames run before the caller checks.
        Engine.Run(0.3f);
    }

    // A cutscene object on level1: a director whose timeline the test fills, and its manager.
    srcTimelineManager Cutscene()
    {
        Play.NewGame();
        director = Scenes.Make("Cutscene", null).AddComponent<PlayableDirector>();
        // Off, so the timeline starts only when the test calls activate or Play.
        director.playOnAwake = false;
        // The chained assignment sets both the field the Clip helpers use and the director's
        // asset.
        director.playableAsset = timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        return director.gameObject.AddComponent<srcTimelineManager>();
    }

    /// <summary>
    /// Creates a new track on every call, so clips that must share a track go through the overload
    /// that takes one. Needs Cutscene first, for the timeline field.
    /// </summary>
    T Clip<T, TTrack>(double start, double duration) where T : PlayableAsset where TTrack : TrackAsset, new()
    {
        return Clip<T>(timeline.CreateTrack<TTrack>(null), start, duration);
    }

    static T Clip<T>(TrackAsset track, double start, double duration) where T : PlayableAsset
    {
        TimelineClip clip = track.CreateClip<T>();
        clip.start = start;
        clip.duration = duration;
        // clip.asset is the playable asset CreateClip made; tests set its options through the
        // returned reference.
        return (T)clip.asset;
    }

    [Fact]
    public void WalkingIntoACutsceneTriggerPlaysItAndGivesControlBack()
    {
        var cutscene = Cutscene();
        cutscene.LockPlayerDuringWholeCutscene = true;
        Clip<SubtitleClip, SubtitleTrack>(0, 1).subtitleText = "Far";
        // A default-size trigger box and an ItemActivator on the cutscene object at (3, 1) start
        // the timeline when the player walks into it.
        cutscene.transform.position = new Vector3(3, 1, 0);
        cutscene.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        cutscene.gameObject.AddComponent<ItemActivator>();

        WalkTo(2);
        Assert.Equal((GameState.PlayingIngameCutscene, PlayerState.OnInGameCutscene), States);
        Assert.Equal((PlayState.Playing, 250f, "Far"), (director.state, Bars, UI.txtSubtitle.text));
        // The subtitle clip lasts 1 s. After 3 s control is back, the bars and subtitle are
        // cleared and the cutscene object is deactivated.
        Engine.Run(3f);
        Assert.Equal((GameState.Play, PlayerState.Playing), States);
        Assert.Equal((0f, "", false), (Bars, UI.txtSubtitle.text, cutscene.gameObject.activeSelf));
    }

    [Fact]
    public void DialogueHoldsTheTimelineAndJumpCompletesGoesOnAndCloses()
    {
        var cutscene = Cutscene();
        var talk = timeline.CreateTrack<DialogueTrack>(null);
        // An empty clip from 0 to 0.3 s comes before the real lines, which run from 0.5 to 1.5 s.
        Clip<DialogueClip>(talk, 0, 0.3);
        var lines = Clip<DialogueClip>(talk, 0.5, 1);
        (lines.CharacterName, lines.dialogue) = ("Mother", new[] { "Go on now", "Far" });
        Engine.Tick();
        // The tick before activate runs one frame with the new objects in place.
        cutscene.activate();

        // By 1.1 s the box is open with the name in yellow, and the first line is partly typed, 1
        // to 8 characters.
        Engine.Run(1.1f);
        Assert.Equal((true, "<color=\"yellow\"> - Mother - </color>"), (UI.DialogBoxAnimator.GetBool("open"), UI.charNameText.text));
        Assert.InRange(UI.dialogueLineText.text.Length, 1, 8);
        Assert.Contains(RuntimeManager.OneShots, s => s.Path == "event:/sfx/ui/sfx_ui_slide_up");
        // The first Jump completes the line at once.
        Jump();
        Assert.Equal("Go on now", UI.dialogueLineText.text);
        // While the box waits, the timeline is held at the clip's 0.5 s start, even after 2 s.
        Engine.Run(2f);
        Assert.Equal(0.5, director.time, 1);
        // The next Jump moves on to the second line, typed out within 0.5 s; the Jump after the
        // last line closes the box.
        Jump();
        Engine.Run(0.5f);
        Assert.Equal("Far", UI.dialogueLineText.text);
        Jump();
        Assert.False(UI.DialogBoxAnimator.GetBool("open"));
        // With the box closed, the timeline plays to its end, where the director reports Paused
        // and the game is back in Play.
        Engine.Run(1.5f);
        Assert.Equal((PlayState.Paused, GameState.Play), (director.state, States.Item1));
    }

    [Fact]
    public void TracksWriteSpeechLightTextLogsAndMarkersThenRestore()
    {
        var cutscene = Cutscene();
        // The director's object also gets a DialogReceiver, and a DialogMarker sits at 0.5 s; the
        // log is expected to contain hey hey as well.
        cutscene.gameObject.AddComponent<DialogReceiver>();
        var speech = timeline.CreateTrack<SpeechTrack>(null);
        // The right speech runs from 0 to 1 s with its sound, and the evil one from 1 to 2 s.
        // TextMessage holds localisation keys, which the asserts compare through Loc.
        var right = Clip<SpeechClip>(speech, 0, 1);
        (right.Type, right.TextMessage, right.PlaySound) = (SpeechType.Right, "lt_rescuedsouls", true);
        right.TextAudio = new EventReference { Path = "event:/vo/speech" };
        var evil = Clip<SpeechClip>(speech, 1, 1);
        (evil.Type, evil.TextMessage) = (SpeechType.Evil, "lt_play");
        var light = Scenes.Make("Lamp", null).AddComponent<Light>();
        Clip<LightClip, LightTrack>(0, 1).template = new LightBehaviour { color = Color.magenta, intensity = 3 };
        // Last is the track just created, so the Lamp is bound to the light track.
        director.SetGenericBinding(timeline.GetOutputTracks().Last(), light);
        var sign = Scenes.Text("Sign", null, "old");
        sign.fontSize = 20;
        Clip<TMPTextSwitcherClip, TMPTextSwitcherTrack>(0, 1).template = new TMPTextSwitcherBehaviour { text = "new", fontSize = 40 };
        director.SetGenericBinding(timeline.GetOutputTracks().Last(), sign);
        Clip<SimpleClip, PlayableTrack>(0, 1).template.message = "simple says";
        timeline.CreateTrack<MarkerTrack>(null).CreateMarker<DialogMarker>(0.5);
        // Console output is captured in log so the printed messages can be found. It is restored
        // before any assert, so a failing assert cannot leave Console redirected.
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        Engine.Tick();
        cutscene.activate();

        // At 0.7 s the right speech, light, text and simple clips are all inside their 0 to 1 s
        // span.
        Engine.Run(0.7f);
        Console.SetOut(console);
        Assert.Equal(Loc("lt_rescuedsouls"), Overlay("TextRight").text);
        Assert.Contains(RuntimeManager.OneShots, s => s.Path == "event:/vo/speech");
        Assert.Equal((Color.magenta, 3f, "new", 40f), (light.color, light.intensity, sign.text, sign.fontSize));
        Assert.Contains("simple says", log.ToString());
        Assert.Contains("hey hey", log.ToString());
        // At 1.5 s those clips have ended: the right overlay is cleared, the evil one shows, and
        // the light and sign are back to white, 1, old and 20.
        Engine.Run(0.8f);
        Assert.Equal(("", Loc("lt_play")), (Overlay("TextRight").text, Overlay("TextEvil").text));
        Assert.Equal((Color.white, 1f, "old", 20f), (light.color, light.intensity, sign.text, sign.fontSize));
        // At 2.5 s the evil speech has ended and its overlay is cleared.
        Engine.Run(1f);
        Assert.Equal("", Overlay("TextEvil").text);
    }

    [Fact]
    public void TimeMachineJumpsToATimeAndBackToAMarker()
    {
        Cutscene();
        var track = timeline.CreateTrack<TimeMachineTrack>(null);
        // Trace: at 1 s the forward clip jumps to 2.5 s, and at 3 s the back clip returns to the
        // loop marker at 0.5 s, then on to 1 again. So time never sits between 1.05 and 2.5, and
        // it never passes about 3.05.
        Clip<TimeMachineClip>(track, 0.5, 0.5).markerLabel = "loop";
        var forward = Clip<TimeMachineClip>(track, 1, 0.5);
        (forward.action, forward.timeToJumpTo) = (TM.JumpToTime, 2.5f);
        var back = Clip<TimeMachineClip>(track, 3, 0.5);
        (back.action, back.markerToJumpTo) = (TM.JumpToMarker, "loop");
        Engine.Tick();
        director.Play();

        double latest = 0;
        for (int frame = 0; frame < 360; frame++)
        {
            Engine.Tick();
            Assert.False(director.time > 1.05 && director.time < 2.5);
            latest = Math.Max(latest, director.time);
        }
        // The highest time seen is near 3, where the back clip sends it round again.
        Assert.InRange(latest, 2.95, 3.05);
    }

    [Fact]
    public void TimeMachineLoopsBackWhileTheCheckerIsNotValidThenPlaysOn()
    {
        Cutscene();
        var checker = Scenes.Make("Checker", null).AddComponent<ConditionChecker>();
        // The condition is exposed by name, so the director resolves checker through this
        // reference value.
        director.SetReferenceValue(new PropertyName("checker"), checker);
        var track = timeline.CreateTrack<TimeMachineTrack>(null);
        Clip<TimeMachineClip>(track, 0, 0.5).markerLabel = "loop";
        var back = Clip<TimeMachineClip>(track, 1, 0.5);
        (back.action, back.markerToJumpTo, back.condition.exposedName) = (TM.JumpToMarker, "loop", new PropertyName("checker"));
        Engine.Tick();
        director.Play();

        // While checker.valid is false, each pass of the clip at 1 s sends time back to the loop
        // marker, so after 3 s the director is still playing below 1.05 s.
        Engine.Run(3f);
        Assert.Equal(PlayState.Playing, director.state);
        Assert.InRange(director.time, 0, 1.05);
        // Once the checker is valid, the jump is skipped, and the timeline plays to its end and
        // pauses.
        checker.valid = true;
        Engine.Run(1f);
        Assert.Equal(PlayState.Paused, director.state);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TimeMachineJumpIntoItsOwnClipJumpsOnceAndPlaysOn()
    {
        Cutscene();
        // The clip runs from 1 to 2 s and jumps to 1.2 s, inside itself. It is expected to jump
        // only once and then play on to the end.
        var jump = Clip<TimeMachineClip, TimeMachineTrack>(1, 1);
        (jump.action, jump.timeToJumpTo) = (TM.JumpToTime, 1.2f);
        Engine.Tick();
        director.Play();

        Engine.Run(3f);
        Assert.Equal(PlayState.Paused, director.state);
    }

    [Fact]
    public void VideoIsPreparedAheadPlayedInsideAndStoppedAfter()
    {
        Cutscene();
        var video = director.gameObject.AddComponent<VideoPlayer>();
        // The video clip runs from 1 to 2 s.
        var clip = Clip<VideoScriptPlayableAsset, VideoScriptPlayableTrack>(1, 1);
        clip.videoClip = new VideoClip();
        Engine.Tick();
        director.Play();

        // At 0.5 s nothing is loaded. By 0.8 s the clip is set and prepared but not yet playing,
        // ahead of its start.
        Engine.Run(0.5f);
        Assert.Null(video.clip);
        Engine.Run(0.3f);
        Assert.Equal((clip.videoClip, true, false), (video.clip, video.isPrepared, video.isPlaying));
        // At 1.3 s it plays. At 2.3 s, after the clip has ended, the player is stopped and its
        // clip cleared.
        Engine.Run(0.5f);
        Assert.True(video.isPlaying);
        Engine.Run(1f);
        Assert.Equal((null, false), (video.clip, video.isPlaying));
    }

    // A slideshow frame prefab: 1 s voiceover lines with their subtitle keys, music, a camera point.
    static GameObject Frame(string name, params string[] subtitles)
    {
        var go = Scenes.Make(name, null);
        // Kept inactive, as a prefab is.
        go.SetActive(false);
        var frame = go.AddComponent<srcCutsceneFrame>();
        frame.eventName = new EventReference { Path = Music };
        // The CameraMoveTo child is the point the cutscene camera follows, as the slideshow test
        // checks.
        Scenes.Make("CameraMoveTo", go.transform);
        // VoiceOver is set through Scenes.Set. Line n gets the audio id name plus n and the given
        // subtitle key.
        Scenes.Set(frame, "VoiceOver", subtitles.Select((key, n) => new srcCutsceneFrame.SubClass { audio_id = name + n, subtitle_id = key }).ToArray());
        for (int n = 0; n < subtitles.Length; n++)
            RuntimeManager.SetEventLength(VO + name + n, 1);
        return go;
    }

    [Fact]
    public void SlideshowPlaysFramesJumpSkipsALineAndControlReturns()
    {
        Play.NewGame();
        var loader = Scenes.Make("CutsceneLoader", null).AddComponent<srcCutsceneLoader>();
        // Frame one has two lines, and frame two has one.
        loader.ScenesToLoad = new[] { Frame("one", "lt_play", "lt_quit"), Frame("two", "lt_settings") };
        var camera = CutsceneManager.Instance.MomentumCamera;
        loader.LaunchScene();
        Assert.Equal((GameState.PlayingCutscene, PlayerState.OnCutscene), States);

        // After 4 s the cutscene camera is on, following frame one's CameraMoveTo, and the music
        // plays. By 6 s the first line and its subtitle are on.
        Engine.Run(4f);
        Assert.Equal((true, "CameraMoveTo", PLAYBACK_STATE.PLAYING), (camera.enabled, camera.Follow.name, Sound(Music)));
        Engine.Run(2f);
        Assert.Equal((PLAYBACK_STATE.PLAYING, Loc("lt_play")), (Sound(VO + "one0"), UI.txtSubtitle.text));
        // At 7.4 s the second line's subtitle shows, and Jump stops that line's event.
        Engine.Run(1.4f);
        Assert.Equal(Loc("lt_quit"), UI.txtSubtitle.text);
        Jump();
        Assert.Equal(PLAYBACK_STATE.STOPPED, Sound(VO + "one1"));
        // Frame two's line follows within 4 s. 5 s later control returns: the camera is off, bars
        // and fader are clear, and the music has stopped.
        Engine.Run(4f);
        Assert.Equal((PLAYBACK_STATE.PLAYING, Loc("lt_settings")), (Sound(VO + "two0"), UI.txtSubtitle.text));
        Engine.Run(5f);
        Assert.Equal((GameState.Play, PlayerState.Playing), States);
        Assert.Equal((false, 0f, 0f, PLAYBACK_STATE.STOPPED), (camera.enabled, Bars, UI.fader_img.color.a, Sound(Music)));
    }

    [Fact]
    public void SlideshowFrameWithoutLinesPlaysItsDefaultLineAndControlReturns()
    {
        Play.NewGame();
        var loader = Scenes.Make("CutsceneLoader", null).AddComponent<srcCutsceneLoader>();
        // The second frame has no lines.
        loader.ScenesToLoad = new[] { Frame("one", "lt_play"), Frame("silent") };
        loader.LaunchScene();

        // After 11 s the cutscene is still running, with vo_cutscene1_1 playing as the line for a
        // frame that has none. Jump skips it, and control returns within 2 s.
        Engine.Run(11f);
        Assert.Equal(GameState.PlayingCutscene, States.Item1);
        Assert.Equal(PLAYBACK_STATE.PLAYING, Sound(VO + "vo_cutscene1_1"));
        Jump();
        Engine.Run(2f);
        Assert.Equal((GameState.Play, PlayerState.Playing), States);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OverlayTypesForThePlayerOnceErasesOnExitBubblesFade()
    {
        Play.NewGame();
        var zone = Scenes.Make("Zone", null);
        zone.transform.position = new Vector3(3, 1, 0);
        // A default-size trigger at (3, 1) carries the overlay key; the activator is set to act
        // only on Use and lists the bubble.
        zone.AddComponent<BoxCollider2D>().isTrigger = true;
        zone.AddComponent<OverlayText>().Text = "lt_rescuedsouls";
        var bubble = Scenes.Make("Bubble", null).AddComponent<ItemTextBubble>();
        bubble.canvas = bubble.gameObject.AddComponent<CanvasGroup>();
        var activator = zone.AddComponent<ItemActivator>();
        activator.ActivateOnlyWhenPressUse = true;
        activator.BubbleTextToActivate = new[] { bubble };
        // A Rock body dropped from y 3 settles at y 0.5, overlapping the zone, and the overlay
        // must stay empty.
        var rock = Scenes.Make("Rock", null, typeof(BoxCollider2D), typeof(Rigidbody2D));
        rock.tag = "Rock";
        rock.transform.position = new Vector3(3, 3, 0);
        TMP_Text text = Overlay("TextRight");

        Engine.Run(1f);
        Assert.Equal((0.5f, ""), (rock.transform.position.y, text.text));
        UnityEngine.Object.Destroy(rock);
        // Walking in starts typing the key's text, still partly hidden right after; 0.6 s later
        // the bubble is fully shown.
        WalkTo(2.1f);
        Assert.Equal((Loc("lt_rescuedsouls"), true), (text.text, text.maxVisibleCharacters < text.text.Length));
        Engine.Run(0.6f);
        Assert.Equal(1f, bubble.canvas.alpha);
        // Leaving hides the bubble and erases the text, and coming back does not type it again.
        WalkTo(6);
        Assert.Equal((0f, ""), (bubble.canvas.alpha, text.text));
        WalkTo(3.5f);
        Assert.Equal("", text.text);
    }

    [Fact]
    public void DialogueTriggerTypesSentencesOneByOne()
    {
        Play.NewGame();
        var manager = Scenes.Make("Dialogue", null).AddComponent<DialogueManager>();
        manager.dialogueText = Scenes.Text("DialogueText", manager.transform);
        var trigger = manager.gameObject.AddComponent<DialogueTrigger>();
        trigger.dialogue = new Dialogue { name = "Mother", sentences = new[] { "Hush", "Go" } };
        Engine.Tick();

        trigger.TriggerDialogue();
        Engine.Tick();
        // One frame in, two characters show. The line is the name, a colon and the sentence, typed
        // a character at a time.
        Assert.Equal("Mo", manager.dialogueText.text);
        Engine.Run(0.5f);
        Assert.Equal("Mother: Hush", manager.dialogueText.text);
        // DisplayNextSentence replaces the line with the next sentence.
        manager.DisplayNextSentence();
        Engine.Run(0.5f);
        Assert.Equal("Mother: Go", manager.dialogueText.text);
    }

    [Fact]
    public void HooksRideTheRigAnimateAndLoadScenes()
    {
        var cutscene = Cutscene();
        Transform player = GameController.Instance.ActivePlayer.transform;
        var rig = Scenes.Make("Rig", null);
        Engine.Tick();

        // While on the rig, the player follows it to (8, 4) within 0.5 s.
        cutscene.SetPlayerOnRig(rig);
        rig.transform.position = new Vector3(8, 4, 0);
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(8, 4, 0), player.position);
        cutscene.SetPlayerAnimation("Wave");
        Assert.True(player.GetComponent<PlatformerCharacter2D>().m_Anim.GetBool("Wave"));
        // Once released, the player is unparented and after 1 s rests at y 1 (rounded).
        cutscene.ReleasePlayerFromRig();
        Engine.Run(1f);
        Assert.Equal((null, 1f), (player.parent, (float)Math.Round(player.position.y, 1)));

        // Each scene hook loads its scene by the next tick.
        cutscene.endgame();
        Engine.Tick();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Scenes.Make("Select", null).AddComponent<BlizzardSceneSelect>().LoadBlizzardDemo02();
        Engine.Tick();
        Assert.Equal("blizzard_demo02", SceneManager.GetActiveScene().name);
        Scenes.Make("Movie", null).AddComponent<MovieController>().LoadNextScene();
        Engine.Tick();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CutToCameraStartsLateAndSwitchesObjectsForTheCutscene()
    {
        var cutscene = Cutscene();
        // SetCameraPositionInstantly is on, and the enable and disable flags are set through
        // Scenes.Set, with the prop inactive to start.
        cutscene.SetCameraPositionInstantly = true;
        var prop = Scenes.Make("Prop", null);
        prop.SetActive(false);
        foreach (string flag in new[] { "EnableObjectsOnStartCutscene", "DisableObjectsWhenCutsceneIsOver" })
            Scenes.Set(cutscene, flag, true);
        Scenes.Set(cutscene, "ObjectsToEnable", new[] { prop });
        Clip<SubtitleClip, SubtitleTrack>(0, 1);
        var camera = CutsceneManager.Instance.MomentumCamera;
        Engine.Tick();

        // Right after activate the cutscene camera is on but the director is still paused; 0.1 s
        // later it plays and the prop is enabled.
        cutscene.activate();
        Assert.Equal((true, PlayState.Paused), (camera.enabled, director.state));
        Engine.Run(0.1f);
        Assert.Equal((PlayState.Playing, true), (director.state, prop.activeSelf));
        // After the 1 s subtitle clip ends, the camera is off and the prop is disabled again.
        Engine.Run(1.5f);
        Assert.Equal((false, false), (camera.enabled, prop.activeSelf));
    }
}
