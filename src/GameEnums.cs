/// <summary>
/// Game-wide enumerations for activation, audio, input, player and game state, moving tracks,
/// totems and terrain, plus integer terrain constants. Members without an explicit value count up
/// from zero in declaration order. Reordering or inserting members therefore changes the numbers
/// stored or compared elsewhere.
/// </summary>
public enum ActivationBehaviour
{
    OnOff,
    IncrementalSteps,
    AlwaysOn,
    DependsOnTrigger
}

public enum AudioBus
{
    Master,
    FX,
    Music,
    VoiceOver
}

public enum AudioParameters
{
    /// <summary>
    /// None is 0, so an unset AudioParameters field means no parameter.
    /// </summary>
    None,
    Tension,
    Focus,
    Echo
}

public enum ChapterTitles
{
    Prologue,
    ARatSituation,
    ThisIsNotTheWay
}

public enum ControllerButton
{
    /// <summary>
    /// The lowercase none is 0, so any ControllerButton field left unassigned reads as none.
    /// </summary>
    none,
    DpadLeft,
    DpadRight,
    DpadUp,
    DpadDown,
    Action1,
    Action2,
    Action3,
    Action4,
    Select,
    Start,
    L1,
    L2,
    R1,
    R2
}

public enum DartSpitterActivateReaction
{
    FireAndRotate,
    FireOncePerActivation,
    Fire,
    OnOff
}

public enum GameState
{
    Play,
    Paused,
    PlayingCutscene,
    GettingTotem,
    PlayingIngameCutscene,
    Trigger
}

public enum InputActionType
{
    Idle,
    Left,
    Right,
    LookUp,
    LookDown,
    LookForward,
    Jump,
    Use,
    Action1,
    Action2
}

public enum LineOverflowMode
{
    Round,
    Shrink,
    Extend
}

public enum MovingObjectStatus
{
    Idle,
    MovingUp,
    MovingDown,
    Paused
}

public enum P_Action
{
    /// <summary>
    /// Respawning comes first, so the default P_Action value (0) is Respawning, not Idle.
    /// </summary>
    Respawning,
    Idle,
    Left,
    Right,
    Move,
    Jump,
    Use,
    Die,
    Limbo
}

public enum PlayerState
{
    /// <summary>
    /// Waiting is 0 and so is PlayerState's default value.
    /// </summary>
    Waiting,
    Playing,
    Playback,
    Respawning,
    RespawnFinished,
    GettingTotem,
    OnInGameCutscene,
    OnCutscene,
    Paused
}

public enum RelevantTags
{
    Player,
    PlayerGhost,
    Rock,
    Dart,
    PlayerSoul
}

public enum RumblePattern
{
    Constant,
    Pulse,
    Linear
}

public enum SegmentSelectionMode
{
    Random,
    RoundRobin
}

public enum SpeechType
{
    Mother,
    Evil,
    Right
}

public enum SpeedType
{
    SpeedBased,
    TimeBased
}

public enum TotemType
{
    Red,
    Blue,
    Green,
    Gold
}

public enum TrackBehaviour
{
    ReturnToDefinedPosition,
    StayWhereStops
}

public enum TrackBehaviourOnOff
{
    /// <summary>
    /// The first two names repeat TrackBehaviour with the same numbers, 0 and 1, and AlwaysOn adds
    /// 2.
    /// </summary>
    ReturnToDefinedPosition,
    StayWhereStops,
    AlwaysOn
}

public enum TrackType
{
    SingleStep,
    MultipleSteps
}

public enum TrackLoopMode
{
    NoLoop,
    BackAndForth,
    Circled
}

/// <summary>
/// The terrain a tag stands for; its number is the footstep and landing events' GroundType.
/// </summary>
public enum TerrainType
{
    Grass,
    Dirt,
    Wood,
    Stone
}

/// <summary>
/// Terrain numbers that FXManager switches on: those of TerrainType, and terrains with no effect
/// of their own.
/// </summary>
public static class TERRAINTYPE
{
    /// <summary>
    /// GRASS is taken from TerrainType, so it always equals that member's number, currently 0.
    /// </summary>
    public const int GRASS = (int)TerrainType.Grass;
    /// <summary>
    /// WATER, TRAMPOLINE and TUBE start at 4, one past Stone (3), so none of them shares a number
    /// with a current TerrainType member.
    /// </summary>
    public const int WATER = 4;
    public const int TRAMPOLINE = 5;
    public const int TUBE = 6;
}
