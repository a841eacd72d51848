/// <summary>
/// Holds FMOD Studio event paths as string constants, grouped as music, sound effects, ambience and
/// voiceover, so callers pass a named constant instead of a literal path. Each value must match an
/// event path in the loaded FMOD banks exactly, character for character, for the event to be found.
/// </summary>
public class AudioBook {
    // MUSIC
    public const string mus_cutscene_chapter1 = "event:/music/cutscene/mus_cutscene_chapter1";
    public const string mus_cutscene_chapter1_2 = "event:/music/cutscene/mus_cutscene_chapter1_2";

    public const string mus_gameplay_01_loop = "event:/music/gameplay/mus_gameplay_01_loop";
    public const string mus_gameplay_02_loop = "event:/music/gameplay/mus_gameplay_02_loop";
    public const string mus_gameplay_03_loop = "event:/music/gameplay/mus_gameplay_03_loop";
    public const string mus_gameplay_04_loop = "event:/music/gameplay/mus_gameplay_04_loop";
    public const string mus_gameplay_05_loop = "event:/music/gameplay/mus_gameplay_05_loop";
    public const string mus_gameplay_totem = "event:/music/gameplay/mus_gameplay_totem";

    public const string mus_menu_maintheme_loop = "event:/music/menu/mus_menu_maintheme_loop";

    // SFX
    public const string sfx_environment_rope = "event:/sfx/environment_rope/sfx_environment_rope";
    public const string sfx_environment_thunder = "event:/sfx/environment/sfx_environment_thunder";
    public const string sfx_environment_earthquake = "event:/sfx/environment/sfx_environment_earthquake";
    public const string sfx_hazard_flamethrower = "event:/sfx/hazard/sfx_hazard_flamethrower";
    public const string sfx_hazard_saw_moving = "event:/sfx/hazard/sfx_hazard_saw_moving";
    public const string sfx_hazard_saw_spining = "event:/sfx/hazard/sfx_hazard_saw_spining";
    /// <summary>
    /// The path ends in sfx_hazard_dart rather than this constant's name, so search the FMOD
    /// project by path, not by this identifier.
    /// </summary>
    public const string sfx_hazard_dart_spit = "event:/sfx/hazard/sfx_hazard_dart";

    public const string sfx_object_button_pressed = "event:/sfx/object/sfx_object_button_pressed";
    public const string sfx_object_button_released = "event:/sfx/object/sfx_object_button_released";
    public const string sfx_object_checkpoint = "event:/sfx/object/sfx_object_checkpoint";
    public const string sfx_object_checkpoint_reset = "event:/sfx/object/sfx_object_checkpoint_reset";
    public const string sfx_object_lever = "event:/sfx/object/sfx_object_lever";
    public const string sfx_object_platform = "event:/sfx/object/sfx_object_platform";
    public const string sfx_object_rockdragging = "event:/sfx/object/sfx_object_rockdragging";
    public const string sfx_object_totem_opening = "event:/sfx/object/sfx_object_totem_opening";

    public const string sfx_player_dying = "event:/sfx/player/sfx_player_dying";
    public const string sfx_player_footsteps = "event:/sfx/player/sfx_player_footsteps";
    public const string sfx_player_jump = "event:/sfx/player/sfx_player_jump";
    public const string sfx_player_fall = "event:/sfx/player/sfx_player_fall";
    public const string sfx_player_respawn = "event:/sfx/player/sfx_player_respawn";

    public const string sfx_ui_emlogo = "event:/sfx/ui/sfx_ui_emlogo";
    public const string sfx_ui_click = "event:/sfx/ui/sfx_ui_click";
    public const string sfx_ui_slide_down = "event:/sfx/ui/sfx_ui_slide_down";
    public const string sfx_ui_slide_up = "event:/sfx/ui/sfx_ui_slide_up";

    // AMBIENCE
    public const string amb_cave = "event:/soundscape/ambience/amb_cave";
    public const string amb_forest = "event:/soundscape/ambience/amb_forest";
    /// <summary>
    /// This ambience sits under the music/menu folder in FMOD, not under soundscape/ambience like
    /// the other ambience entries.
    /// </summary>
    public const string amb_menu_void = "event:/music/menu/amb_menu_void";
    public const string amb_rain = "event:/soundscape/ambience/amb_rain";

    // VOICEOVER
    public const string vo_cutscene1_1 = "event:/voiceover/cutscene/{0}/vo_cutscene1_1";
    public const string vo_cutscene1_2 = "event:/voiceover/cutscene/{0}/vo_cutscene1_2";
    public const string vo_cutscene1_3 = "event:/voiceover/cutscene/{0}/vo_cutscene1_3";
    public const string vo_cutscene1_4 = "event:/voiceover/cutscene/{0}/vo_cutscene1_4";
    public const string vo_cutscene1_5 = "event:/voiceover/cutscene/{0}/vo_cutscene1_5";
}
