using System;
using System.Linq;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Volume and graphics settings, the pause menu, music zones, chapter titles, menu sounds.</summary>
public class AudioSettingsTests
{
    static EventRecord Last(string path)
    {
        return RuntimeManager.Instances.LastOrDefault(i => i.Path == path);
    }

    static bool Playing(string path)
    {
        var e = Last(path);
        return e != null && e.State == PLAYBACK_STATE.PLAYING;
    }

    static float Vca(string path)
    {
        RuntimeManager.GetVCA(path).getVolume(out float v);
        return v;
    }

    static bool BusPaused(string path)
    {
        RuntimeManager.GetBus(path).getPaused(out bool p);
        return p;
    }

    static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        var go = GameObject.Find(parts[0]);
        return parts.Length > 1 ? go.transform.Find(parts[1]).gameObject : go;
    }

    /// <summary>Selects the button, as navigating to it does, and submits it.</summary>
    static void Click(string path)
    {
        EventSystem.current.SetSelectedGameObject(Find(path));
        Find(path).GetComponent<Button>().onClick.Invoke();
        Engine.Run(1f);
    }

    static CanvasGroup Screen(string name)
    {
        return Find(name).GetComponent<CanvasGroup>();
    }

    static GameObject Selected => EventSystem.current.currentSelectedGameObject;

    static int Shots(string path)
    {
        return RuntimeManager.OneShots.Count(e => e.Path == path);
    }

    static void Tap(string action)
    {
        Engine.Press(action);
        Engine.Tick();
        Engine.Release(action);
        Engine.Run(1f);
    }

    static GameObject Trigger<T>(string name, float x) where T : Component
    {
        var go = Scenes.Make(name, null);
        go.transform.position = new Vector3(x, 1, 0);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(2, 4);
        box.isTrigger = true;
        go.AddComponent<T>();
        return go;
    }

    static Slider Volume(AudioBus bus)
    {
        var go = Scenes.Make("sld" + bus, null, typeof(Slider));
        var vol = go.AddComponent<srcFXVolume>();
        vol.SoundType = bus;
        vol.txtVol = Scenes.Text("txtVol", go.transform);
        Engine.Tick();
        return go.GetComponent<Slider>();
    }

    const string Master = "vca:/vca_master", MenuTheme = "event:/music/menu/mus_menu_maintheme_loop";

    [Fact]
    public void MenuPausesTimeAndAudioAndTheResumeButtonResumes()
    {
        actorObject player = Play.NewGame();

        Engine.Press("Menu");
        Engine.Tick();
        Engine.Release("Menu");
        Engine.Run(1f);

        Assert.True(GameController.Instance.gamePaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(BusPaused("bus:/sfxInGame") && BusPaused("bus:/musicInGame"));
        Assert.True(Playing("event:/music/menu/amb_menu_void"));
        Assert.Equal(0f, UIManager.Instance.DialogBoxCanvas.alpha);
        Assert.Equal(1f, Screen("pnlPause").alpha);
        Assert.Equal("btnResume", Selected.name);

        Click("pnlPause/btnSettings");
        Assert.Equal(0f, Screen("pnlPause").alpha);
        Assert.Equal(1f, Screen("pnlSettings").alpha);
        Click("pnlSettings/btnBack");
        Assert.Equal(1f, Screen("pnlPause").alpha);
        Assert.Equal("btnSettings", Selected.name);

        Click("pnlPause/btnResume");
        Assert.False(GameController.Instance.gamePaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(BusPaused("bus:/sfxInGame"));
        Assert.False(Playing("event:/music/menu/amb_menu_void"));
        Assert.Equal(1f, UIManager.Instance.DialogBoxCanvas.alpha);
        Assert.Equal(0f, Screen("pnlPause").alpha);
        Engine.Hold("MoveHorizontal", new Vector2(1, 0));
        Engine.Run(1f);
        Assert.True(player.transform.position.x > 3f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void VolumeSliderSetsItsBusAndSavesItAndMasterFadesInAfterTheLevelLoads()
    {
        Play.Menu();
        Assert.Equal(0f, Vca(Master));
        Slider master = Volume(AudioBus.Master);
        Assert.Equal(1f, Vca(Master));

        master.value = 0.6f;
        Assert.Equal(0.6f, Vca(Master), 3);
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("stnMaster"), 3);
        Assert.Equal("60%", master.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(1, Shots("event:/sfx/ui/sfx_ui_slide_up"));

        Program.StartSlot(1);
        Console.WriteLine("fade " + Vca(Master));
        Engine.Run(5f);
        Assert.Equal(0.6f, Vca(Master), 2);

        SceneManager.LoadScene("MainMenu");
        Engine.Tick();
        Assert.Equal(0f, Vca(Master));
        Assert.Equal(0.6f, Volume(AudioBus.Master).value, 3);
        Assert.Equal(0.6f, Vca(Master), 3);
        Assert.Empty(Engine.Exceptions);
    }

    static (Slider, Button, Button) Graphics()
    {
        Camera.main.gameObject.AddComponent<UniversalAdditionalCameraData>().antialiasing = AntialiasingMode.FastApproximateAntialiasing;
        Scenes.Make("ResolutionManager", null, typeof(ResolutionManager));
        var res = Scenes.Make("sldResolution", null, typeof(Slider)).AddComponent<srcResolution>();
        res.txtResolution = Scenes.Text("txtResolution", res.transform).gameObject;
        var buttons = new Button[2];
        for (int i = 0; i < 2; i++)
        {
            var b = Scenes.Make("btnGraphics" + i, null, typeof(Button)).AddComponent<srcResolutionButton>();
            b.VSync = i == 0;
            b.AntiAliasing = i == 1;
            b.txtToggleIndicatorText = Scenes.Text("txt", b.transform);
            buttons[i] = b.GetComponent<Button>();
        }
        Engine.Run(0.2f);
        return (res.GetComponent<Slider>(), buttons[0], buttons[1]);
    }

    static string Label(Component c) => c.GetComponentInChildren<TMPro.TextMeshProUGUI>().text;

    [Fact]
    public void GraphicsSettingsApplyDefaultsThenTheChosenOnesAreSavedAndAppliedOnTheNextStart()
    {
        Play.Menu();
        var (slider, vsync, aa) = Graphics();
        var camData = Camera.main.GetComponent<UniversalAdditionalCameraData>();
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(AntialiasingMode.FastApproximateAntialiasing, camData.antialiasing);
        Assert.Equal((1400, 788, true), (UnityEngine.Screen.width, UnityEngine.Screen.height, UnityEngine.Screen.fullScreen));
        Assert.Equal((5f, 6f), (slider.value, slider.maxValue));
        Assert.Equal(LocManager.Instance.getKeyVal("lt_on"), Label(vsync));

        slider.value = 2;
        Assert.Equal((960, 540), (UnityEngine.Screen.width, UnityEngine.Screen.height));
        Assert.Equal("960 x 540", Label(slider));
        Assert.Equal(2, PlayerPrefs.GetInt("ResolutionSet"));
        vsync.onClick.Invoke();
        aa.onClick.Invoke();
        Assert.Equal(1, QualitySettings.vSyncCount);
        Assert.Equal(AntialiasingMode.None, camData.antialiasing);
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("Vsync"), PlayerPrefs.GetInt("AntialiasingMode")));
        Assert.Equal(LocManager.Instance.getKeyVal("lt_off"), Label(vsync));
        Assert.Equal(LocManager.Instance.getKeyVal("lt_on"), Label(aa));

        SceneManager.LoadScene("MainMenu");
        Engine.Tick();
        (slider, _, _) = Graphics();
        Assert.Equal(AntialiasingMode.None, Camera.main.GetComponent<UniversalAdditionalCameraData>().antialiasing);
        Assert.Equal((960, 540), (UnityEngine.Screen.width, UnityEngine.Screen.height));
        Assert.Equal(2f, slider.value);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PauseScreensGoForwardAndBackAndQuitStopsTheSoundsForTheMainMenu()
    {
        Play.NewGame();
        Tap("Menu");
        var resume = Find("pnlPause/btnResume").GetComponent<Button>();
        Assert.Equal("btnSettings", resume.navigation.selectOnDown.name);
        Assert.Null(resume.navigation.selectOnUp);
        Assert.Equal(1f, Vca(Master));

        Click("pnlPause/btnControls");
        Assert.Equal(1f, Screen("pnlControls").alpha);
        Tap("Menu");
        Assert.Equal(1f, Screen("pnlControls").alpha);
        GameController.Instance.ActivePlayer.GetComponent<UnityEngine.InputSystem.PlayerInput>().LoseDevice();
        Engine.Run(1f);
        Assert.Equal(0f, Screen("pnlControls").alpha);
        Assert.Equal(1f, Screen("pnlPause").alpha);
        Assert.Equal("btnControls", Selected.name);

        Click("pnlPause/btnQuit");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(PLAYBACK_STATE.STOPPED, Last("event:/music/menu/amb_menu_void").State);
        Assert.True(Playing(MenuTheme));
        Assert.Empty(Engine.Exceptions);
    }

    static void Walk(float seconds)
    {
        Engine.Hold("MoveHorizontal", new Vector2(1, 0));
        Engine.Run(seconds);
        Engine.Hold("MoveHorizontal", Vector2.zero);
        Engine.Run(2.5f);
    }

    static EventReference Ev(string path) => new EventReference { Path = path };

    [Fact]
    public void MusicZoneSwapsMusicSoundscapeAndParameterAndExitBringsThePreviousBack()
    {
        actorObject player = Play.NewGame();
        var soul = player.platformerController.PlayerSoul;
        soul.tag = "PlayerSoul";
        soul.layer = player.gameObject.layer;
        soul.AddComponent<BoxCollider2D>().isTrigger = true;

        var level = Trigger<MusicSetter>("LevelMusic", -50).GetComponent<MusicSetter>();
        Scenes.Set(level, "StartActive", true);
        Scenes.Set(level, "SetMusic", true);
        Scenes.Set(level, "SetSoundscape", true);
        level.Music = Ev("event:/music/mus_forest");
        level.Soundscape = Ev("event:/soundscape/amb_forest");
        var cave = Trigger<MusicSetter>("CaveMusic", 5).GetComponent<MusicSetter>();
        Scenes.Set(cave, "SetMusic", true);
        Scenes.Set(cave, "SetSoundscape", true);
        cave.Music = Ev("event:/music/mus_cave");
        cave.MusicParameterName = AudioParameters.Tension;
        cave.MusicParameterVal = 1f;
        cave.ResetMusicOnTriggerExit = true;
        cave.Soundscape = Ev("event:/soundscape/amb_cave");
        cave.SetGlobalParameter = true;
        cave.ParameterName = AudioParameters.Echo;
        cave.ParameterVal = 1f;
        Scenes.Set(cave, "ResetGlobalParameterOnTriggerExit", true);
        Engine.Tick();
        Console.WriteLine("DBG " + string.Join(",", RuntimeManager.Instances.Select(i => i.Path + ":" + i.State)) + " " + string.Join(";", Engine.Exceptions));
        Assert.True(Playing("event:/music/mus_forest") && Playing("event:/soundscape/amb_forest"));

        Walk(0.9f);
        Console.WriteLine("DBG2 " + string.Join(",", RuntimeManager.Instances.Select(i => i.Path + ":" + i.State)) + " " + player.transform.position+ string.Join(";", Engine.Exceptions));
        Assert.True(Playing("event:/music/mus_cave") && Playing("event:/soundscape/amb_cave"));
        Assert.False(Playing("event:/music/mus_forest") || Playing("event:/soundscape/amb_forest"));
        Assert.InRange(Last("event:/music/mus_cave").Parameters["Tension"], 0.98f, 1f);
        Assert.InRange(RuntimeManager.GlobalParameters["Echo"], 0.98f, 1f);
        Assert.Equal("event:/music/mus_cave", GameController.Instance.MainMusicGameplay);
        Assert.Equal("event:/soundscape/amb_cave", GameController.Instance.Soundscape);

        Walk(1f);
        Console.WriteLine("DBG3 " + string.Join(",", RuntimeManager.Instances.Select(i => i.Path + ":" + i.State)) + " " + player.transform.position+ string.Join(";", Engine.Exceptions));
        Assert.True(Playing("event:/music/mus_forest"));
        Assert.False(Playing("event:/music/mus_cave"));
        Assert.True(Playing("event:/soundscape/amb_cave"));
        Assert.InRange(RuntimeManager.GlobalParameters["Echo"], 0f, 0.02f);
        Assert.Equal("event:/music/mus_forest", GameController.Instance.MainMusicGameplay);
        Assert.Empty(Engine.Exceptions);
    }

    static ChapterTitle Title(string music)
    {
        var title = Trigger<ChapterTitle>("ChapterTitle", 0).GetComponent<ChapterTitle>();
        Scenes.Set(title, "Event", Ev(music));
        Scenes.Set(title, "RelevantCollidersTags", new[] { RelevantTags.Player });
        return title;
    }

    [Fact]
    public void ChapterTitleShowsTheCardWithItsMusicAndHidesItWhenTheMusicEnds()
    {
        Play.NewGame();
        RuntimeManager.SetEventLength("event:/music/mus_title", 0.5f);
        Title("event:/music/mus_title");
        Engine.Run(1.2f);
        Console.WriteLine("DBG " + string.Join(",", RuntimeManager.Instances.Select(i => i.Path + ":" + i.State)) + " " + GameController.Instance.ActivePlayer.transform.position + string.Join(";", Engine.Exceptions));
        Assert.True(Playing("event:/music/mus_title"));

        Engine.Run(3f);
        Console.WriteLine("DBG2 " + Last("event:/music/mus_title").State + " " + CanvasHelper.Instance.ChapterBox.alpha + " " + CanvasHelper.Instance.txtChapterText.text);
        var loc = LocManager.Instance;
        Assert.Equal("<size=40>- " + loc.getKeyVal("lt_chapterText") + " 1 -</size>\n" + loc.getKeyVal("lt_chapter_prologue"),
            CanvasHelper.Instance.txtChapterText.text);
        Assert.Equal(1f, CanvasHelper.Instance.ChapterBox.alpha);
        Assert.False(Playing("event:/music/mus_title"));
        Engine.Run(6.5f);
        Assert.Equal(0f, CanvasHelper.Instance.ChapterBox.alpha);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MenuPlaysItsMusicAndUISoundsAndStopsTheMusicWhenAGameStarts()
    {
        Play.Menu();
        Assert.True(Playing(MenuTheme));
        int moves = Shots("event:/sfx/ui/sfx_ui_slide_down");
        EventSystem.current.SetSelectedGameObject(Find("pnlSlots/Slot2"));
        Engine.Tick();
        Assert.Equal(moves + 1, Shots("event:/sfx/ui/sfx_ui_slide_down"));

        CanvasHelperMainMenu.Instance.SetState(1);
        Engine.Run(1f);
        Assert.Equal(1, Shots("event:/sfx/ui/sfx_ui_click"));
        Assert.Equal((0f, 1f), (Screen("pnlSlots").alpha, Screen("pnlOptions").alpha));
        Assert.Equal("btnBack", Selected.name);
        Click("pnlOptions/btnBack");
        Assert.Equal((1f, 0f), (Screen("pnlSlots").alpha, Screen("pnlOptions").alpha));
        Assert.Equal("Slot2", Selected.name);

        Program.StartSlot(1);
        Assert.False(Playing(MenuTheme));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ProgrammerSoundsPlayTheKeyedDialogueAndFreeItsSoundWhenItEnds()
    {
        Engine.Reset();
        RuntimeManager.SetEventLength("event:/dialogue/programmer", 1f);
        var go = Scenes.Make("Dialogue", null);
        var script = go.AddComponent(Type.GetType("ScriptUsageProgrammerSounds, Game"));
        Scenes.Set(script, "eventName", Ev("event:/dialogue/programmer"));
        Engine.Tick();
        Input.SetKey(KeyCode.Alpha2, true);
        Engine.Tick();
        Input.SetKey(KeyCode.Alpha2, false);

        Assert.Equal(new[] { "c1_01", "640165main_Lookin At It" }, RuntimeManager.Sounds.Select(s => s.Name));
        Assert.True(RuntimeManager.Sounds[1].Mode.HasFlag(FMOD.MODE.NONBLOCKING));
        Assert.True(Playing("event:/dialogue/programmer"));
        Engine.Run(1.1f);
        Assert.All(RuntimeManager.Sounds, s => Assert.True(s.Released));
        Assert.DoesNotContain(RuntimeManager.Instances, e => e.Valid);
        Assert.Empty(Engine.Exceptions);
    }
}
