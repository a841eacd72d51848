using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Game Controller
/// All actions based on GameState change in this class
/// It is also contains all Data of the game process
/// </summary>
public class GameController : Singleton<GameController> {
    /// <summary>
    /// Struct of Chapters and Totems belongs to them
    /// </summary>
    [System.Serializable]
    public class ChapterTotems {
        public int ChapterNum;
        public int CHAPTER_ALL_HIDDEN_SOULS;
        public int CHAPTER_ALL_EASY_SOULS;
        public int CHAPTER_ALL_HARD_SOULS;
        public int CHAPTER_ALL_GOLDEN_SOULS;
    }

    /// <summary>
    /// All Chapter data will set in GameController, EN
    /// Tüm Bölüm verileri GameController'a ayarlanacak, TR
    /// </summary>
    public List<ChapterTotems> TotemsCountPerChapter;

    /// <summary>
    /// If enabled the game will start on this scene. EN
    /// Eğer etkinleştirilirse, seçilen sahne bu bölümden başlayacak. TR
    /// </summary>
    public bool DebugScene;

    /// <summary>
    /// If true, Patrol wait zone trigger zones are visible and always active. EN
    /// Eğer doğruysa, Chill Zone ziyaret edilebilir alanlar görünür ve her zaman aktif olur. TR
    /// </summary>
    public bool ShowGizmosOnEditor;

    /// <summary>
    /// Which Save game slot is active. EN
    /// Aktif Kayıt Slotu. TR
    /// </summary>
    public int SlotLoaded;

    /// <summary>
    /// Ghost can show their trace with material named on this variable. EN
    /// Hayaletler ghostPath script'ına bu isimle bır materyal belirleyerek daha önceden bıraktıkları izlerini görebilirler. TR
    /// </summary>
    public Material GhostMaterial;

    /// <summary>
    /// game paused status based on its controller status. EN
    /// oyunda controller a basıldığında pause ve play default olarak etkinleştiriliyor. TR
    /// </summary>
    [HideInInspector] public bool gamePaused;

    /// <summary>
    /// Current Game State of the game. EN
    /// Oyunun şimdiki Aktif Oyun Fazı. TR
    /// </summary>
    [ReadOnly] public GameState CurrentGameState;

    /// <summary>
    /// Previous Game State of the game. EN
    /// Oyunda Önceki Aktif Oyun Fazı. TR
    /// </summary>
    private GameState PreviousGameState;

    /// <summary>
    /// Total ghost count scene based. EN
    /// Sahneye göre hesaplanmış Hayalet sayısı. TR
    /// </summary>
    private int GhostCount;

    /// <summary>
    /// The reference of the Game Player Character. EN
    /// Oyunundaki oyuncu referansı. TR
    /// </summary>
    [HideInInspector] public actorObject ActivePlayer;

    /// <summary>
    /// Overall Play Time of the game. EN
    /// Oyundaki Toplam oynama zamanı. TR
    /// </summary>
    [HideInInspector] public float PlayTime;

    /// <summary>
    /// Overall Death Count of the Game. EN
    /// Oyunun genel olarak öldürülme sayısı. TR
    /// </summary>
    [HideInInspector] public int NumberOfDeath;

    /// <summary>
    /// Overall Count of the Ghost Resets by Totem. EN
    /// Totemler etrafındaki resetlenen hayalet sayısı. TR
    /// </summary>
    [HideInInspector] public int NumberOfTotemGhostResets;

    /// <summary>
    /// Counted Ghost Numbers. EN
    /// Sayılan Hayalet sayısı. TR
    /// </summary>
    [HideInInspector] public int NumberOfGhostsCreated;

    /// <summary>
    /// Current Chapter Info. EN
    /// Şimdiki Bölüm Bilgisi. TR
    /// </summary>
    [HideInInspector] public GameChapter ActiveGameChapter;

