using System;
using System.Linq;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Volume and graphics settings, the pause menu, music zones, chapter titles, menu and dialogue sounds.</summary>
public class AudioSettingsTests
{
    /// <summary>
    /// Paths compared with the Path of recorded instances: the master VCA, the main menu music
    /// loop, and the ambience that the pause menu plays.
    /// </summary>
    const string Master = "vca:/vca_master", MenuTheme = "event:/music/menu/mus_menu_maintheme_loop", PauseAmb = "event:/music/menu/amb_menu_void";

    /// <summary>
    /// Most recent instance with this path, or null when none was ever created.
    /// </summary>
    static EventRecord Last(string path) => RuntimeManager.Instances.LastOrDefault(i => i.Path == path);
    /// <summary>
    /// The ?. makes a path that never started give false rather than throw; earlier instances of
    /// the same path are not looked at.
    /// </summary>
    static bool Playing(string path) => Last(path)?.State == PLAYBACK_STATE.PLAYING;
    /// <summary>
    /// Counts every one-shot ever recorded for the path, so a test that may already have some takes
    /// a baseline first, as the main menu test does for slide_down.
    /// </summary>
    static int Shots(string path) => RuntimeManager.OneShots.Count(e => e.Path == path);
    static EventReference Ev(string path) => new EventReference { Path = path };
    /// <summary>
    /// Text of the first TextMeshProUGUI under the component, where the sliders and toggles show
    /// their readout.
    /// </summary>
    static string Label(Component c) => c.GetComponentInChildren<TMPro.TextMeshProUGUI>().text;
    /// <summary>
    /// Name of the object the EventSystem has selected; with nothing selected this throws rather
    /// than returning null.
    /// </summary>
    static string Selected => EventSystem.current.currentSelectedGameObject.name;
    /// <summary>
    /// Panel visibility is read as the CanvasGroup alpha of the named object; the tests expect
    /// exactly 1 for shown and 0 for hidden.
    /// </summary>
    static float Alpha(string panel) => GameObject.Find(panel).GetComponent<CanvasGroup>().alpha;
    static (int, int) ScreenSize => (UnityEngine.Screen.width, UnityEngine.Screen.height);

    static float Vca(string path)
    {
        // The volume the VCA holds now, as left by the sliders, mute and fade code.
        RuntimeManager.GetVCA(path).getVolume(out float v);
        return v;
    }

    static bool BusPaused(string path)
    {
        // The pause menu test expects this to be true for both in-game buses while paused.
        RuntimeManager.GetBus(path).getPaused(out bool p);
        return p;
    }

    /// <summary>Selects the button (panel/button), as navigating to it does, and submits it.</summary>
    static void Click(string path)
    {
        // The path is panel/button: the panel is found by name anywhere, the button only as its
        // direct child, so a button nested deeper is not found.
        string[] p = path.Split('/');
        GameObject button = GameObject.Find(p[0]).transform.Find(p[1]).gameObject;
        // Selecting before invoking gives the selection a player would have; later asserts check
        // which button ends up selected.
        EventSystem.current.SetSelectedGameObject(button);
        button.GetComponent<Button>().onClick.Invoke();
        // A second of engine time lets the effects of the click settle before the caller reads
        // alpha or selection.
        Engine.Run(1f);
    }

    static void Tap(string action)
    {
        // The action is down for exactly one tick, then released, and a second runs for the
        // response.
        Engine.Press(action);
        Engine.Tick();
        Engine.Release(action);
        Engine.Run(1f);
    }

    static void Walk(float seconds)
    {
        // Holds right, then lets go and waits 2.5 s; the zone tests assert that Walk(0.9f) ends
        // inside the box at x = 5 and that a further Walk(1f) ends outside it.
        Engine.Hold("MoveHorizontal", new Vector2(1, 0));
        Engine.Run(seconds);
        Engine.Hold("MoveHorizontal", Vector2.zero);
        Engine.Run(2.5f);
    }

    static T Trigger<T>(string name, float x) where T : Component
    {
        // Builds a 2 x 4 trigger box centred at (x, 1): at x = 5 it spans 4 to 6 across and -1 to
        // 3 up, and T is added only after the collider exists.
        var go = Scenes.Make(name, null);
        go.transform.position = new Vector3(x, 1, 0);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(2, 4);
        box.isTrigger = true;
        return go.AddComponent<T>();
    }

