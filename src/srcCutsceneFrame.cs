/*
 * One cutscene frame: a list of voice lines, each with an audio id, subtitle key, music parameter
 * and trailing delay. CutsceneManager activates it with SetFrame, which points the cutscene camera
 * at its CameraMoveTo and CameraLookAt children, then calls PlayFrame repeatedly. Each call plays
 * the next line's audio and subtitle through the manager until none remain, when it clears the
 * subtitle and returns false. VoiceOverIndex only ever increases, so a frame instance plays its
 * lines once.
 */
using DG.Tweening;
using FMOD.Studio;
using UnityEngine;

public class srcCutsceneFrame : MonoBehaviour {
    [SerializeField] private SubClass[] VoiceOver;

    public Transform CameraLookAt;
    public Transform CameraMoveTo;
    public FMODUnity.EventReference eventName;
    private int CurrentMusicParam;
    private int VoiceOverIndex;
    private EventInstance VoiceOverAudio;
    private PLAYBACK_STATE VoiceOverAudioState = PLAYBACK_STATE.STOPPED;
    private bool playing = false;
    /// <summary>
    /// Filled by play() with LOC and audio_id; for example, EN and vo_cutscene1_1 give
    /// event:/voiceover/cutscene/EN/vo_cutscene1_1.
    /// </summary>
    private string voiceoverpath = "event:/voiceover/cutscene/{0}/{1}";
    private string LOC = "EN";

    [System.Serializable]
    public class SubClass {
        public string audio_id;
        public string subtitle_id;
        public int music_parameter;
        public float delay_after_voice;
    }

    public void SetValue(int index, SubClass subClass) {
        VoiceOver[index] = subClass;
    }

    public SubClass GetValue(int index) {
        return VoiceOver[index];
    }

    // Awake, as the manager reads the lines (startMusic) as soon as it activates the frame.
    private void Awake() {
        // An empty inspector list gets one default line so PlayFrame and startMusic have an entry
        // at index 0.
        if (VoiceOver.Length == 0)
            VoiceOver = new[] { new SubClass {
                audio_id = "vo_cutscene1_1",
                subtitle_id = "Diverted by her usual burden she travels. Far, and deep.",
                music_parameter = 0
            } };
    }

    public void SetFrame() {
        transform.gameObject.SetActive(true);
        CameraLookAt = transform.Find("CameraLookAt");
        CameraMoveTo = transform.Find("CameraMoveTo");
        Singleton<CutsceneManager>.Instance.SetCameraLook(CameraMoveTo, CameraLookAt);
    }

    public void UnloadFrame() {
        if (VoiceOverAudioState != PLAYBACK_STATE.STOPPED) VoiceOverAudio.stop(STOP_MODE.IMMEDIATE);
        transform.gameObject.SetActive(false);
        Singleton<CutsceneManager>.Instance.SetCameraLook(null, null);
    }

    public void SetCamera() {
        CameraLookAt = transform.Find("CameraLookAt");
        CameraMoveTo = transform.Find("CameraMoveTo");
        foreach (var go in GameObject.FindGameObjectsWithTag("CinematicFrame")) go.SetActive(false);
        gameObject.SetActive(true);
        Singleton<CutsceneManager>.Instance.SetCameraLook(CameraMoveTo, CameraLookAt);
    }

    public bool PlayFrame() {
        if (VoiceOverIndex < VoiceOver.Length) {
            // Only the first line waits half a second, after the fade-in; later lines play
            // immediately when the manager calls Next.
            if (!playing) { playing = true; DOVirtual.DelayedCall(.5f, play); }
            else play();
            return true;
        }

        if (VoiceOverAudio.isValid()) {
            VoiceOverAudio.stop(STOP_MODE.IMMEDIATE);
            VoiceOverAudio.release();
        }

        Singleton<UIManager>.Instance.WriteSubtitle("");
        return false;
    }

    private void play() {
        Singleton<CutsceneManager>.Instance.PlayVoiceoverAudio(
            string.Format(voiceoverpath, LOC, VoiceOver[VoiceOverIndex].audio_id),
            VoiceOver[VoiceOverIndex].delay_after_voice);
        Singleton<UIManager>.Instance.WriteSubtitle(
            Singleton<LocManager>.Instance.getKeyVal(VoiceOver[VoiceOverIndex].subtitle_id));
        VoiceOverIndex++;
    }


    public void startMusic() {
        // Reads the line at the current index, so when called before any line has played it uses
        // the first line's music parameter.
        if (!eventName.IsNull)
            Singleton<AudioManager>.Instance.SetAndPlayCutsceneMusic(eventName,
                VoiceOver[VoiceOverIndex].music_parameter);
    }
}