    /// <summary>
    /// Scene name to be loaded. EN
    /// Yüklenecek Sahne Adı. TR
    /// </summary>
    [HideInInspector] public string SceneToLoad;

    /// <summary>
    /// Scene to be assigned to music during scene loading. EN
    /// Sahne yüklenirken müziğe atanacak sahne. TR
    /// </summary>
    [HideInInspector] public string MainMusicGameplay;

    /// <summary>
    /// The sound scene to be assigned during the loading of the scene. EN
    /// Sahne yüklenirken atanacak ses sahnesi. TR
    /// </summary>
    [HideInInspector] public string Soundscape;

    /// <summary>
    /// Current chapter index. EN
    /// Şimdiki bölüm indeksi. TR
    /// </summary>
    [HideInInspector] public int ActiveChapterIndex;

    /// <summary>
    /// ChapterStuff Variable for Save Game Data. EN
    /// Oyun Datası için Oyundaki Aktif Bölüm. TR
    /// </summary>
    [ReadOnly] public ChapterStuff activeChapter;

    private ChapterTitles CurrentChapter;

    //Getting Totem Game Objects
    //Given Gameobject will fix its left or right position and original pos according to Player
    private GameObject gtObjectRight;
    private GameObject gtObjectLeft;
    private Vector3 gtObjectLeftOriginalPos;
    private Vector3 gtObjectRightOriginalPos;

    /// <summary>
    /// Player reference for which one is gonna get Totem
    /// </summary>
    private actorObject playerGettingTotem;

    /// <summary>
    /// Active Totem Referance for which one is gonna get Taken
    /// </summary>
    private Totem totemBeingTaken;

    /// <summary>
    /// Released Totem Soul GameObject
    /// </summary>
    private GameObject totemSoul;

    /// <summary>
    /// For determine cutscene timelines it hold and manager their play and gameplay state
    /// </summary>
    private srcTimelineManager activeTimeline;

    // In game debugger
    [HideInInspector] private float LevelStartTime;
    public TMPro.TextMeshProUGUI txtGameState;

    private void Awake() {
        SlotLoaded = PlayerPrefs.GetInt("SlotLoaded");
        LocManager.Instance.ReloadAllTexts();
    }