    static Slider Volume(AudioBus bus)
    {
        // The slider sits on the same object as srcFXVolume, with the readout text as a child; the
        // tick lets the component start and apply the bus volume (1 on a fresh menu, as the first
        // test shows).
        var vol = Scenes.Make("sld" + bus, null, typeof(Slider)).AddComponent<srcFXVolume>();
        vol.SoundType = bus;
        vol.txtVol = Scenes.Text("txtVol", vol.transform);
        Engine.Tick();
        return vol.GetComponent<Slider>();
    }

    [Fact]
    public void VolumeSliderSetsAndSavesItsBusUnmuteRestoresItAndMasterFadesInAfterTheLevelLoads()
    {
        Play.Menu();
        // On a fresh menu master reads 0 until a volume slider applies its level.
        Assert.Equal(0f, Vca(Master));
        Slider master = Volume(AudioBus.Master);
        Assert.Equal(1f, Vca(Master));

        // Setting 0.6 must update the VCA, save 0.6 under stnMaster, show "60%", and by then
        // exactly one slide_up one-shot exists.
        master.value = 0.6f;
        Assert.Equal(0.6f, Vca(Master), 3);
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("stnMaster"), 3);
        Assert.Equal("60%", Label(master));
        Assert.Equal(1, Shots("event:/sfx/ui/sfx_ui_slide_up"));
        // Unmuting restores the slider's 0.6, not full volume.
        AudioManager.Instance.MuteGlobal(true);
        Assert.Equal(0f, Vca(Master));
        AudioManager.Instance.MuteGlobal(false);
        Assert.Equal(0.6f, Vca(Master), 3);

        // Starting a slot fades master in: just after it lies between 0.05 and 0.55, and 5 s later
        // it has reached the saved 0.6 to two decimals.
        Program.StartSlot(1);
        Assert.InRange(Vca(Master), 0.05f, 0.55f);
        Engine.Run(5f);
        Assert.Equal(0.6f, Vca(Master), 2);

        // After the menu reloads, master is 0 again until a new slider reads 0.6 back from
        // PlayerPrefs and applies it.
        SceneManager.LoadScene("MainMenu");
        Engine.Tick();
        Assert.Equal(0f, Vca(Master));
        Assert.Equal(0.6f, Volume(AudioBus.Master).value, 3);
        Assert.Equal(0.6f, Vca(Master), 3);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>The resolution slider and the vsync and antialiasing buttons, with the URP camera data.</summary>
    static (Slider, Button, Button) Graphics()
    {
        // FXAA is preset here; the defaults test expects it to be kept once the settings
        // components start.
        Camera.main.gameObject.AddComponent<UniversalAdditionalCameraData>().antialiasing = AntialiasingMode.FastApproximateAntialiasing;
        Scenes.Make("ResolutionManager", null, typeof(ResolutionManager));
        var res = Scenes.Make("sldResolution", null, typeof(Slider)).AddComponent<srcResolution>();
        res.txtResolution = Scenes.Text("txtResolution", res.transform).gameObject;
        var b = new Button[2];
        // i = 0 makes btn0 the vsync toggle and i = 1 makes btn1 the antialiasing toggle; each
        // gets a readout child named txt.
        for (int i = 0; i < 2; i++)
        {
            var toggle = Scenes.Make("btn" + i, null, typeof(Button)).AddComponent<srcResolutionButton>();
            toggle.VSync = i == 0;
            toggle.AntiAliasing = i == 1;
            toggle.txtToggleIndicatorText = Scenes.Text("txt", toggle.transform);
            b[i] = toggle.GetComponent<Button>();
        }
        // 0.2 s lets every settings component start before the caller reads values; the tuple is
        // slider, vsync button, antialiasing button.
        Engine.Run(0.2f);
        return (res.GetComponent<Slider>(), b[0], b[1]);
    }

