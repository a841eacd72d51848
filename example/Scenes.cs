/*
 * Builds the host's three scenes in code and wires each component's fields the way a scene file
 * would. Register hands each builder to Engine.AddScene under its scene name. The builders share
 * small helpers: one for plain objects, one that reaches non-public fields by reflection, and ones
 * for texts, canvas groups, menu panels, buttons and inactive templates. BuildMainMenu makes the
 * menu and its three save slots. BuildLoader makes the managers, the in-game canvases, the pause
 * menu, GameController and the player with its camera. BuildLevel1 adds only the ground and a
 * chapter zone around PlayerStart.
 */
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The host's scenes: scene files are not written, so each builder creates just the objects the
/// scene must hold for the scripts to run. The start program and the tests share them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The player's spawn point and also the centre of level1's chapter zone, so changing it moves
    /// both and the player still starts inside the zone.
    /// </summary>
    public static readonly Vector3 PlayerStart = new Vector3(0, 1, 0);

    public static void Register()
    {
        // These names must match the ones passed to SceneManager.LoadScene; Program, for one,
        // loads "MainMenu".
        Engine.AddScene("MainMenu", BuildMainMenu);
        Engine.AddScene("loader", BuildLoader);
        Engine.AddScene("level1", BuildLevel1);
    }

    /// <summary>A new object, under parent if given, with these components.</summary>
    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        // SetParent with worldPositionStays false keeps the new object's zero local position, so
        // the child sits at its parent's origin.
        if (parent != null)
            go.transform.SetParent(parent, false);
        // Components are added in the order given; with none, the object has only its Transform.
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }

    /// <summary>Sets a serialized field, private ones included, as the scene file would.</summary>
    public static void Set(object target, string field, object value)
    {
        Type t = target.GetType();
        FieldInfo f = null;
        // GetField does not return private fields declared on a base class, so the loop walks up
        // the base types until one of them declares the field.
        while (f == null && t != null)
        {
            f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            t = t.BaseType;
        }
        // If no type in the chain has the field, f is still null and this throws a
        // NullReferenceException. The value must already have the field's exact type, because
        // reflection applies no implicit conversions.
        f.SetValue(target, value);
    }

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var t = Make(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    static CanvasGroup Group(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<CanvasGroup>();
    }

    static void Managers()
    {
        // MainMenu and loader each call this, so each gets its own LocManager, AudioManager and
        // EventSystem; level1 adds none.
        Make("LocManager", null, typeof(LocManager));
        Make("AudioManager", null, typeof(AudioManager));
        Make("EventSystem", null, typeof(EventSystem));
    }

    static void BuildMainMenu()
    {
        Managers();
        Make("SteamBuild", null).AddComponent<SteamBuild>().version = "1.0";
        var canvas = Make("MenuCanvas", null);
        var menu = canvas.AddComponent<CanvasHelperMainMenu>();
        menu.MenuDisplayOnAwake = true;
        // The menu's MainCanvas is the canvas object itself, not a child of it.
        menu.MainCanvas = canvas;

        var slots = Group("pnlSlots", canvas.transform);
        slots.gameObject.AddComponent<MenuPanelManager>();
        for (int n = 1; n <= 3; n++)
        {
            // Slots are numbered 1 to 3; Program.StartSlot finds a slot by SlotNum and clicks this
            // Button.
            var slotObj = Make("Slot" + n, slots.transform, typeof(Button), typeof(SaveGameData));
            var slot = slotObj.AddComponent<SaveSlot>();
            slot.SlotNum = n;
            slot.txtTitle = Text("txtTitle", slotObj.transform);
            slot.imgChapter = Make("imgChapter", slotObj.transform).AddComponent<Image>();
            slot.Empty = Text("Empty", slotObj.transform, "lt_empty").gameObject;
            slot.btnErase = Make("btnErase", slotObj.transform).AddComponent<Button>();
            // A for loop shares one n across iterations, so a lambda capturing n would read 4 for
            // every slot after the loop ends; the copy fixes 1, 2 and 3 per listener.
            int num = n;
            slotObj.GetComponent<Button>().onClick.AddListener(() => CanvasHelperMainMenu.Instance.LoadGameSlot(num));
        }
        menu.FistSelectedObject = slots.transform.GetChild(0).gameObject;
        Btn("btnBack", Panel("pnlOptions", canvas.transform), menu.FnBack);
        menu.breadcrumbs = Text("breadcrumbs", canvas.transform);
        Text("version", canvas.transform).gameObject.AddComponent<version>();
        menu.LoadingCanvas = Make("Loading", null).AddComponent<CanvasGroup>();
        menu.Fader = Make("Fader", null).AddComponent<CanvasGroup>();
        // Program sends the "LoadScene" message to this object after a slot click to start the
        // game.
        var decoration = Make("Decoration", null, typeof(Animator), typeof(MenuAnimatorHelper));
        menu.DecorationAnim = decoration.GetComponent<Animator>();
        // The MainCamera tag is what Camera.main looks for.
        Make("Main Camera", null, typeof(Camera)).tag = "MainCamera";
    }

    static void BuildLoader()
    {
        Managers();
        var fx = Make("FXManager", null).AddComponent<FXManager>();
        fx.tag = "FXManager";
        // Resources.Load returns null when no asset exists at the path.
        fx.fxJumpLandLeaves = Resources.Load<GameObject>("Prefabs/FX/fxJumpLandLeaves");
        fx.fxJumpLandSmoke = Resources.Load<GameObject>("Prefabs/FX/fxJumpLandSmoke");
        fx.fxDie = Template("fxDie", fx.transform);
        fx.fxRespawn = Template("fxRespawn", fx.transform);

        var cam = Make("Main Camera", null, typeof(Camera), typeof(Cinemachine.CinemachineBrain));
        cam.tag = "MainCamera";
        // At z = -10, a camera facing +z sees the z = 0 plane that the scenes are built on.
        cam.transform.position = new Vector3(0, 0, -10);

        Make("SaveGameData", null, typeof(SaveGameData));
        // Make adds the Animator and impulse source first, so both are already on the object when
        // CameraManager is added.
        var camManager = Make("CameraManager", null, typeof(Animator), typeof(Cinemachine.CinemachineImpulseSource)).AddComponent<CameraManager>();
        camManager.CameraTotem = Make("CameraTotem", null);

        var ui = Make("UICanvas", null).AddComponent<UIManager>();
        ui.txtSubtitle = Text("txtSubtitle", ui.transform);
        ui.toggleSpacebarMessage = Make("toggleSpacebarMessage", ui.transform);

        var canvas = Make("GameCanvas", null);
        var helper = canvas.AddComponent<CanvasHelper>();
        helper.MainCanvas = Make("MenuPanels", canvas.transform);
        helper.fader_img = Make("fader", canvas.transform).AddComponent<Image>();
        // The fader's Image and CanvasGroup share one object.
        helper.fader = helper.fader_img.gameObject.AddComponent<CanvasGroup>();
        // These two fields are written through Set because CanvasHelper does not expose them as
        // public fields.
        Set(helper, "messageCanvas", Group("messageCanvas", canvas.transform));
        Set(helper, "messageText", Text("messageText", canvas.transform));
        helper.RescuedSoulsCanvasGroup = Group("RescuedSouls", canvas.transform);
        helper.RescuedSoulsPanel = Make("RescuedSoulsPanel", helper.RescuedSoulsCanvasGroup.transform);
        helper.RescuedSoulsChapterTitle = Text("RescuedSoulsChapterTitle", helper.RescuedSoulsCanvasGroup.transform);
        helper.ChapterBox = Group("ChapterBox", canvas.transform);
        helper.txtChapterText = Text("txtChapterText", helper.ChapterBox.transform);
        helper.DialogBox = Group("DialogBox", canvas.transform);
        helper.MessagesBox = Group("MessagesBox", canvas.transform);
        helper.PostVolume = Make("PostVolume", canvas.transform).AddComponent<UnityEngine.Rendering.Volume>();
        helper.pnlRescuedSouls = Make("pnlRescuedSouls", canvas.transform);
        helper.breadcrumbs = Text("breadcrumbs", canvas.transform);
        helper.pnlRescuedSoulsPerChapterPrefab = Resources.Load<GameObject>("Prefabs/CanvasSouls/pnlRescuedSoulsPerChapter");
        ui.DialogBoxCanvas = Group("DialogBoxCanvas", ui.transform);
        ui.DialogBoxAnimator = ui.DialogBoxCanvas.gameObject.AddComponent<Animator>();
        ui.charNameText = Text("charNameText", ui.DialogBoxCanvas.transform);
        ui.dialogueLineText = Text("dialogueLineText", ui.DialogBoxCanvas.transform);
        var overlay = Make("OverlayTextManager", ui.transform).AddComponent<OverlayTextManager>();
        Set(overlay, "TextRight", Text("TextRight", overlay.transform));
        Set(overlay, "TextEvil", Text("TextEvil", overlay.transform));
        // The overlay has exactly two children here, TextRight and TextEvil, and each gets one
        // TextAnimatorPlayer.
        foreach (Transform text in overlay.transform)
            text.gameObject.AddComponent<Febucci.UI.TextAnimatorPlayer>();
        var momentum = Make("MomentumCamera", null).AddComponent<Cinemachine.CinemachineVirtualCamera>();
        // It starts disabled; CutsceneManager receives it as MomentumCamera.
        momentum.enabled = false;
        Make("CutsceneManager", null).AddComponent<CutsceneManager>().MomentumCamera = momentum;
        // The pause menu's screens, in SetState order: 0 pause, 1 settings, 2 controller settings.
        Transform pause = Panel("pnlPause", helper.MainCanvas.transform);
        Btn("btnResume", pause, helper.FnResumeGame);
        Btn("btnSettings", pause, () => helper.SetState(1));
        Btn("btnControls", pause, () => helper.ShowControllerSettings(2));
        // Its label is named by its dictionary key: GameController.Awake translates it by name.
        Text("lt_quit", Btn("btnQuit", pause, helper.QuitToMenu).transform, "Quit");
        // Each settings screen's back button runs helper.FnBack.
        Btn("btnBack", Panel("pnlSettings", helper.MainCanvas.transform), helper.FnBack);
        Btn("btnBack", Panel("pnlControls", helper.MainCanvas.transform), helper.FnBack);

        // This comes after the pause menu so the lt_quit label already exists when
        // GameController's Awake looks it up.
        Make("GameController", null, typeof(GameController));

        // The player's camera follows a target group that holds the player.
        var group = Make("TargetGroup", null).AddComponent<Cinemachine.CinemachineTargetGroup>();
        // The player is built in the loader scene, not in level1. It joins the group with weight 1
        // and radius 0.
        group.AddMember(BuildPlayer().transform, 1, 0);
        camManager.PlayerCam = Make("PlayerCam", null).AddComponent<Cinemachine.CinemachineVirtualCamera>();
        // PlayerCam follows the group's transform rather than the player directly.
        camManager.PlayerCam.Follow = group.transform;
    }

    /// <summary>A menu screen: a CanvasGroup whose MenuPanelManager links its buttons.</summary>
    static Transform Panel(string name, Transform parent)
    {
        return Make(name, parent, typeof(CanvasGroup), typeof(MenuPanelManager)).transform;
    }

    static Button Btn(string name, Transform parent, UnityEngine.Events.UnityAction click)
    {
        var button = Make(name, parent).AddComponent<Button>();
        // The button is returned so a caller can hang a label under it, as is done for btnQuit.
        button.onClick.AddListener(click);
        return button;
    }

    /// <summary>An inactive object that the scripts clone, as a prefab would be.</summary>
    static GameObject Template(string name, Transform parent)
    {
        var go = Make(name, parent);
        // Being inactive, the template does nothing by itself; only clones made from it take part.
        go.SetActive(false);
        return go;
    }

    public static GameObject BuildPlayer()
    {
        var player = Make("Player", null);
        // Program.Status finds the player by this tag.
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        player.transform.position = PlayerStart;
        var body = player.AddComponent<Rigidbody2D>();
        body.mass = 4;
        body.gravityScale = 4;
        // The 1 by 2 capsule is centred on the pivot. At PlayerStart (0, 1), its bottom is at y =
        // 0, exactly the top of level1's ground.
        player.AddComponent<CapsuleCollider2D>().size = new Vector2(1, 2);
        player.AddComponent<PlayerInput>();
        player.AddComponent<playerRecorder>();
        player.AddComponent<inputRecorder>();
        var character = player.AddComponent<PlatformerCharacter2D>();
        character.PlayerMat = new Material(Shader.Find("Player"));
        character.m_Anim = Make("Character", player.transform, typeof(Animator), typeof(PlayerAnimatorHelper)).GetComponent<Animator>();
        character.PlayerSoul = Make("PlayerSoul", player.transform);
        character.PlayerSoul.tag = "PlayerSoul";
        // The soul shares the player's layer, and its box is a trigger, so it detects overlaps
        // without colliding.
        character.PlayerSoul.layer = player.layer;
        character.PlayerSoul.AddComponent<BoxCollider2D>().isTrigger = true;
        character.PlayerSoul.AddComponent<soulscript>();
        character.PlayerSoulParticles = Make("PlayerSoulParticles", player.transform);
        character.PlayerSoulParticles.SetActive(false);
        character.StepPos = Make("StepPos", player.transform).transform;
        // One unit below the pivot puts StepPos at the capsule's feet, world y = 0 at the start.
        character.StepPos.localPosition = new Vector3(0, -1, 0);
        // GetMask returns an int, so it is cast to LayerMask for Set. Level1's ground is on the
        // Terrain layer, so it counts as ground.
        Set(character, "m_WhatIsGround", (LayerMask)LayerMask.GetMask("Default", "Terrain"));
        Set(character, "m_WhatCanTouch", (LayerMask)LayerMask.GetMask("Default", "Terrain"));
        character.FrictionMat = new PhysicsMaterial2D();
        character.NoFrictionMat = new PhysicsMaterial2D { friction = 0 };
        character.fxRainDrops = Make("fxRainDrops", player.transform).AddComponent<ParticleSystem>();
        // It is added after PlatformerCharacter2D because its Awake fetches that component with
        // GetComponent. In Unity, Awake runs as soon as a component is added to an active object.
        player.AddComponent<characterControllerScript>();
        var actor = player.AddComponent<actorObject>();
        actor.timerText = Text("timerText", player.transform);
        return player;
    }

    static void BuildLevel1()
    {
        var ground = Make("Ground", null);
        ground.tag = "Ground_Leaves";
        ground.layer = LayerMask.NameToLayer("Terrain");
        ground.transform.position = new Vector3(0, -0.5f, 0);
        // A box 200 wide and 1 thick, centred at y = -0.5, spans x from -100 to 100 with its top
        // face at y = 0.
        ground.AddComponent<BoxCollider2D>().size = new Vector2(200, 1);

        // The level begins inside its chapter's zone.
        var chapter = Make("Chapter1", null);
        chapter.transform.position = PlayerStart;
        var zone = chapter.AddComponent<BoxCollider2D>();
        // Centred at (0, 1), the zone covers x from -1 to 1 and y from 0 to 2, which is exactly
        // the player's capsule at spawn.
        zone.size = new Vector2(2, 2);
        zone.isTrigger = true;
        // The chapter asset comes from Resources and is null if "Chapters/1" is missing.
        chapter.AddComponent<ChapterStuff>().Chapter = Resources.Load<GameChapter>("Chapters/1");
    }
}