    private void Start() {
        //Each Chapter total Totems data, (it can be more dynamic but its mostly not changing for this game)
        TotemsCountPerChapter.Clear();
        // These counts must be indexed by chapter number, because ShowRescuedSoulsPanel and
        // ReloadRecuedSouls use ChapterID and ChapterNum as list positions. Adding a chapter means
        // appending an entry in order.
        TotemsCountPerChapter.Add(new ChapterTotems() {
            ChapterNum = 0,
            CHAPTER_ALL_HIDDEN_SOULS = 3,
            CHAPTER_ALL_EASY_SOULS = 3,
            CHAPTER_ALL_HARD_SOULS = 1,
            CHAPTER_ALL_GOLDEN_SOULS = 0
        });
        TotemsCountPerChapter.Add(new ChapterTotems() {
            ChapterNum = 1,
            CHAPTER_ALL_HIDDEN_SOULS = 3,
            CHAPTER_ALL_EASY_SOULS = 0,
            CHAPTER_ALL_HARD_SOULS = 3,
            CHAPTER_ALL_GOLDEN_SOULS = 2
        });
        TotemsCountPerChapter.Add(new ChapterTotems() {
            ChapterNum = 2,
            CHAPTER_ALL_HIDDEN_SOULS = 1,
            CHAPTER_ALL_EASY_SOULS = 2,
            CHAPTER_ALL_HARD_SOULS = 4,
            CHAPTER_ALL_GOLDEN_SOULS = 1
        });
        TotemsCountPerChapter.Add(new ChapterTotems() {
            ChapterNum = 3,
            CHAPTER_ALL_HIDDEN_SOULS = 2,
            CHAPTER_ALL_EASY_SOULS = 0,
            CHAPTER_ALL_HARD_SOULS = 0,
            CHAPTER_ALL_GOLDEN_SOULS = 0
        });
        TotemsCountPerChapter.Add(new ChapterTotems() {
            ChapterNum = 4,
            CHAPTER_ALL_HIDDEN_SOULS = 2,
            CHAPTER_ALL_EASY_SOULS = 0,
            CHAPTER_ALL_HARD_SOULS = 2,
            CHAPTER_ALL_GOLDEN_SOULS = 0
        });
        //FPS Boost
        Application.targetFrameRate = 300;
        //Black screen fade in
        CanvasHelper.Instance.BlackOut();
        //Player Find
        ActivePlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<actorObject>();
        //If Player tries to move in this flow, "this check on state and move command disabled".
        ActivePlayer.gameObject.SetActive(false);
        // This overwrites the slot read from PlayerPrefs in Awake, so StaticClass.SlotLoaded
        // decides which save is loaded.
        SlotLoaded = StaticClass.SlotLoaded;
        SceneToLoad = SaveGameData.Instance.LoadData(SlotLoaded);
        //Game structure starts here
        if (DebugScene) { //Starting with the current scene is asked.
            ActivePlayer.gameObject.SetActive(true);
            CanvasHelper.Instance.FadeIn(2f);
            AudioManager.Instance.FadeInBus();
        }
        else { //The new scene is loading, please wait.
            Scene scene = SceneManager.GetSceneByName(SceneToLoad);
            // If the saved scene is already loaded, it is used as it stands. Otherwise it is
            // loaded additively, and setup waits for the completed callback.
            if (!scene.IsValid()) { //Loading process.
                AsyncOperation asyncOp = SceneManager.LoadSceneAsync(SceneToLoad, LoadSceneMode.Additive);
                asyncOp.allowSceneActivation = true;
                asyncOp.completed += (e) => { FirstSceneLoaded(); };
            }
            else { //Save found. loads process.
                FirstSceneLoaded();
            }
        }
    }

    /// <summary>
    /// First Scene loaded after Save found action.
    /// </summary>
    void FirstSceneLoaded() {
        // Restoring totems and the save temple only makes sense once save data exists. A fresh
        // save skips straight to placing and showing the player.
        if (SaveGameData.Instance.chapterDatas.Count > 0) {
            //Totems which taken are loaded
            foreach (var chp in SaveGameData.Instance.chapterDatas) {
                foreach (var ttm in chp.TotemsTaken) {
                    // GameObject.Find looks up totems by their saved name, so renaming a totem
                    // object stops it from being restored as taken. Names that are not found are
                    // skipped without error.
                    GameObject totem = GameObject.Find(ttm);
                    if (totem != null) {
                        totem.GetComponent<Totem>().SetTotemAsTaken();
                    }
                }
            }

            //Chapter spec findings
            GameObject chpSavetotem = GameObject.Find(SaveGameData.Instance.SaveTotem);
            if (chpSavetotem != null) {
                chpSavetotem.GetComponent<SaveGameTemple>().StartActive();
            }
        }

        //Player loaded his position
        if (!DebugScene) {
            // In debug mode the player keeps the position set in the editor scene instead of the
            // saved one.
            ActivePlayer.transform.position = SaveGameData.Instance.PlayerPosition;
        }

        ActivePlayer.gameObject.SetActive(true);
        // This must run after loading completes, because SetActiveScene needs a scene that is
        // already loaded.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(SceneToLoad));
        CanvasHelper.Instance.FadeIn(3f);
        AudioManager.Instance.FadeInBus();
    }

