/*
 * Drives audio changes from a 2D trigger or from start-up: depending on three inspector switches
 * it sets gameplay music, a soundscape and an audio global parameter through
 * AudioManager.Instance, and can undo each on exit. Start (when StartActive) and OnEnable (when
 * StartOnEnable and nothing is loaded) call activateAll, while OnTriggerEnter2D and
 * OnTriggerExit2D react only to colliders tagged with a RelevantCollidersTags entry. The loaded
 * flag is shared by the music and soundscape paths and blocks a second activation on entry until
 * an exit or a deactivation clears it.
 */
using UnityEngine;
using NaughtyAttributes;
public class MusicSetter : MonoBehaviour
{

    /// <summary>
    /// Only colliders whose tag matches one of these enum names count; both trigger handlers test
    /// against this array.
    /// </summary>
    private RelevantTags[] RelevantCollidersTags = new RelevantTags[] { RelevantTags.PlayerSoul };

    [SerializeField] private bool StartActive = false;
    [SerializeField] private bool StartOnEnable = false;
    /// <summary>
    /// Set by SetTriggerMusic and SetTriggerSoundscape to the value they were called with, and
    /// cleared on a relevant exit; the global parameter path never touches it, so a trigger with
    /// only SetGlobalParameter on is not blocked on re-entry.
    /// </summary>
    private bool loaded;
    public bool HideEditorView;
    Color LineColor = Color.white;



    [BoxGroup("Music")]
    [SerializeField] private bool SetMusic;
    [BoxGroup("Music")] [ShowIf("SetMusic")] public FMODUnity.EventReference Music;
    [BoxGroup("Music")] [ShowIf("SetMusic")] private float MusicParameterTimeToChange = 2f;
    [BoxGroup("Music")] [ShowIf("SetMusic")] public AudioParameters MusicParameterName = AudioParameters.None;
    [BoxGroup("Music")] [ShowIf("SetMusic")] public float MusicParameterVal = 0f;
    [BoxGroup("Music")] [ShowIf("SetMusic")] public bool ResetMusicOnTriggerExit = false;

    [BoxGroup("Soundscape")]
    [SerializeField] private bool SetSoundscape;
    [BoxGroup("Soundscape")] [ShowIf("SetSoundscape")] public FMODUnity.EventReference Soundscape;
    [BoxGroup("Soundscape")] [ShowIf("SetSoundscape")] private float SoundscapeParameterTimeToChange = 2f;
    [BoxGroup("Soundscape")] [ShowIf("SetSoundscape")] public AudioParameters SoundscapeParameterName = AudioParameters.None;
    [BoxGroup("Soundscape")] [ShowIf("SetSoundscape")] public float SoundscapeParameterVal = 0f;
    [BoxGroup("Soundscape")] [ShowIf("SetSoundscape")] public bool ResetSoundscapeOnTriggerExit = false;

    [BoxGroup("GlobalParameter")] public bool SetGlobalParameter;
    [BoxGroup("GlobalParameter")] [ShowIf("SetGlobalParameter")] [SerializeField] private float GlobalParameterTimeToChange = 2f;
    [BoxGroup("GlobalParameter")] [ShowIf("SetGlobalParameter")] public AudioParameters ParameterName = AudioParameters.None;
    [BoxGroup("GlobalParameter")] [ShowIf("SetGlobalParameter")] public float ParameterVal = 0f;
    [BoxGroup("GlobalParameter")] [ShowIf("SetGlobalParameter")] [SerializeField] private bool ResetGlobalParameterOnTriggerExit = false;
    /// <summary>
    /// Keeps what SetGlobalParameter returned when the parameter was set, so deactivation can pass
    /// it back as the value.
    /// </summary>
    private float GlobalParameterPreviousValue;



    private void Start()
    {
        if (StartActive)
        {
            activateAll();
        }
    }

    void activateAll()
    {
        if (SetMusic)
        {
            SetTriggerMusic(true); 
        }
        if (SetSoundscape)
        {
            SetTriggerSoundscape(true);
        }
        if (SetGlobalParameter)
        {
            TriggerSetGlobalParameter(true);
        }
    }

    private void OnEnable()
    {
        if (StartOnEnable)
        {
            if (!loaded)
                activateAll();
        }
    }

    /// <summary>
    /// With active true it sets the parameter only when a name other than None is chosen; with
    /// false it sends the stored previous value under the chosen name.
    /// </summary>
    public void TriggerSetGlobalParameter(bool active)
    {
        if (active)
        {
            if (ParameterName != AudioParameters.None)
            {
                GlobalParameterPreviousValue = AudioManager.Instance.SetGlobalParameter(ParameterName.ToString(), ParameterVal, GlobalParameterTimeToChange);
            }
        }
        else
        {
            AudioManager.Instance.SetGlobalParameter(ParameterName.ToString(), GlobalParameterPreviousValue, GlobalParameterTimeToChange);
        }


    }

    /// <summary>
    /// Records active in loaded before acting, so a call with false also re-opens the trigger for
    /// the next entry.
    /// </summary>
    public void SetTriggerMusic(bool active)
    {
        loaded = active;

        if (active)
        {
            AudioManager.Instance.SetAndPlayGameplayMusic(Music, MusicParameterName.ToString(), MusicParameterVal, MusicParameterTimeToChange);
        }
        else
        {
            AudioManager.Instance.SetAndPlayPreviousGameplayMusic();
        }
    }

    public void SetTriggerSoundscape(bool active)
    {
        loaded = active;

        if (active)
        {
            AudioManager.Instance.SetAndPlaySoundscape(Soundscape, SoundscapeParameterName.ToString(), SoundscapeParameterVal, SoundscapeParameterTimeToChange);
        }
        else
        {
            AudioManager.Instance.SetAndPlayPreviousSoundscape();
        }
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (!SetMusic & !SetSoundscape & !SetGlobalParameter)
        {
            return;
        }
        if (!Util.ColliderHasPermission(col.tag,RelevantCollidersTags))
        {
            return;
        }
        // A second relevant collider entering before an exit does not restart the music or
        // soundscape.
        if (loaded)
        {
            return;
        }


        if (SetMusic)
        {
            SetTriggerMusic(true);
        }

        if (SetSoundscape)
        {
            SetTriggerSoundscape(true);
        }
        if (SetGlobalParameter)
        {
            TriggerSetGlobalParameter(true);
        }
    }
    private void OnTriggerExit2D(Collider2D col)
    {
        if (!SetMusic & !SetSoundscape & !SetGlobalParameter)
        {
            return;
        }
        bool valid = false;
        // Compares the collider tag with each enum name as a string; any match makes the exit
        // count.
        foreach (RelevantTags tag in RelevantCollidersTags)
        {
            if (col.tag == tag.ToString())
            {
                valid = true;
                break;
            }
        }
        if (!valid)
        {
            return;
        }

        // Cleared on every relevant exit, even when no reset flag is on, so the next entry can
        // apply the audio again.
        loaded = false;

        if (SetMusic)
        {
            if (ResetMusicOnTriggerExit)
            {
                SetTriggerMusic(false); 
            }
        }

        if (SetSoundscape)
        {
            if (ResetSoundscapeOnTriggerExit)
            {
                SetTriggerSoundscape(false); 
            }
        }
        if (SetGlobalParameter)
        {
            if (ResetGlobalParameterOnTriggerExit)
            {
                TriggerSetGlobalParameter(false);

            }
        }
    }
}
