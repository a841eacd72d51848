/*
 * Plays totem pickups, chapter souls, Steam achievements and the pause menu's soul rows on level1.
 * Totems are built in code and named in the index;Colour;chapter form the save lists use:
 * "2;Red;0" is index 2, red, in the first chapter. Walking into a totem switches the game state to
 * GettingTotem and records the totem. The test then sends the two animation events the clips would
 * raise, and the state returns to Play. Steam is controlled through StaticClass.SteamBuild, a
 * SteamBuild object and SteamManager.Initialized, and achievements are read back from
 * SteamUserStats.
 */
using System;
using System.Linq;
using Cinemachine;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TotemTests
{
    /// <summary>A totem as a level holds it: trigger, moving body, soul mount, animated part, its camera.</summary>
    static Totem BuildTotem(string name, float x, TotemType type)
    {
        // The root stays inactive while every part and field is assigned, so Totem's enable-time
        // code sees all of them once activated.
        var root = Scenes.Make(name);
        root.SetActive(false);
        root.tag = "Totem";
        // At y 1, level with the standing player, so walking right reaches the trigger.
        root.transform.position = new Vector3(x, 1, 0);
        root.AddComponent<BoxCollider2D>().isTrigger = true;
        var totem = root.AddComponent<Totem>();
        totem._TotemType = type;
        totem.TotemObj = Scenes.Make("TotemObj", root.transform, typeof(SpriteRenderer));
        totem.ItemsToPaint = new[] { totem.TotemObj.GetComponent<SpriteRenderer>() };
        // The soul mount sits 3 above the totem body and moves with it.
        totem.totemSoul = Scenes.Make("TotemSoul", totem.TotemObj.transform);
        totem.totemSoul.transform.localPosition = new Vector3(0, 3, 0);
        var anim = Scenes.Make("TotemAnim", totem.TotemObj.transform, typeof(Animator), typeof(TotemAnimatorHelper));
        anim.GetComponent<TotemAnimatorHelper>().totemSoul = totem.totemSoul;
        totem.anim = anim.GetComponent<Animator>();
        // The totem camera stays disabled until a take begins.
        totem.CameraTotem = Scenes.Make("CameraTotem", root.transform).AddComponent<CinemachineVirtualCamera>();
        totem.CameraTotem.transform.position = new Vector3(x, 3, -10);
        totem.CameraTotem.enabled = false;
        totem.fxTotemTaken = Scenes.Make("fxTotemTaken", root.transform);
        totem.fxTotemTaken.SetActive(false);
        totem.TotemParticles = new[] { Scenes.Make("Particles", root.transform).AddComponent<ParticleSystem>() };
        root.SetActive(true);
        // Particles start after activation; a taken totem is expected to have them stopped.
        totem.TotemParticles[0].Play();
        return totem;
    }

    /// <summary>
    /// A new game with no Steam build, whose start lies in the zone of Chapters/chapter: level1's
    /// zone, re-armed with that chapter.
    /// </summary>
    static actorObject NewGameInChapter(int chapter)
    {
        actorObject player = Play.NewGame(1);
        // Steam is switched off first. The level's chapter zone then gets the requested chapter
        // asset and is re-armed through deactivate, so the player already inside it enters that
        // chapter within the 0.1 s run.
        StaticClass.SteamBuild = false;
        var zone = UnityEngine.Object.FindObjectOfType<ChapterStuff>();
        zone.Chapter = Resources.Load<GameChapter>("Chapters/" + chapter);
        zone.deactivate();
        Engine.Run(0.1f);
        return player;
    }

    static void RunUntil(Func<bool> done, float seconds)
    {
        // Ticks at most seconds × 60 frames and stops as soon as done holds; the final assert
        // fails the test on a timeout.
        for (int i = 0; i < seconds * 60 && !done(); i++)
            Engine.Tick();
        Assert.True(done());
    }

    static void WalkInto(Totem totem)
    {
        Engine.Hold("MoveHorizontal", new Vector2(1, 0));
        // The stick is released as soon as the totem's trigger puts the game in GettingTotem.
        RunUntil(() => GameController.Instance.CurrentGameState == GameState.GettingTotem, 5);
        Engine.Hold("MoveHorizontal", Vector2.zero);
    }

    /// <summary>The whole take, the host delivering the two animation events as their clips would.</summary>
    static void TakeTotem(actorObject player, Totem totem)
    {
        WalkInto(totem);
        RunUntil(() => totem.anim.GetBool("activating"), 3);
        // Once the totem's Animator is activating, releaseTotemSoul is sent in place of its clip's
        // event.
        totem.anim.gameObject.SendMessage("releaseTotemSoul");
        Animator playerAnim = player.GetComponent<PlatformerCharacter2D>().m_Anim;
        RunUntil(() => playerAnim.GetInteger("totem_phase") == 2, 5);
        // Once the player's totem_phase reaches 2, the soul-received event is sent the same way.
        playerAnim.gameObject.SendMessage("GetTotemPlayerReceivedSoul");
        RunUntil(() => GameController.Instance.CurrentGameState == GameState.Play, 5);
    }

    static bool Achieved(string name)
    {
        SteamUserStats.GetAchievement(name, out bool done);
        return done;
    }

    static Achievement Zone(string name, float x)
    {
        var zone = Scenes.Make(name, null, typeof(BoxCollider2D));
        zone.GetComponent<BoxCollider2D>().isTrigger = true;
        zone.transform.position = new Vector3(x, 1, 0);
        var achievement = zone.AddComponent<Achievement>();
        achievement.AchievementName = name;
        // Only colliders tagged Player count for this zone.
        Scenes.Set(achievement, "RelevantCollidersTags", new[] { RelevantTags.Player });
        return achievement;
    }


    static void Pause()
    {
        Engine.Press("Menu");
        Engine.Tick();
        Engine.Release("Menu");
        // Half a second lets the pause menu build its rows.
        Engine.Run(0.5f);
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);
    }

    static string[] Icons(Transform panel)
    {
        // Returns child names without "(Clone)". Children whose objects compare equal to null, as
        // destroyed Unity objects do, are left out.
        return panel.Cast<Transform>().Where(t => t.gameObject != null).Select(t => t.name.Replace("(Clone)", "")).ToArray();
    }

    [Fact]
    public void TakingATotemRescuesItsSoulAndShowsTheChaptersSouls()
    {
        actorObject player = Play.NewGame(1); // level1 begins in the zone of Chapters/1
        StaticClass.SteamBuild = false;
        Totem totem = BuildTotem("2;Red;0", 3, TotemType.Red);
        SteamManager.Initialized = true; // signed in, but no Steam build: nothing is sent
        Engine.Tick();

        WalkInto(totem);
        Vector3 stood = player.transform.position;
        // Walking in records the totem in this chapter's list before the take finishes.
        Assert.Equal(new[] { "2;Red;0" }, SaveGameData.Instance.GetTotemsThisChapter());
        Assert.True(totem.CameraTotem.enabled);
        // After 2.1 s the staging has moved the player and the totem body to fixed spots, and the
        // FMOD Focus parameter is at 1.
        Engine.Run(2.1f);
        Near(new Vector3(-2, 2, -5), player.transform.position);
        Near(new Vector3(8, 2, -5), totem.TotemObj.transform.position);
        Assert.Equal(1f, FMODUnity.RuntimeManager.GlobalParameters["Focus"], 3);

        TakeTotem(player, totem);
        // After the take, the player is back where it stood, the totem body is back at its root,
        // and the soul object is destroyed.
        Near(stood, player.transform.position);
        Near(new Vector3(3, 1, 0), totem.TotemObj.transform.position);
        Assert.False(totem.CameraTotem.enabled);
        Assert.True(totem.totemSoul == null);
        // 3.1 s later the rescued-souls panel shows the first chapter: index 2 red, indices 0 and
        // 1 empty.
        Engine.Run(3.1f);
        CanvasHelper canvas = CanvasHelper.Instance;
        Assert.Equal("Chapter 1: Prologue", canvas.RescuedSoulsChapterTitle.text);
        Assert.Equal(new[] { "SoulEmpty", "SoulEmpty", "SoulRed" }, Icons(canvas.RescuedSoulsPanel.transform));
        Assert.Equal(1f, canvas.RescuedSoulsCanvasGroup.alpha);
        // Without a Steam build no achievement is set, even though Steam reports signed in.
        Assert.False(Achieved("CHAPTER1_ALL_HARD_SOULS"));
        Assert.Equal(0f, FMODUnity.RuntimeManager.GlobalParameters["Focus"], 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TotemsAreTintedWithTheirSoulAndContinuingShowsTheTakenOnes()
    {
        actorObject player = NewGameInChapter(1);
        Engine.AddScene("shrine", () =>
        {
            BuildTotem("0;Red;0", 3, TotemType.Red);
            BuildTotem("1;Blue;0", 6, TotemType.Blue);
        });
        // The red totem is marked taken and the slot is saved with shrine as its scene, then
        // continued from the menu.
        SaveGameData.Instance.GetTotemsThisChapter().Add("0;Red;0");
        GameController.Instance.SceneToLoad = "shrine";
        SaveGameData.Instance.SaveData(null);
        SceneManager.LoadScene("MainMenu");
        Engine.Run(4f);
        Program.StartSlot(1);

        Assert.Equal("shrine", SceneManager.GetActiveScene().name);
        Totem taken = GameObject.Find("0;Red;0").GetComponent<Totem>();
        Totem free = GameObject.Find("1;Blue;0").GetComponent<Totem>();
        Assert.True(taken.anim.GetBool("inactive"));
        Assert.False(taken.GetComponent<BoxCollider2D>().enabled);
        Assert.False(taken.TotemParticles[0].isPlaying);
        // Each totem's sprites take its colour: a red tint on the taken totem, a blue one on the
        // free totem.
        Assert.Equal(new Color(0.981f, 0.346f, 0.18f, 1f), taken.ItemsToPaint[0].color);
        Assert.False(free.anim.GetBool("inactive"));
        Assert.True(free.GetComponent<BoxCollider2D>().enabled);
        Assert.True(free.TotemParticles[0].isPlaying);
        Assert.Equal(new Color(0.004f, 0.9f, 1f, 1f), free.ItemsToPaint[0].color);
        // The free totem's mount holds a blue soul instance, tagged TotemSoul and offset from the
        // mount.
        Transform soul = free.totemSoul.transform.GetChild(0);
        Assert.Equal("soul_blue(Clone)", soul.name);
        Assert.Equal("TotemSoul", soul.tag);
        Near(new Vector3(-0.7f, 0, -1.25f), soul.localPosition);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TakingTheLastSoulsOfAChapterSetsItsSteamAchievements()
    {
        actorObject player = NewGameInChapter(1);
        Scenes.Make("SteamBuild", null, typeof(SteamBuild));
        SteamManager.Initialized = true;
        // Six first-chapter totems are already taken, so the red one at index 2 completes indices
        // 0 to 6.
        SaveGameData.Instance.GetTotemsThisChapter().AddRange(new[] { "0;Blue;0", "1;Blue;0", "3;Blue;0", "4;Green;0", "5;Green;0", "6;Green;0" });

        TakeTotem(player, BuildTotem("2;Red;0", 3, TotemType.Red));

        // Per the assertions, that set completes the hard and all-rescued achievements but not the
        // hidden one.
        Assert.True(Achieved("CHAPTER1_ALL_HARD_SOULS"));
        Assert.True(Achieved("CHAPTER1_ALL_SOULS_RESCUED"));
        Assert.False(Achieved("CHAPTER1_ALL_HIDDEN_SOULS"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AddTakenTotemCountsThisChaptersTotemsOfTheTakenColour()
    {
        NewGameInChapter(2);
        Scenes.Make("SteamBuild", null, typeof(SteamBuild));
        SteamManager.Initialized = true;
        // Gold totems from the first chapter must not count toward chapter 2's golden achievement.
        SaveGameData.Instance.chapterDatas[0].TotemsTaken.AddRange(new[] { "0;Gold;0", "1;Gold;0" });
        SaveGameData.Instance.GetTotemsThisChapter().AddRange(new[] { "0;Gold;1", "1;Red;1" });

        // Only the walk-in is needed, since recording the totem is what updates the list and
        // checks the achievements.
        WalkInto(BuildTotem("2;Gold;1", 3, TotemType.Gold));

        // The new name is appended after the existing two.
        Assert.Equal(new[] { "0;Gold;1", "1;Red;1", "2;Gold;1" }, SaveGameData.Instance.chapterDatas[1].TotemsTaken);
        Assert.True(Achieved("CHAPTER2_ALL_GOLDEN_SOULS"));
        Assert.False(Achieved("CHAPTER2_ALL_HARD_SOULS"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EnteringAnAchievementZoneSetsItsAchievement()
    {
        NewGameInChapter(1);
        Scenes.Make("SteamBuild", null, typeof(SteamBuild));
        SteamManager.Initialized = true;
        Zone("ACH_ZONE", 2);

        Play.Walk(1, 0.5f);

        Assert.True(Achieved("ACH_ZONE"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AchievementZoneIgnoresOtherTagsAndReportsOnlyOnce()
    {
        NewGameInChapter(1);
        Scenes.Make("SteamBuild", null, typeof(SteamBuild));
        SteamManager.Initialized = true;
        Zone("ACH_ZONE", 2);
        // A rock dropped into the zone from y 4 carries the Rock tag, which the zone ignores.
        var rock = Scenes.Make("Rock", null, typeof(Rigidbody2D), typeof(BoxCollider2D));
        rock.tag = "Rock";
        rock.transform.position = new Vector3(2, 4, 0);
        Engine.Run(1f);
        Assert.False(Achieved("ACH_ZONE"));

        SteamManager.Initialized = false; // the player's report goes nowhere, and the zone is spent
        Play.Walk(1, 0.5f);
        SteamManager.Initialized = true;
        Assert.False(Achieved("ACH_ZONE"));
        // Leaving the zone and entering it again does not report a second time.
        Play.Walk(-1, 0.5f);
        Play.Walk(1, 0.5f);
        Assert.False(Achieved("ACH_ZONE"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PausingListsEachSavedChaptersTitleWithItsSouls()
    {
        NewGameInChapter(2);
        SaveGameData.Instance.chapterDatas[0].TotemsTaken.Add("1;Green;0");
        SaveGameData.Instance.GetTotemsThisChapter().AddRange(new[] { "2;Gold;1", "10;Blue;1", "0;Red;1" });

        Pause();

        Transform rows = CanvasHelper.Instance.pnlRescuedSouls.transform;
        // The pause screen builds one row per saved chapter entry.
        Assert.Equal(2, rows.childCount);
        Assert.Equal("Prologue", rows.GetChild(0).Find("txtChapter").GetComponent<TextMeshProUGUI>().text);
        // The first chapter's row shows index 0 empty and index 1 green.
        Assert.Equal(new[] { "SoulEmpty", "SoulGreen" }, Icons(rows.GetChild(0).Find("pnlTotemCountContainer")));
        Assert.Equal("A Rat Situation", rows.GetChild(1).Find("txtChapter").GetComponent<TextMeshProUGUI>().text);
        // By number: index 10 comes after 2, with empties for 3 to 9.
        Assert.Equal(new[] { "SoulRed", "SoulEmpty", "SoulGold" }.Concat(Enumerable.Repeat("SoulEmpty", 7)).Append("SoulBlue"),
            Icons(rows.GetChild(1).Find("pnlTotemCountContainer")));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PauseRowsSkipUnknownColoursStopAtABadIndexAndAreRebuiltEachPause()
    {
        NewGameInChapter(2);
        SaveGameData.Instance.chapterDatas[0].TotemsTaken.AddRange(new[] { "3;Purple;0", "1;Red;0" });
        SaveGameData.Instance.GetTotemsThisChapter().AddRange(new[] { "x;Gold;1", "0;Blue;1" });

        Pause();
        // Resume, then pause again: the rows are rebuilt rather than added, so there are still
        // two.
        CanvasHelper.Instance.FnResumeGame();
        Engine.Run(0.5f);
        Pause();

        Transform rows = CanvasHelper.Instance.pnlRescuedSouls.transform;
        Assert.Equal(2, rows.childCount);
        // Per the assertions, the Purple entry adds no coloured icon, while the Red one shows at
        // index 1.
        Assert.Equal(new[] { "SoulEmpty", "SoulRed", "SoulEmpty" }, Icons(rows.GetChild(0).Find("pnlTotemCountContainer")));
        Assert.Equal(new[] { "SoulBlue" }, Icons(rows.GetChild(1).Find("pnlTotemCountContainer")));
        Assert.Empty(Engine.Exceptions);
    }
}