    /// <summary>
    /// It executes when the scene is assigned during the level transition after the Totem taken, EN
    /// Totem alındıktan sonra bölüm geçişi esnasında sahne atanırken çalıştırılır. TR
    /// </summary>
    /// <param name="_chap"></param>
    public void SetScene(ChapterStuff _chap) {
        // The outgoing chapter is deactivated before it is replaced, so only one chapter stays
        // active. On the first call there is nothing to deactivate.
        if (activeChapter != null) {
            activeChapter.deactivate();
        }

        activeChapter = _chap;
        ActiveGameChapter = _chap.Chapter;
        SaveGameData.Instance.SetChapter(_chap.Chapter);
        // The save records the scene that owns the chapter object, so a reload returns to that
        // scene.
        SaveGameData.Instance.SceneToLoad = _chap.gameObject.scene.name;
        SceneManager.SetActiveScene(_chap.gameObject.scene);
    }

    /// <summary>
    /// This is the field-based overload, which loads SceneToLoad. It differs from the parameterised
    /// overload below by fading in once the load is done.
    /// </summary>
    private IEnumerator LoadingCoroutine() {
        AsyncOperation asyncOp = SceneManager.LoadSceneAsync(SceneToLoad, LoadSceneMode.Additive);
        asyncOp.allowSceneActivation = true;
        while (!asyncOp.isDone) {
            yield return null;
        }

        CanvasHelper.Instance.FadeIn(2f);
        Debug.Log(SceneManager.GetActiveScene().name);
    }

    void Update() {
        PlayTime += Time.deltaTime;
        if (txtGameState != null) {
            txtGameState.text = CurrentGameState.ToString();
        }
    }

    /// <summary>
    /// Main Game State Changer
    /// By this command, all game orders controlled, when game state changed, Triggers like music cues or cutscene plays can be started.
    /// </summary>
    /// <param name="_newState"></param> Next State of the actual state (which game state you set)
    public void SetGameState(GameState _newState) {
        // Each call overwrites PreviousGameState, so it only remembers one step back.
        PreviousGameState = CurrentGameState;
        CurrentGameState = _newState;
    }

    /// <summary>
    /// Start/End of Cutscene Controller, When cutscene played character input movements stopped by disabling player movement script
    /// </summary>
    /// <param name="playing">Is cutscene playing</param>
    public void SetCutsceneState(bool playing) {
        if (playing) {
            SetGameState(GameState.PlayingCutscene);
            ActivePlayer.RemoveControlPlayer(PlayerState.OnCutscene);
        }
        else {
            SetGameState(GameState.Play);
            ActivePlayer.GiveControlPlayer();
        }
    }

    /// <summary>
    /// Start of In Game Cutscene, sets the game state only
    /// No Fade in Adjust
    /// </summary>
    public void StartInGameCutsceneState() {
        SetGameState(GameState.PlayingIngameCutscene);
    }

    /// <summary>
    /// Stop of In Game Cutscene, returns the game state to Play
    /// </summary>
    public void StopInGameCutscene(bool LockPlayer) {
        // LockPlayer is ignored here, so player control is not changed.
        SetGameState(GameState.Play);
    }

    /// <summary>
    /// Checking game state function for public access
    /// </summary>
    /// <returns></returns>
    public GameState GetCurrentGameState() {
        return CurrentGameState;
    }

    /// <summary>
    /// While hayalet instanciating, it increments to total count
    /// </summary>
    /// <returns></returns>
    public int IncrementGhostCount() {
        NumberOfGhostsCreated++;
        return NumberOfGhostsCreated;
    }

