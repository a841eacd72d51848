/*
 * Drives the main menu, the save slots and the in-game menus through the test engine, and checks
 * both what the player would see and what the slot files hold. WriteSlot and Saved write and read
 * slot files with Easy Save under the names SaveFile1.es3 and so on. That lets a test set up a
 * save without playing, or inspect one after playing. Most tests start from Play.Menu, which
 * deletes every .es3 file, and then reload MainMenu so the slots show the files written since.
 * Tests that must keep files across a restart call Engine.Reset and Scenes.Register by hand
 * instead. Each test ends by asserting that the engine logged no exceptions.
 */
using Console = System.Console;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Finds the menu's SaveSlot by its number. First throws if no loaded slot has that number, so
    /// call this only while MainMenu is loaded.
    /// </summary>
    static SaveSlot Slot(int n) => Object.FindObjectsOfType<SaveSlot>().First(s => s.SlotNum == n);

    /// <summary>
    /// Reloads MainMenu and runs four seconds, the same wait Play.Menu uses, so the slots show
    /// files written after the menu first loaded.
    /// </summary>
    static void ReopenMenu()
    {
        SceneManager.LoadScene("MainMenu");
        Engine.Run(4f);
    }

    /// <summary>Writes slot n's file as SaveGameData.SaveData does.</summary>
    static void WriteSlot(int n, string chapter, float playTime, Vector3 position, string scene = "level1", string saveTotem = "", params string[][] totems)
    {
        // A temporary object carries the component only so ES3 has something to serialize; it is
        // destroyed right after saving.
        var data = Scenes.Make("data").AddComponent<SaveGameData>();
        data.ActiveChapterObjName = chapter;
        // The last list passed is the active chapter: two lists give index 1, one list gives 0,
        // and no lists give -1.
        data.ActiveChapterIndex = totems.Length - 1;
        data.PlayTime = playTime;
        // Every slot written here records four deaths, which ContinueRestoresTheSavedGame expects
        // to see restored.
        data.NumberOfDeath = 4;
        data.PlayerPosition = position;
        data.SceneToLoad = scene;
        data.SaveTotem = saveTotem;
        // Each inner array becomes one chapter's taken-totem list, numbered by its position in the
        // argument.
        for (int i = 0; i < totems.Length; i++)
            data.chapterDatas.Add(new SaveGameData.ChapterData { ChapterNum = i, TotemsTaken = totems[i].ToList() });
        // The file name is built from the slot number, so slot 2 writes SaveFile2.es3.
        ES3.Save("SaveGameData", data, "SaveFile" + n + ".es3");
        Object.DestroyImmediate(data.gameObject);
    }

    /// <summary>What slot n's file holds, read as SaveSlot reads it.</summary>
    static SaveGameData Saved(int n)
    {
        // Each call leaves a new object named saved in the scene; LoadInto fills this existing
        // component from the slot's file.
        var data = Scenes.Make("saved").AddComponent<SaveGameData>();
        new ES3File("SaveFile" + n + ".es3").LoadInto("SaveGameData", data);
        return data;
    }

    [Fact]
    public void SlotsShowWhatTheyHold()
    {
        Play.Menu();
        // 3725 seconds is 1 h 2 min 5 s, shown as 01:02:05. The three totem strings across both
        // chapter lists give "Rescued souls: 3".
        WriteSlot(2, "2", 3725, Vector3.zero, totems: new[] { new[] { "0;Gold;0" }, new[] { "0;Red;1", "1;Blue;1" } });
        WriteSlot(3, "9", 10, Vector3.zero, totems: new[] { new string[0] });
        ReopenMenu();

        // Slot 1 has no file, so only its Empty label shows, and the erase button and title stay
        // hidden.
        Assert.True(Slot(1).Empty.activeSelf);
        Assert.Equal("Empty slot", Slot(1).Empty.GetComponent<TextMeshProUGUI>().text);
        Assert.False(Slot(1).btnErase.gameObject.activeSelf);
        Assert.False(Slot(1).txtTitle.gameObject.activeSelf);
        Assert.False(Slot(2).Empty.activeSelf);
        Assert.True(Slot(2).btnErase.gameObject.activeSelf);
        Assert.Equal("Chapter 2: A Rat Situation\n<size=60%>Time played: 01:02:05 - Rescued souls: 3", Slot(2).txtTitle.text);
        // A chapter with no asset under Resources/Chapters shows just "Prologue".
        Assert.Equal("Prologue", Slot(3).txtTitle.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NewGameWritesTheSlotAndLoadsLevelOne()
    {
        // A new game saves at once: slot 1's file already names level1, chapter "1" and a single
        // chapter entry numbered 0.
        actorObject player = Play.NewGame(1);

        Assert.Equal("level1", SceneManager.GetActiveScene().name);
        Assert.Equal(GameState.Play, GameController.Instance.CurrentGameState);
        Assert.Equal(Scenes.PlayerStart, player.transform.position);
        // A fader alpha of 0 means the fade-in has finished and the screen is fully visible.
        Assert.Equal(0f, CanvasHelper.Instance.fader_img.color.a);
        SaveGameData saved = Saved(1);
        Assert.Equal("level1", saved.SceneToLoad);
        Assert.Equal("1", saved.ActiveChapterObjName);
        Assert.Equal(0, saved.chapterDatas.Single().ChapterNum);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ContinueRestoresTheSavedGame()
    {
        Play.Menu();
        // level2 is built in code. Its ground sits on the Terrain layer so the player can stand.
        // Its totem's name matches a saved taken totem, and its temple's name matches the saved
        // SaveTotem.
        Engine.AddScene("level2", () =>
        {
            var ground = Scenes.Make("Ground");
            ground.layer = LayerMask.NameToLayer("Terrain");
            ground.transform.position = new Vector3(0, -0.5f, 0);
            ground.AddComponent<BoxCollider2D>().size = new Vector2(200, 1);
            var totem = Scenes.Make("0;Gold;1", null, typeof(Animator), typeof(BoxCollider2D));
            totem.transform.position = new Vector3(20, 1, 0);
            var t = totem.AddComponent<Totem>();
            t.anim = totem.GetComponent<Animator>();
            t._TotemType = TotemType.Gold;
            t.totemSoul = Scenes.Make("soul", totem.transform);
            var temple = Scenes.Make("SaveGameTemple_(8, 1)", null, typeof(Animator), typeof(ItemActivator));
            temple.tag = "SaveGame";
            temple.AddComponent<SaveGameTemple>().Activator = temple.GetComponent<ItemActivator>();
        });
        // Chapter "2" with two lists makes the second list active, and its "0;Gold;1" matches the
        // level's totem.
        WriteSlot(1, "2", 100, new Vector3(8, 1, 0), "level2", "SaveGameTemple_(8, 1)", new string[0], new[] { "0;Gold;1", "5;Red;1" });
        ReopenMenu();
        // The slot has a file, so starting it continues the saved game rather than starting a new
        // one.
        Program.StartSlot(1);

        Assert.Equal("level2", SceneManager.GetActiveScene().name);
        Assert.Equal(new Vector3(8, 1, 0), GameController.Instance.ActivePlayer.transform.position);
        // Play time keeps counting after the load, so only a lower bound of the saved 100 holds.
        Assert.True(GameController.Instance.PlayTime >= 100);
        Assert.Equal(4, GameController.Instance.NumberOfDeath);
        // The chapter saved under the name "2" is expected to carry ChapterID 1.
        Assert.Equal(1, GameController.Instance.ActiveGameChapter.ChapterID);
        GameObject totemObj = GameObject.Find("0;Gold;1");
        // A totem already taken loads disabled: its Animator reports inactive and its collider is
        // off.
        Assert.True(totemObj.GetComponent<Animator>().GetBool("inactive"));
        Assert.False(totemObj.GetComponent<BoxCollider2D>().enabled);
        // "5;Red;1" is not in the level: skipped.
        Assert.True(GameObject.Find("SaveGameTemple_(8, 1)").GetComponent<Animator>().GetBool("active"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UseAtATempleSavesAndContinueReturnsThere()
    {
        actorObject player = Play.NewGame(1);
        // Walking right for one second makes the saved position differ from the start position.
        Program.Do("right", 1);
        Vector3 at = player.transform.position;
        var temple = Scenes.Make("SaveGameTemple_A", null, typeof(Animator), typeof(SaveGameTemple));
        temple.tag = "SaveGame";
        // A trigger activator is placed on the player, answers only to Use, and controls the
        // temple. It carries the ItemActivator tag that the player's switch tests also use.
        var activator = Scenes.Make("Activator", null, typeof(BoxCollider2D)).AddComponent<ItemActivator>();
        activator.tag = "ItemActivator";
        activator.transform.position = at;
        activator.GetComponent<BoxCollider2D>().isTrigger = true;
        activator.ActivateOnlyWhenPressUse = true;
        activator.ObjectsToControl = new[] { temple };
        temple.GetComponent<SaveGameTemple>().Activator = activator;
        // One second lets physics register the player inside the trigger before Use is pressed.
        Engine.Run(1f);
        Program.Do("use", 1);

        SaveGameData saved = Saved(1);
        Assert.Equal("SaveGameTemple_A", saved.SaveTotem);
        Assert.Equal(at, saved.PlayerPosition);
        Assert.Equal("level1", saved.SceneToLoad);
        // PlayTime includes the walk and the waits, so it is over one second.
        Assert.True(saved.PlayTime > 1);

        // Play.Menu would delete the .es3 files, so the world is reset by hand to keep slot 1's
        // file for the restart.
        Engine.Reset();
        Scenes.Register();
        ReopenMenu();
        Program.StartSlot(1);
        Assert.Equal(at, GameController.Instance.ActivePlayer.transform.position);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EraseEmptiesTheSlot()
    {
        Play.Menu();
        WriteSlot(1, "1", 5, Vector3.zero, totems: new[] { new string[0] });
        ReopenMenu();
        // Invokes the erase button's click directly, as a press would.
        Slot(1).btnErase.onClick.Invoke();
        Engine.Run(0.5f);

        Assert.False(ES3.FileExists("SaveFile1.es3"));
        Assert.True(Slot(1).Empty.activeSelf);
        Assert.False(Slot(1).btnErase.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LanguageChoiceReloadsMenuAndGameTexts()
    {
        Play.Menu();
        WriteSlot(1, "2", 5, Vector3.zero, totems: new[] { new string[0], new string[0] });
        // Each pair is a language code and the expected empty-slot label. The unknown XX falls
        // back to English, and FR comes last so it stays set for the rest of the test.
        foreach (var (code, empty) in new[] { ("JP", "空きスロット"), ("PT", "Espaço vazio"), ("ES", "Ranura vacía"), ("XX", "Empty slot"), ("FR", "Emplacement vide") })
        {
            CanvasHelperMainMenu.Instance.ChangeLanguage(code);
            Engine.Run(0.5f);
            // A language change reloads the menu itself, so MainMenu is still the active scene.
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(empty, Slot(2).Empty.GetComponent<TextMeshProUGUI>().text);
        }
        Assert.Equal("FR", PlayerPrefs.GetString("Lang"));
        // Slot 1 holds chapter "2" with five seconds played, and its title is now shown in French.
        Assert.StartsWith("Chapitre 2: Une histoire de rat\n<size=60%>Temps de jeu: 00:00:05", Slot(1).txtTitle.text);

        Engine.Run(4f);
        // Slot 2 has no file, so this starts a new game in the chosen language.
        Program.StartSlot(2);
        // ReloadAllTexts looks up each text by its object's name.
        Assert.Equal("Quitter", GameObject.Find("lt_quit").GetComponent<TextMeshProUGUI>().text);
        // A text created after the language was chosen, carrying the key lt_settings; the
        // localizer added to it translates it on the next tick.
        var label = Scenes.Text("label", null, "lt_settings");
        label.gameObject.AddComponent<StringLocalizer>();
        Engine.Tick();
        Assert.Equal("Options", label.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheNextStartKeepsTheSettingsAndTypedMistakesStayInTheMenu()
    {
        Play.Menu();
        CanvasHelperMainMenu.Instance.ChangeLanguage("FR");
        // The preferences file must outlive Engine.Reset, so its text is kept and written back, as
        // files outlive a program that ends.
        string prefs = Path.Combine(Application.persistentDataPath, "playerprefs.json");
        string kept = File.ReadAllText(prefs);
        Engine.Reset(); // the program ends: its world goes, its files stay
        File.WriteAllText(prefs, kept);
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        var printed = new StringWriter();
        // Scripted console input: a slot number out of range, a move with a non-numeric amount,
        // then quit.
        Console.SetIn(new StringReader("slot 7\nright two\nquit\n"));
        Console.SetOut(printed);
        // Main runs until the quit line; the real console streams are restored afterwards.
        Program.Main();
        Console.SetIn(input);
        Console.SetOut(output);

        Assert.Equal("Emplacement vide", Slot(1).Empty.GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("1.0", GameObject.Find("version").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Splitting on "commands:" and subtracting one counts how often it was printed: twice,
        // once for each of the two bad lines.
        Assert.Equal(2, printed.ToString().Split("commands:").Length - 1);
        // The rejected slot number must not have created a save file.
        Assert.False(ES3.FileExists("SaveFile0.es3"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LabelsShowVersionAndFrameRate()
    {
        Engine.Reset();
        // SteamBuild's version string is the value every version label is expected to copy.
        Scenes.Make("SteamBuild").AddComponent<SteamBuild>().version = "1.0.7";
        var ui = Scenes.Text("version", null);
        ui.gameObject.AddComponent<version>();
        var world = Scenes.Make("version3d").AddComponent<TextMeshPro>();
        world.gameObject.AddComponent<version>();
        var fps = Scenes.Make("fps");
        // The object stays inactive while HUDFPS's fields are set, so its enable-time code runs
        // only once all of them are in place.
        fps.SetActive(false);
        var hud = fps.AddComponent<HUDFPS>();
        hud.txtfps = Scenes.Text("txtfps", fps.transform);
        hud.txtversion = Scenes.Text("txtversion", fps.transform);
        hud.version = "1.0.7";
        hud.build = "42";
        // With debugMode on, the HUD is expected to store DebugMode = 1 in PlayerPrefs.
        hud.debugMode = true;
        fps.SetActive(true);
        // Two seconds at the engine's default 60 ticks per second give 1000/60 ≈ 16.7 ms, shown as
        // 60 fps in green.
        Engine.Run(2f);

        Assert.Equal("1.0.7", ui.text);
        Assert.Equal("1.0.7", world.text);
        Assert.Equal("1.0.7 | 42", hud.txtversion.text);
        Assert.Equal(1, PlayerPrefs.GetInt("DebugMode"));
        Assert.Equal("16.7 ms (60 fps)", hud.txtfps.text);
        Assert.Equal((Color)new Color32(0, 0xff, 0, 0xff), hud.txtfps.color);
        // 120 ticks of 1/20 s each are six seconds at 20 fps: 50.0 ms per frame, shown in red.
        for (int i = 0; i < 120; i++)
            Engine.Tick(1 / 20f);
        Assert.Equal("50.0 ms (20 fps)", hud.txtfps.text);
        Assert.Equal((Color)new Color32(0xff, 0, 0, 0xff), hud.txtfps.color);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GameDataRoundTripsThroughItsEasySaveTypes()
    {
        Engine.Reset();
        // The temple exists so the save can store a scene reference and the load can hand back
        // that same object.
        var temple = Scenes.Make("SaveGameTemple_B");
        var data = new GameData
        {
            PlayTime = 12.5f,
            NumberOfDeath = 3,
            PlayerPosition = new Vector3(1, 2, 0),
            SceneToLoad = "level2",
            ActiveChapter = Resources.Load<GameChapter>("Chapters/3"),
            SaveTotem = temple,
        };
        data.SlotChapters.Add(Resources.Load<GameChapter>("Chapters/1"));
        // ES3 writes gd.es3 under the persistent data path, where its JSON is parsed further down.
        ES3.Save("Game", data, "gd.es3");
        GameData back = ES3.Load<GameData>("Game", "gd.es3");

        Assert.Equal(12.5f, back.PlayTime);
        Assert.Equal(3, back.NumberOfDeath);
        Assert.Equal(new Vector3(1, 2, 0), back.PlayerPosition);
        Assert.Equal("level2", back.SceneToLoad);
        // Chapters/3 is expected to load with ChapterID 2 and the title key
        // lt_chapter_not_the_way.
        Assert.Equal(2, back.ActiveChapter.ChapterID);
        Assert.Equal("lt_chapter_not_the_way", back.ActiveChapter.ChapterTitle);
        Assert.Equal("lt_chapter_prologue", back.SlotChapters.Single().ChapterTitle);
        // Load returns the very scene object that was saved, not a new one.
        Assert.Same(temple, back.SaveTotem);
        // The chapter is written through ES3UserType_GameChapter: its four properties only.
        var chapter = (JObject)JObject.Parse(System.IO.File.ReadAllText(Application.persistentDataPath + "/gd.es3"))["Game"]["ActiveChapter"];
        Assert.Null(chapter["ChapterMusic"]);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PauseMenuBreadcrumbsShowTheOpenScreensAndTheSavedSelections()
    {
        Play.NewGame();
        Program.Do("menu", 1);
        Engine.Run(0.5f);
        // With only the pause screen open and btnResume selected, the breadcrumbs read "0 |
        // btnResume | ".
        Assert.Equal("0 | btnResume | ", CanvasHelper.Instance.breadcrumbs.text);

        // The selection is set before the click, so the breadcrumbs record btnSettings as a saved
        // selection.
        EventSystem.current.SetSelectedGameObject(GameObject.Find("btnSettings"));
        GameObject.Find("btnSettings").GetComponent<Button>().onClick.Invoke();
        Engine.Run(1f);
        Assert.Equal("1 | 0 | btnSettings | btnResume | ", CanvasHelper.Instance.breadcrumbs.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GameCanvasSetToShowItsMenuOnAwakeShowsTheFirstScreen()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene("loader");
        // The flag is set before Engine.Run advances any frame of the loaded scene.
        CanvasHelper.Instance.MenuDisplayOnAwake = true;
        Engine.Run(1f);

        // Only the first screen, pnlPause, is visible, and its first button btnResume is selected.
        Assert.Equal(1f, GameObject.Find("pnlPause").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0f, GameObject.Find("pnlSettings").GetComponent<CanvasGroup>().alpha);
        Assert.Equal("btnResume", EventSystem.current.currentSelectedGameObject.name);
        Assert.Empty(Engine.Exceptions);
    }
}
