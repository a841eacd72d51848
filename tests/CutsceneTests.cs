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

/// <summary>Cutscenes: timelines and their tracks, dialogue, the slideshow, overlay texts, bubbles.</summary>
public class CutsceneTests
{
    static UIManager UI => UIManager.Instance;
    static GameState State => GameController.Instance.CurrentGameState;
    static readonly Color Red = new Color(1, 0, 0, 1);
    static float Bars => UI.transform.Find("topBar").GetComponent<RectTransform>().sizeDelta.y;
    static string Loc(string key) => LocManager.Instance.getKeyVal(key);
    static TextMeshProUGUI Overlay(string name) => OverlayTextManager.Instance.transform.Find(name).GetComponent<TextMeshProUGUI>();
    static EventRecord Sound(string path) => RuntimeManager.Instances.Last(i => i.Path == path);

    static void Tap(string action)
    {
        Engine.Press(action);
        Engine.Tick();
        Engine.Release(action);
    }

    /// <summary>Holds the stick until the player passes x, then lets go.</summary>
    static void WalkTo(float x)
    {
        Transform player = GameController.Instance.ActivePlayer.transform;
        float dir = Math.Sign(x - player.position.x);
        Engine.Hold("MoveHorizontal", new Vector2(dir, 0));
        for (int n = 0; n < 600 && (x - player.position.x) * dir > 0; n++)
            Engine.Tick();
        Engine.Hold("MoveHorizontal", Vector2.zero);
        Engine.Run(0.3f);
    }

    /// <summary>A cutscene object: a director whose timeline the test builds, and its manager.</summary>
    static srcTimelineManager Cutscene(out TimelineAsset timeline, out PlayableDirector director)
    {
        director = Scenes.Make("Cutscene", null).AddComponent<PlayableDirector>();
        director.playOnAwake = false;
        director.playableAsset = timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        return director.gameObject.AddComponent<srcTimelineManager>();
    }

    static T Clip<T>(TrackAsset track, double start, double duration) where T : PlayableAsset
    {
        TimelineClip clip = track.CreateClip<T>();
        clip.start = start;
        clip.duration = duration;
        return (T)clip.asset;
    }

    static GameObject Zone(float x)
    {
        var go = Scenes.Make("Zone", null);
        go.transform.position = new Vector3(x, 1, 0);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        return go;
    }