    /// <summary>
    /// Event when character sit in front of totem
    /// It sets game state GettingTotem and game objects, controllers
    /// </summary>
    /// <param name="_totem">Referential totem which is player interacted with</param>
    /// <param name="_player">Base player body</param>
    public void GetTotem(Totem _totem, actorObject _player) {
        SetGameState(GameState.GettingTotem);
        AudioManager.Instance.SetGlobalParameter("Focus", 1f, 2f);

        playerGettingTotem = _player;
        totemBeingTaken = _totem;

        playerGettingTotem.GetTotem(1);
        totemBeingTaken.TotemUsed();
        
        // Whichever of totem and player has the larger x becomes the right object. Both are then
        // pulled to opposite sides of the totem camera, 5 units left and right of it, 1 unit below
        // it, at z = -5.
        if (_totem.transform.position.x > _player.transform.position.x) {
            gtObjectRight = _totem.TotemObj;
            gtObjectLeft = _player.gameObject;
        }
        else {
            gtObjectRight = _player.gameObject;
            gtObjectLeft = _totem.TotemObj;
        }

        // The starting positions are captured before any tween starts, so GetTotemReturnPosition
        // can move both objects back to exactly where they stood.
        gtObjectLeftOriginalPos = gtObjectLeft.transform.position;
        gtObjectRightOriginalPos = gtObjectRight.transform.position;

        float movePoint = -5f;
        totemBeingTaken.setupTotemCam(true);
        gtObjectLeft.transform.DOMove(
                new Vector3(_totem.CameraTotem.transform.position.x - 5, _totem.CameraTotem.transform.position.y - 1, movePoint),
                2)
            .SetEase(Ease.InCubic);
        gtObjectRight.transform.DOMove(
                new Vector3(_totem.CameraTotem.transform.position.x + 5, _totem.CameraTotem.transform.position.y - 1, movePoint),
                2)
            .SetEase(Ease.InCubic)
            .OnComplete(GetTotem_OpenMouth);
    }

    private void GetTotem_OpenMouth() {
        totemBeingTaken.GetTotem();
    }

    /// <summary>
    /// When Totem throws its soul towards Player. It plays releasing soul signal from mouth and its movement to Player
    /// </summary>
    /// <param name="_TotemSoul">Released Totem Soul (Instanciated Prefab)</param>
    public void GetTotemReleaseSoul(GameObject _TotemSoul) {
        totemSoul = _TotemSoul;
        var totemSoulPos = new Vector3(playerGettingTotem.transform.position.x, playerGettingTotem.transform.position.y + 0, playerGettingTotem.transform.position.z);
        // The soul jumps once, 2 units high, for 4 seconds. Its target is taken when the jump
        // starts, so it does not follow the player if the player moves afterwards.
        _TotemSoul.transform.DOJump(totemSoulPos, 2f, 1, 4f).SetEase(Ease.OutBack).OnComplete(GetTotemDestroySoul);
    }

    public void GetTotemPlayerReceiveSoul() {
        playerGettingTotem.GetTotem(2);
    }

    void GetTotemDestroySoul() {
        totemBeingTaken.TotemTakenFX(playerGettingTotem.gameObject);
        ActivePlayer.Rumble(0.6f, 0.5f);
        Destroy(totemSoul);
    }

    public void GetTotemReturnPosition() {
        gtObjectLeft.transform.DOMove(
            gtObjectLeftOriginalPos,
            3).SetEase(Ease.InCubic);
        gtObjectRight.transform.DOMove(
            gtObjectRightOriginalPos,
            3).SetEase(Ease.InCubic).OnComplete(GetTotemEnd);
    }

    /// <summary>
    /// This closes the sequence begun in GetTotem. It clears both references, so a second
    /// completion callback after this point would meet null fields.
    /// </summary>
    void GetTotemEnd() {
        totemBeingTaken.setupTotemCam(false);
        ShowRescuedSoulsPanel();
        AudioManager.Instance.SetGlobalParameter("Focus", 0f, 2f);
        playerGettingTotem.GetTotem(0);
        SetGameState(GameState.Play);
        // The references are cleared only after ShowRescuedSoulsPanel and the state change have
        // used them.
        totemBeingTaken = null;
        playerGettingTotem = null;
    }

    /// <summary>
    /// When totem taken, GameController add it to chapter data 
    /// </summary>
    /// <param name="totem">Taken Totem</param>
    public void AddTakenTotem(string totem) {
        SaveGameData.Instance.AddTakenTotem(totem);
    }