    [Fact]
    public void GraphicsSettingsStartFromDefaultsAndTheChosenOnesAreSavedAndAppliedNextStart()
    {
        Play.Menu();
        var (slider, vsync, aa) = Graphics();
        var cam = Camera.main.GetComponent<UniversalAdditionalCameraData>();
        // With nothing saved: vsync count 0, FXAA kept, a 1400 x 788 screen and the slider at 5 of
        // a maximum 6, while the vsync label reads lt_on.
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(AntialiasingMode.FastApproximateAntialiasing, cam.antialiasing);
        Assert.Equal((1400, 788), ScreenSize);
        Assert.Equal((5f, 6f), (slider.value, slider.maxValue));
        Assert.Equal(LocManager.Instance.getKeyVal("lt_on"), Label(vsync));

        // Slider index 2 gives 960 x 540 fullscreen, and the label shows only width x height.
        slider.value = 2;
        Assert.Equal((960, 540), ScreenSize);
        Assert.True(UnityEngine.Screen.fullScreen);
        Assert.Equal("960 x 540", Label(slider));
        // Each toggle flips its setting: vsync count goes to 1 and antialiasing from FXAA to None;
        // the saved ints are ResolutionSet 2, Vsync 1, AntialiasingMode 0, and the labels become
        // lt_off and lt_on.
        vsync.onClick.Invoke();
        aa.onClick.Invoke();
        Assert.Equal(1, QualitySettings.vSyncCount);
        Assert.Equal(AntialiasingMode.None, cam.antialiasing);
        Assert.Equal((2, 1, 0), (PlayerPrefs.GetInt("ResolutionSet"), PlayerPrefs.GetInt("Vsync"), PlayerPrefs.GetInt("AntialiasingMode")));
        Assert.Equal(LocManager.Instance.getKeyVal("lt_off"), Label(vsync));
        Assert.Equal(LocManager.Instance.getKeyVal("lt_on"), Label(aa));

        // Building the settings again after the reload must apply the saved index 2 and None
        // instead of the defaults.
        SceneManager.LoadScene("MainMenu");
        Engine.Tick();
        (slider, _, _) = Graphics();
        Assert.Equal(AntialiasingMode.None, Camera.main.GetComponent<UniversalAdditionalCameraData>().antialiasing);
        Assert.Equal((960, 540), ScreenSize);
        Assert.Equal(2f, slider.value);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AWindowedSizeIsNotTakenForAFullscreenSizeAtTheNextStart()
    {
        Play.Menu();
        Graphics();
        // Leaving fullscreen gives a 1024 x 768 window.
        ResolutionManager.Instance.ToggleFullscreen();
        Assert.Equal((1024, 768), ScreenSize);
        Assert.False(UnityEngine.Screen.fullScreen);

        // The windowed size is not saved as the size to start with: the next start is back at 1400
        // x 788 fullscreen.
        SceneManager.LoadScene("MainMenu");
        Engine.Tick();
        Graphics();
        Assert.Equal((1400, 788), ScreenSize);
        Assert.True(UnityEngine.Screen.fullScreen);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MenuPausesTimeAndAudioAndResumeButtonResumes()
    {
        actorObject player = Play.NewGame();
        // Tapping Menu pauses: timeScale 0, both in-game buses paused, the pause ambience playing,
        // the dialog canvas hidden and btnResume selected.
        Tap("Menu");
        Assert.True(GameController.Instance.gamePaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(BusPaused("bus:/sfxInGame") && BusPaused("bus:/musicInGame"));
        Assert.True(Playing(PauseAmb));
        Assert.Equal(1f, Vca(Master)); // the fade-in gives way to the saved level
        Assert.Equal(0f, UIManager.Instance.DialogBoxCanvas.alpha);
        Assert.Equal(1f, Alpha("pnlPause"));
        Assert.Equal("btnResume", Selected);

        // Settings and Back swap the two panels, and Back leaves btnSettings, the button that
        // opened the settings, selected.
        Click("pnlPause/btnSettings");
        Assert.Equal((0f, 1f), (Alpha("pnlPause"), Alpha("pnlSettings")));
        Click("pnlSettings/btnBack");
        Assert.Equal((1f, 0f), (Alpha("pnlPause"), Alpha("pnlSettings")));
        Assert.Equal("btnSettings", Selected);

        // Resume undoes every pause effect: time, buses, ambience, and both canvases.
        Click("pnlPause/btnResume");
        Assert.False(GameController.Instance.gamePaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(BusPaused("bus:/sfxInGame"));
        Assert.False(Playing(PauseAmb));
        Assert.Equal((1f, 0f), (UIManager.Instance.DialogBoxCanvas.alpha, Alpha("pnlPause")));
        // The player moving past x = 3 within a second of holding right shows that time and input
        // run again.
        Engine.Hold("MoveHorizontal", new Vector2(1, 0));
        Engine.Run(1f);
        Assert.True(player.transform.position.x > 3f);
        Assert.Equal(1f, Vca(Master));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PauseScreensLinkAndGoBackOnlyByBackOrDeviceLossAndQuitStopsTheSounds()
    {
        Play.NewGame();
        Tap("Menu");
        var resume = GameObject.Find("btnResume").GetComponent<Button>();
        // btnResume navigates down to btnSettings and has nothing above it.
        Assert.Equal(("btnSettings", null), (resume.navigation.selectOnDown.name, resume.navigation.selectOnUp));

        Click("pnlPause/btnControls");
        Assert.Equal(1f, Alpha("pnlControls"));
        // Tapping Menu on the controls panel leaves it open; only losing the input device closes
        // it, back to the pause panel with btnControls selected.
        Tap("Menu");
        Assert.Equal(1f, Alpha("pnlControls"));
        GameController.Instance.ActivePlayer.GetComponent<UnityEngine.InputSystem.PlayerInput>().LoseDevice();
        Engine.Run(1f);
        Assert.Equal((0f, 1f), (Alpha("pnlControls"), Alpha("pnlPause")));
        Assert.Equal("btnControls", Selected);

        // Quitting loads MainMenu with timeScale back to 1, the pause ambience stopped and the
        // menu theme playing.
        Click("pnlPause/btnQuit");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(PLAYBACK_STATE.STOPPED, Last(PauseAmb).State);
        Assert.True(Playing(MenuTheme));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MusicZoneSwapsMusicSoundscapeAndParameterAndExitBringsThePreviousBack()
    {
        Play.NewGame();
        // The level zone at -50 starts active with forest music and ambience; the cave zone at x =
        // 5 sets its own sounds, Tension 1 on its music and a global Echo of 1, and resets the
        // music and the global parameter on exit.
        var level = Trigger<MusicSetter>("LevelMusic", -50);
        foreach (string flag in new[] { "StartActive", "SetMusic", "SetSoundscape" })
            Scenes.Set(level, flag, true);
        level.Music = Ev("event:/music/mus_forest");
        level.Soundscape = Ev("event:/amb/amb_forest");
        var cave = Trigger<MusicSetter>("CaveMusic", 5);
        foreach (string flag in new[] { "SetMusic", "SetSoundscape", "ResetGlobalParameterOnTriggerExit" })
            Scenes.Set(cave, flag, true);
        cave.Music = Ev("event:/music/mus_cave");
        cave.MusicParameterName = AudioParameters.Tension;
        cave.MusicParameterVal = 1f;
        cave.ResetMusicOnTriggerExit = true;
        cave.Soundscape = Ev("event:/amb/amb_cave");
        cave.SetGlobalParameter = true;
        cave.ParameterName = AudioParameters.Echo;
        cave.ParameterVal = 1f;
        // One tick lets the starting zone begin its sounds.
        Engine.Tick();
        Assert.True(Playing("event:/music/mus_forest") && Playing("event:/amb/amb_forest"));

        // Inside the cave only the cave sounds play, both parameters sit within 0.98 to 1, and
        // GameController records the cave paths.
        Walk(0.9f);
        Assert.True(Playing("event:/music/mus_cave") && Playing("event:/amb/amb_cave"));
        Assert.False(Playing("event:/music/mus_forest") || Playing("event:/amb/amb_forest"));
        Assert.InRange(Last("event:/music/mus_cave").Parameters["Tension"], 0.98f, 1f);
        Assert.InRange(RuntimeManager.GlobalParameters["Echo"], 0.98f, 1f);
        Assert.Equal(("event:/music/mus_cave", "event:/amb/amb_cave"), (GameController.Instance.MainMusicGameplay, GameController.Instance.Soundscape));

        // Leaving brings the forest music back but keeps the cave soundscape, which the cave is
        // not set to reset, and Echo drops near 0.
        Walk(1f);
        Assert.True(Playing("event:/music/mus_forest") && Playing("event:/amb/amb_cave"));
        Assert.False(Playing("event:/music/mus_cave"));
        Assert.InRange(RuntimeManager.GlobalParameters["Echo"], 0f, 0.02f);
        Assert.Equal("event:/music/mus_forest", GameController.Instance.MainMusicGameplay);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>A music zone at x with this music and soundscape; a starting one sets them as the level starts.</summary>
    static MusicSetter Zone(string name, float x, string music, string soundscape, bool starting)
    {
        var zone = Trigger<MusicSetter>(name, x);
        foreach (string flag in new[] { "SetMusic", "SetSoundscape" })
            Scenes.Set(zone, flag, true);
        // Only a zone built with starting true sets its sounds when the level starts.
        Scenes.Set(zone, "StartActive", starting);
        zone.Music = Ev(music);
        zone.Soundscape = Ev(soundscape);
        return zone;
    }

    [Fact]
    public void AfterAllSoundsStopAZoneStartsItsMusicAgainAndANamedSoundscapeReplacesTheOne()
    {
        Play.NewGame();
        const string forest = "event:/music/mus_forest", wind = "event:/amb/amb_forest";
        // Both zones use the same paths; after StopAllSounds, entering the second zone must start
        // them again.
        Zone("LevelMusic", -50, forest, wind, true);
        Zone("ForestMusic", 5, forest, wind, false);
        Engine.Tick();
        AudioManager.Instance.StopAllSounds();
        Assert.False(Playing(forest) || Playing(wind));

        Walk(0.9f);
        Assert.True(Playing(forest) && Playing(wind));
        // A soundscape set by path replaces the wind ambience instead of playing alongside it.
        AudioManager.Instance.SetAndPlaySoundscape("event:/amb/amb_rain");
        Assert.True(Playing("event:/amb/amb_rain"));
        Assert.False(Playing(wind));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TimedMusicPausesGameplayMusicUntilItEndsAndGameplayMusicStops()
    {
        Play.NewGame();
        const string forest = "event:/music/mus_forest", title = "event:/music/mus_title";
        Zone("LevelMusic", -50, forest, "event:/amb/amb_forest", true);
        // The title event is made 0.5 s long, so one second later it has ended and the paused
        // forest music runs again; StopGameplayMusic then stops it.
        RuntimeManager.SetEventLength(title, 0.5f);
        Engine.Tick();
        AudioManager.Instance.PlayTimedMusic(Ev(title), true);
        Engine.Tick();
        Assert.True(Playing(title) && Last(forest).Paused);

        Engine.Run(1f);
        Assert.False(Playing(title) || Last(forest).Paused);
        Assert.True(Playing(forest));
        AudioManager.Instance.StopGameplayMusic();
        Assert.False(Playing(forest));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CutsceneMusicThatEndedBeforeItsCutsceneStartsAgainForTheNext()
    {
        Play.NewGame();
        var music = Ev("event:/music/cutscene/mus_cutscene_chapter1");
        // The cutscene music lasts 0.5 s and has ended after a second; setting it again must start
        // a new instance, whose frame parameter holds the 1 passed in.
        RuntimeManager.SetEventLength(music.Path, 0.5f);
        AudioManager.Instance.SetAndPlayCutsceneMusic(music, 1);
        Engine.Run(1f);
        Assert.False(Playing(music.Path));
        AudioManager.Instance.StopCutsceneMusic();

        AudioManager.Instance.SetAndPlayCutsceneMusic(music, 1);
        Assert.True(Playing(music.Path));
        Assert.Equal(1f, Last(music.Path).Parameters["frame"]);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ChapterTitleShowsTheCardWithItsMusicAndHidesItWhenTheMusicEnds()
    {
        Play.NewGame();
        // A chapter trigger with chapter 1 from Resources and a title trigger at the same x that
        // plays mus_title, made 0.5 s long, for the Player tag.
        Trigger<ChapterStuff>("Chapter", 0).Chapter = Resources.Load<GameChapter>("Chapters/1");
        var title = Trigger<ChapterTitle>("ChapterTitle", 0);
        Scenes.Set(title, "Event", Ev("event:/music/mus_title"));
        Scenes.Set(title, "RelevantCollidersTags", new[] { RelevantTags.Player });
        RuntimeManager.SetEventLength("event:/music/mus_title", 0.5f);
        // At 1.2 s the title music plays; by 4.2 s the card shows chapter 1's formatted text at
        // full alpha and the music has ended.
        Engine.Run(1.2f);
        Assert.True(Playing("event:/music/mus_title"));

        Engine.Run(3f);
        var loc = LocManager.Instance;
        Assert.Equal("<size=40>- " + loc.getKeyVal("lt_chapterText") + " 1 -</size>\n" + loc.getKeyVal("lt_chapter_prologue"),
            CanvasHelper.Instance.txtChapterText.text);
        Assert.Equal(1f, CanvasHelper.Instance.ChapterBox.alpha);
        Assert.False(Playing("event:/music/mus_title"));
        Engine.Run(6.5f); // the card stays 7 s once shown, unless its music ended first
        Assert.Equal(0f, CanvasHelper.Instance.ChapterBox.alpha);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MainMenuPlaysItsMusicAndUISoundsAndStopsTheMusicWhenAGameStarts()
    {
        Play.Menu();
        Assert.True(Playing(MenuTheme));
        int moves = Shots("event:/sfx/ui/sfx_ui_slide_down");
        // Moving the selection to Slot2 adds exactly one slide_down sound to the baseline taken
        // above.
        EventSystem.current.SetSelectedGameObject(GameObject.Find("Slot2"));
        Engine.Tick();
        Assert.Equal(moves + 1, Shots("event:/sfx/ui/sfx_ui_slide_down"));

        // State 1 shows the options panel with one click sound and btnBack selected; Back returns
        // to the slots with Slot2 selected again.
        CanvasHelperMainMenu.Instance.SetState(1);
        Engine.Run(1f);
        Assert.Equal(1, Shots("event:/sfx/ui/sfx_ui_click"));
        Assert.Equal((0f, 1f), (Alpha("pnlSlots"), Alpha("pnlOptions")));
        Assert.Equal("btnBack", Selected);
        Click("pnlOptions/btnBack");
        Assert.Equal((1f, 0f), (Alpha("pnlSlots"), Alpha("pnlOptions")));
        Assert.Equal("Slot2", Selected);

        Program.StartSlot(1);
        Assert.False(Playing(MenuTheme));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ProgrammerSoundsPlayTheKeyedDialogueAndFreeTheSoundWhenItEnds()
    {
        // Starts from a bare engine with no level; the programmer event is made 1 s long.
        Engine.Reset();
        RuntimeManager.SetEventLength("event:/dialogue/programmer", 1f);
        // The script type is looked up by name in the Game assembly, and its event is set through
        // Scenes.Set.
        var script = Scenes.Make("Dialogue", null).AddComponent(Type.GetType("ScriptUsageProgrammerSounds, Game"));
        Scenes.Set(script, "eventName", Ev("event:/dialogue/programmer"));
        Engine.Tick();
        // Alpha2 held for one tick starts the dialogue, which creates two sounds in the order
        // asserted below, the second opened with NONBLOCKING.
        Input.SetKey(KeyCode.Alpha2, true);
        Engine.Tick();
        Input.SetKey(KeyCode.Alpha2, false);

        Assert.Equal(new[] { "c1_01", "640165main_Lookin At It" }, RuntimeManager.Sounds.Select(s => s.Name));
        Assert.True(RuntimeManager.Sounds[1].Mode.HasFlag(FMOD.MODE.NONBLOCKING));
        Assert.True(Playing("event:/dialogue/programmer"));
        // After 1.1 s, past the 1 s length, every created sound is released and no event instance
        // is still valid.
        Engine.Run(1.1f);
        Assert.All(RuntimeManager.Sounds, s => Assert.True(s.Released));
        Assert.DoesNotContain(RuntimeManager.Instances, e => e.Valid);
        Assert.Empty(Engine.Exceptions);
    }
}