    [Fact]
    public void WalkingIntoACutsceneTriggerPlaysItsTimelineThenGivesControlBack()
    {
        actorObject player = Play.NewGame();
        var cutscene = Cutscene(out TimelineAsset timeline, out PlayableDirector director);
        cutscene.LockPlayerDuringWholeCutscene = true;
        Clip<SubtitleClip>(timeline.CreateTrack<SubtitleTrack>("subs"), 0, 1);
        cutscene.transform.position = new Vector3(3, 1, 0);
        cutscene.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        cutscene.gameObject.AddComponent<ItemActivator>();

        WalkTo(2);
        Assert.Equal(GameState.PlayingIngameCutscene, State);
        Assert.Equal(PlayerState.OnInGameCutscene, player.currentState);
        Assert.Equal(PlayState.Playing, director.state);
        Assert.Equal(250f, Bars);
        Engine.Run(3f);
        Assert.Equal(GameState.Play, State);
        Assert.Equal(PlayerState.Playing, player.currentState);
        Assert.Equal(0f, Bars);
        Assert.False(cutscene.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DialogueClipHoldsTheTimelineAndJumpCompletesGoesOnAndCloses()
    {
        Play.NewGame();
        var cutscene = Cutscene(out TimelineAsset timeline, out PlayableDirector director);
        var lines = Clip<DialogueClip>(timeline.CreateTrack<DialogueTrack>("talk"), 0.5, 1);
        lines.CharacterName = "Mother";
        lines.dialogue = new[] { "Go on now", "Far" };
        Engine.Tick();
        cutscene.activate();

        Engine.Run(1.1f);
        Assert.True(UI.DialogBoxAnimator.GetBool("open"));
        Assert.Equal(GameState.PlayingCutscene, State);
        Assert.Equal("<color=\"yellow\"> - Mother - </color>", UI.charNameText.text);
        Assert.InRange(UI.dialogueLineText.text.Length, 1, 8);
        Assert.Contains(RuntimeManager.OneShots, s => s.Path == "event:/sfx/ui/sfx_ui_slide_up");
        Tap("Jump");
        Assert.Equal("Go on now", UI.dialogueLineText.text);
        Engine.Run(2f);
        Assert.Equal(0.5, director.time, 1);
        Tap("Jump");
        Engine.Run(0.5f);
        Assert.Equal("Far", UI.dialogueLineText.text);
        Tap("Jump");
        Assert.False(UI.DialogBoxAnimator.GetBool("open"));
        Engine.Run(1.5f);
        Assert.Equal(PlayState.Paused, director.state);
        Assert.Equal(GameState.Play, State);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TracksWriteSpeechSubtitlesLightAndTextThenRestoreThem()
    {
        Play.NewGame();
        var cutscene = Cutscene(out TimelineAsset timeline, out PlayableDirector director);
        cutscene.gameObject.AddComponent<DialogReceiver>();
        var speech = timeline.CreateTrack<SpeechTrack>("speech");
        var right = Clip<SpeechClip>(speech, 0, 1);
        right.Type = SpeechType.Right;
        right.TextMessage = "lt_rescuedsouls";
        right.PlaySound = true;
        right.TextAudio = new EventReference { Path = "event:/vo/speech" };
        var evil = Clip<SpeechClip>(speech, 1, 1);
        evil.Type = SpeechType.Evil;
        evil.TextMessage = "lt_play";
        Clip<SubtitleClip>(timeline.CreateTrack<SubtitleTrack>("subs"), 0, 1).subtitleText = "Far";
        var light = Scenes.Make("Lamp", null).AddComponent<Light>();
        var lights = timeline.CreateTrack<LightTrack>("light");
        director.SetGenericBinding(lights, light);
        Clip<LightClip>(lights, 0, 1).template = new LightBehaviour { color = Red, intensity = 3 };
        var sign = Scenes.Text("Sign", null, "old");
        sign.fontSize = 20;
        var texts = timeline.CreateTrack<TMPTextSwitcherTrack>("text");
        director.SetGenericBinding(texts, sign);
        Clip<TMPTextSwitcherClip>(texts, 0, 1).template = new TMPTextSwitcherBehaviour { text = "new", color = Red, fontSize = 40 };
        Clip<SimpleClip>(timeline.CreateTrack<PlayableTrack>("log"), 0, 1).template.message = "simple says";
        timeline.CreateTrack<MarkerTrack>("marks").CreateMarker<DialogMarker>(0.5);
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        Engine.Tick();
        cutscene.activate();

        Engine.Run(0.7f);
        Console.SetOut(console);
        Assert.Equal(Loc("lt_rescuedsouls"), Overlay("TextRight").text);
        Assert.Contains(RuntimeManager.OneShots, s => s.Path == "event:/vo/speech");
        Assert.Equal("Far", UI.txtSubtitle.text);
        Assert.Equal((Red, 3f), (light.color, light.intensity));
        Assert.Equal(("new", 40f), (sign.text, sign.fontSize));
        Assert.Contains("simple says", log.ToString());
        Assert.Contains("hey hey", log.ToString());
        Engine.Run(0.8f);
        Assert.Equal("", Overlay("TextRight").text);
        Assert.Equal(Loc("lt_play"), Overlay("TextEvil").text);
        Assert.Equal(("", 0f), (UI.txtSubtitle.text, UI.txtSubtitle.alpha));
        Assert.Equal((Color.white, 1f), (light.color, light.intensity));
        Assert.Equal(("old", 20f), (sign.text, sign.fontSize));
        Engine.Run(1f);
        Assert.Equal("", Overlay("TextEvil").text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TimeMachineClipsJumpTheDirectorToATimeAndBackToAMarker()
    {
        Play.NewGame();
        Cutscene(out TimelineAsset timeline, out PlayableDirector director);
        var track = timeline.CreateTrack<TimeMachineTrack>("time");
        Clip<TimeMachineClip>(track, 0.5, 0.5).markerLabel = "loop";
        var forward = Clip<TimeMachineClip>(track, 1, 0.5);
        forward.action = TimeMachineBehaviour.TimeMachineAction.JumpToTime;
        forward.timeToJumpTo = 2.5f;
        var back = Clip<TimeMachineClip>(track, 3, 0.5);
        back.action = TimeMachineBehaviour.TimeMachineAction.JumpToMarker;
        back.markerToJumpTo = "loop";
        Clip<TimeMachineClip>(track, 3.5, 1).action = TimeMachineBehaviour.TimeMachineAction.Pause;
        Engine.Tick();
        director.Play();

        double latest = 0;
        for (int frame = 0; frame < 360; frame++)
        {
            Engine.Tick();
            Assert.False(director.time > 1.05 && director.time < 2.5, "played past the jump: " + director.time);
            latest = Math.Max(latest, director.time);
        }
        Assert.InRange(latest, 2.95, 3.05);
        Assert.Equal(PlayState.Playing, director.state);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void VideoTrackPreparesItsClipAheadPlaysItInsideAndStopsItAfter()
    {
        Play.NewGame();
        Cutscene(out TimelineAsset timeline, out PlayableDirector director);
        var video = director.gameObject.AddComponent<VideoPlayer>();
        var clip = Clip<VideoScriptPlayableAsset>(timeline.CreateTrack<VideoScriptPlayableTrack>("video"), 1, 1);
        clip.videoClip = new VideoClip();
        Clip<SubtitleClip>(timeline.CreateTrack<SubtitleTrack>("subs"), 0, 3);
        Engine.Tick();
        director.Play();

        Engine.Run(0.5f);
        Assert.Null(video.clip);
        Engine.Run(0.3f);
        Assert.Same(clip.videoClip, video.clip);
        Assert.Equal((true, false), (video.isPrepared, video.isPlaying));
        Engine.Run(0.5f);
        Assert.True(video.isPlaying);
        Engine.Run(1f);
        Assert.Equal((null, false), (video.clip, video.isPlaying));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>A slideshow frame prefab: 1 s voiceover lines with their subtitle keys, music, camera points.</summary>
    static GameObject Frame(string name, params string[] subtitles)
    {
        var go = Scenes.Make(name, null);
        go.SetActive(false);
        var frame = go.AddComponent<srcCutsceneFrame>();
        frame.eventName = new EventReference { Path = "event:/music/cutscene" };
        Scenes.Make("CameraMoveTo", go.transform);
        Scenes.Set(frame, "VoiceOver", subtitles.Select((key, n) => new srcCutsceneFrame.SubClass { audio_id = name + n, subtitle_id = key }).ToArray());
        for (int n = 0; n < subtitles.Length; n++)
            RuntimeManager.SetEventLength("event:/voiceover/cutscene/EN/" + name + n, 1);
        return go;
    }

    static PLAYBACK_STATE Voice(string id) => Sound("event:/voiceover/cutscene/EN/" + id).State;

    [Fact]
    public void SlideshowShowsFramesWithVoiceAndSubtitlesJumpSkipsALineAndControlReturns()
    {
        actorObject player = Play.NewGame();
        var loader = Scenes.Make("CutsceneLoader", null).AddComponent<srcCutsceneLoader>();
        loader.ScenesToLoad = new[] { Frame("one", "lt_play", "lt_quit"), Frame("two", "lt_settings") };
        var camera = CutsceneManager.Instance.MomentumCamera;
        loader.LaunchScene();
        Assert.Equal(PlayerState.OnCutscene, player.currentState);

        Engine.Run(4f);
        Assert.True(camera.enabled);
        Assert.Equal("CameraMoveTo", camera.Follow.name);
        Assert.Equal(PLAYBACK_STATE.PLAYING, Sound("event:/music/cutscene").State);
        Engine.Run(2f);
        Assert.Equal(PLAYBACK_STATE.PLAYING, Voice("one0"));
        Assert.Equal(Loc("lt_play"), UI.txtSubtitle.text);
        Engine.Run(1.4f);
        Assert.Equal(Loc("lt_quit"), UI.txtSubtitle.text);
        Tap("Jump");
        Assert.Equal(PLAYBACK_STATE.STOPPED, Voice("one1"));
        Engine.Run(4f);
        Assert.Equal(PLAYBACK_STATE.PLAYING, Voice("two0"));
        Assert.Equal(Loc("lt_settings"), UI.txtSubtitle.text);
        Engine.Run(5f);
        Assert.Equal((GameState.Play, PlayerState.Playing), (State, player.currentState));
        Assert.Equal((false, 0f, 0f), (camera.enabled, Bars, UI.fader_img.color.a));
        Assert.Equal(0, CutsceneManager.Instance.transform.childCount);
        Assert.Equal(PLAYBACK_STATE.STOPPED, Sound("event:/music/cutscene").State);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OverlayTriggerTypesItsTextErasesItOnExitAndBubblesFadeWhileInside()
    {
        Play.NewGame();
        GameObject zone = Zone(3);
        zone.AddComponent<OverlayText>().Text = "lt_rescuedsouls";
        var bubble = Scenes.Make("Bubble", null).AddComponent<ItemTextBubble>();
        bubble.canvas = bubble.gameObject.AddComponent<CanvasGroup>();
        var activator = zone.AddComponent<ItemActivator>();
        activator.ActivateOnlyWhenPressUse = true;
        activator.BubbleTextToActivate = new[] { bubble };
        TextMeshProUGUI text = Overlay("TextRight");

        WalkTo(2.1f);
        Assert.Equal(Loc("lt_rescuedsouls"), text.text);
        Assert.InRange(text.maxVisibleCharacters, 1, text.text.Length - 1);
        Engine.Run(0.6f);
        Assert.True(text.maxVisibleCharacters >= text.text.Length);
        Assert.Equal(1f, bubble.canvas.alpha);
        WalkTo(6);
        Assert.Equal("", text.text);
        Assert.Equal(0f, bubble.canvas.alpha);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DialogueTriggerTypesNameAndSentenceAndNextSentenceGoesOn()
    {
        Play.NewGame();
        var manager = Scenes.Make("Dialogue", null).AddComponent<DialogueManager>();
        manager.dialogueText = Scenes.Text("DialogueText", manager.transform);
        var trigger = manager.gameObject.AddComponent<DialogueTrigger>();
        trigger.dialogue = new Dialogue { name = "Mother", sentences = new[] { "Hush", "Go" } };
        Engine.Tick();

        trigger.TriggerDialogue();
        Engine.Tick();
        Assert.Equal("Mo", manager.dialogueText.text);
        Engine.Run(0.5f);
        Assert.Equal("Mother: Hush", manager.dialogueText.text);
        manager.DisplayNextSentence();
        Engine.Run(0.5f);
        Assert.Equal("Mother: Go", manager.dialogueText.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CutsceneHooksRideTheRigAnimateAndLoadScenes()
    {
        actorObject player = Play.NewGame();
        var cutscene = Cutscene(out _, out _);
        var rig = Scenes.Make("Rig", null);
        Engine.Tick();

        cutscene.SetPlayerOnRig(rig);
        rig.transform.position = new Vector3(8, 4, 0);
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(8, 4, 0), player.transform.position);
        cutscene.SetPlayerAnimation("Wave");
        Assert.True(player.platformerController.m_Anim.GetBool("Wave"));
        cutscene.ReleasePlayerFromRig();
        Engine.Run(1f);
        Assert.Null(player.transform.parent);
        Assert.Equal(1f, player.transform.position.y, 1);

        cutscene.endgame();
        Engine.Tick();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Scenes.Make("Select", null).AddComponent<BlizzardSceneSelect>().LoadBlizzardDemo02();
        Engine.Tick();
        Assert.Equal("blizzard_demo02", SceneManager.GetActiveScene().name);
        Scenes.Make("Movie", null).AddComponent<MovieController>().LoadNextScene();
        Engine.Tick();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Exceptions);
    }
    [Fact]
    public void EmptyDialogueIsPassedNamelessShowsQuestionMarksAndLockKeepsTheCutsceneToItsEnd()
    {
        actorObject player = Play.NewGame();
        var cutscene = Cutscene(out TimelineAsset timeline, out PlayableDirector director);
        cutscene.LockPlayerDuringWholeCutscene = true;
        var talk = timeline.CreateTrack<DialogueTrack>("talk");
        Clip<DialogueClip>(talk, 0, 0.5);
        Clip<DialogueClip>(talk, 1, 0.5).dialogue = new[] { "Hi" };
        Engine.Tick();
        cutscene.activate();

        Engine.Run(0.8f);
        Assert.False(UI.DialogBoxAnimator.GetBool("open"));
        Engine.Run(1f);
        Assert.Equal("<color=\"yellow\"> - ??? - </color>", UI.charNameText.text);
        Assert.Equal("Hi", UI.dialogueLineText.text);
        Tap("Jump");
        Engine.Run(0.2f);
        Assert.Equal((GameState.PlayingCutscene, PlayerState.OnInGameCutscene), (State, player.currentState));
        Engine.Run(0.5f);
        Assert.Equal((GameState.Play, PlayerState.Playing), (State, player.currentState));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CutToCameraEnablesObjectsWithoutBarsAndAReplayableCutsceneStays()
    {
        Play.NewGame();
        var cutscene = Cutscene(out TimelineAsset timeline, out PlayableDirector director);
        cutscene.SetCameraPositionInstantly = true;
        cutscene.ShowLetterBox = false;
        cutscene.PlayOnlyOnce = false;
        var prop = Scenes.Make("Prop", null);
        prop.SetActive(false);
        Scenes.Set(cutscene, "EnableObjectsOnStartCutscene", true);
        Scenes.Set(cutscene, "DisableObjectsWhenCutsceneIsOver", true);
        Scenes.Set(cutscene, "ObjectsToEnable", new[] { prop });
        Clip<SubtitleClip>(timeline.CreateTrack<SubtitleTrack>("subs"), 0, 1);
        var camera = CutsceneManager.Instance.MomentumCamera;
        Engine.Tick();

        for (int run = 0; run < 2; run++)
        {
            cutscene.activate();
            Assert.Equal((true, PlayState.Paused), (camera.enabled, director.state));
            Engine.Run(0.1f);
            Assert.Equal((PlayState.Playing, true, 0f), (director.state, prop.activeSelf, Bars));
            Engine.Run(1.5f);
            Assert.Equal((false, false, true), (camera.enabled, prop.activeSelf, cutscene.gameObject.activeSelf));
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OverlayTextIgnoresOtherBodiesAndShowsOnlyOnce()
    {
        Play.NewGame();
        Zone(3).AddComponent<OverlayText>().Text = "lt_play";
        var rock = Scenes.Make("Rock", null);
        rock.tag = "Rock";
        rock.transform.position = new Vector3(3, 3, 0);
        rock.AddComponent<BoxCollider2D>();
        rock.AddComponent<Rigidbody2D>();
        TextMeshProUGUI text = Overlay("TextRight");

        Engine.Run(1f);
        Assert.InRange(rock.transform.position.y, 0.9f, 1.1f);
        Assert.Equal("", text.text);
        UnityEngine.Object.Destroy(rock);
        WalkTo(2.1f);
        Assert.Equal(Loc("lt_play"), text.text);
        WalkTo(6);
        Assert.Equal("", text.text);
        WalkTo(3.5f);
        Assert.Equal("", text.text);
        Assert.Empty(Engine.Exceptions);
    }
}