    /// <summary>
    /// Shows completely rescued Souls (totems) per chapter
    /// </summary>
    void ShowRescuedSoulsPanel() {
        // The maximum is the sum of the four soul categories for this chapter, so for chapter 1 it
        // is 0 + 2 + 3 + 3 = 8. ChapterID indexes TotemsCountPerChapter directly, so it must stay
        // between 0 and 4 or the lookup throws.
        var totemCountMax = TotemsCountPerChapter[ActiveGameChapter.ChapterID].CHAPTER_ALL_EASY_SOULS +
                            TotemsCountPerChapter[ActiveGameChapter.ChapterID].CHAPTER_ALL_GOLDEN_SOULS +
                            TotemsCountPerChapter[ActiveGameChapter.ChapterID].CHAPTER_ALL_HARD_SOULS +
                            TotemsCountPerChapter[ActiveGameChapter.ChapterID].CHAPTER_ALL_HIDDEN_SOULS;
        var totemCountTaken = SaveGameData.Instance.GetTotemsThisChapter().Count;

        if (totemCountMax == totemCountTaken) {
            // The achievement name uses a one-based chapter number, so ChapterID 0 unlocks
            // CHAPTER1_ALL_SOULS_RESCUED. It fires only on an exact match between taken and
            // maximum.
            SetAchievementCompleted(string.Format("CHAPTER{0}_ALL_SOULS_RESCUED", ActiveGameChapter.ChapterID + 1));
        }

        CanvasHelper.Instance.ShowRescuedSouls(
            string.Format("{0} {1}: {2}",
                LocManager.Instance.getKeyVal("lt_chapterText"),
                ActiveGameChapter.ChapterID + 1,
                LocManager.Instance.getKeyVal(ActiveGameChapter.ChapterTitle)),
            SaveGameData.Instance.GetTotemsThisChapter());
    }

    #region Game Controls

    /// <summary>
    /// Resuming on Input is disabled because do multipled instruction in progress update
    /// </summary>
    public void ResumePausedGame() {
        // This only acts while the game is paused, so calling it at any other time does nothing.
        if (gamePaused)
            CanvasHelper.Instance.FnResumeGame();
    }

    /// <summary>
    /// Pausing on Input is disabled because do multipled instruction in progress update
    /// </summary>
    public void PauseGame() {
        // Pressing pause while already paused acts as a back step in the menu instead of pausing a
        // second time.
        if (gamePaused)
            CanvasHelper.Instance.FnBack();
        else {
            CanvasHelper.Instance.PauseGame(true);

            // Any rumble is stopped when the pause menu opens.
            ShakeController(0f, false);
        }
    }

    void ReloadRecuedSouls() {
        CanvasHelper.Instance.ClearPauseRescuedSouls();
        foreach (var chp in SaveGameData.Instance.chapterDatas) {
            // ChapterNum from the save data is used as a list index, so a saved chapter number
            // outside 0 to 4 throws here.
            var totemCountMax = TotemsCountPerChapter[chp.ChapterNum].CHAPTER_ALL_EASY_SOULS +
                            TotemsCountPerChapter[chp.ChapterNum].CHAPTER_ALL_GOLDEN_SOULS +
                            TotemsCountPerChapter[chp.ChapterNum].CHAPTER_ALL_HARD_SOULS +
                            TotemsCountPerChapter[chp.ChapterNum].CHAPTER_ALL_HIDDEN_SOULS;
            // Chapter assets are loaded by one-based name, so ChapterNum 0 reads "Chapters/1". If
            // the asset is missing or not a GameChapter, the cast yields null and reading
            // ChapterTitle throws.
            string chapter = (Resources.Load("Chapters/" + (chp.ChapterNum + 1)) as GameChapter).ChapterTitle;
            CanvasHelper.Instance.ReloadRecuedSouls(LocManager.Instance.getKeyVal(chapter), chp.TotemsTaken, totemCountMax);
        }
    }

    public void Paused() {
        ReloadRecuedSouls();
        gamePaused = true;
        UIManager.Instance.DialogBoxCanvas.alpha = 0f;
        AudioManager.Instance.PauseGame();
        // timeScale 0 freezes tweens and coroutines that run on scaled time. ResumeGame sets it
        // back to 1 and ignores any other value that was in effect before.
        Time.timeScale = 0f;
    }

    public void ResumeGame() {
        // The guard stops a resume from running twice, which would call ResumePlayer and audio
        // resume again.
        if (gamePaused) {
            ActivePlayer.ResumePlayer();
            UIManager.Instance.DialogBoxCanvas.alpha = 1f;
            gamePaused = false;
            AudioManager.Instance.ResumeGame();
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Sets the Active timeline that is playing
    /// </summary>
    /// <param name="whichOne"></param>
    public void SetPausedTimeline(srcTimelineManager whichOne) {
        activeTimeline = whichOne;
    }

    /// <summary>
    /// It skips cutscene by its timeline manager or UI Manager
    /// </summary>
    public void SkipCutscene() {
        // A registered timeline takes the skip first. Otherwise CutsceneManager handles it.
        if (activeTimeline != null) {
            activeTimeline.PlayerPressedSkip();
        }
        else {
            CutsceneManager.Instance.Skip();
        }
    }

    public void ShakeController(float _motorLevel, float _duration) {
        ActivePlayer.Rumble(_motorLevel, _duration);
    }

    public void ShakeController(float _motorLevel, bool shake) {
        // A 9999-second rumble acts as an open-ended shake, which lasts until StopRumble is called
        // through shake = false.
        if (shake)
            ActivePlayer.Rumble(_motorLevel, 9999f);
        else
            ActivePlayer.StopRumble();
    }

    /// <summary>
    /// When the player take totem, it must pass to next chapter so current chapter useless 
    /// </summary>
    public void UnloadPreviousLevel() {
        // This assumes the previous level sits exactly one build index below the active scene. If
        // the build order changes, the wrong scene is unloaded or none at all.
        int unloadIndex = SceneManager.GetActiveScene().buildIndex - 1;
        for (int i = 0; i < SceneManager.sceneCount; ++i) {
            var scene = SceneManager.GetSceneAt(i);
            if (scene.buildIndex == unloadIndex) {
                // Reaching the loader scene means there is no earlier level to drop, so the method
                // returns without unloading anything.
                if (scene.name == "loader") //Skip "loader" scene
                    return;
                SceneManager.UnloadSceneAsync(scene);
                return;
            }
        }
    }

    /// <summary>
    /// Loads Next Scene By your command, This function loads only one level
    /// </summary>
    /// <param name="SceneToLoad">Scene name that is assigned by totem</param>
    /// <returns></returns>
    public bool LoadNextLevel(string SceneToLoad) {
        // This always returns true, even before loading has finished or if it fails.
        StartCoroutine(LoadingCoroutine(SceneToLoad));
        return true;
    }

    /// <summary>
    /// Loads Next Scene By your command
    /// </summary>
    /// <param name="SceneToLoad">Scene name that is assigned by totem</param>
    /// <returns></returns>
    private IEnumerator LoadingCoroutine(string SceneToLoad) {
        AsyncOperation asyncOp = SceneManager.LoadSceneAsync(SceneToLoad, LoadSceneMode.Additive);
        asyncOp.allowSceneActivation = true;
        while (!asyncOp.isDone) {
            yield return null;
        }
    }

    public void SetAchievementCompleted(string AchievementName) {
        // Achievements are sent only in a Steam build with an initialized SteamManager. Otherwise
        // the call does nothing, with no error or retry.
        if (StaticClass.SteamBuild) {
            if (SteamManager.Initialized) {
                Steamworks.SteamUserStats.SetAchievement(AchievementName);
                // StoreStats uploads the change to Steam after the achievement is set.
                Steamworks.SteamUserStats.StoreStats();
            }
        }
    }
    #endregion
}
