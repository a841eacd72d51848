/*
 * Plays a cutscene built from frame prefabs. LoadScenes instantiates each as an inactive child,
 * fades to black and starts the first frame's music; SetupCutscene then enables the cutscene
 * camera and bars, and PlayNextFrame shows frames one at a time. Frames play voice lines through
 * PlayVoiceoverAudio, Update waits for each to stop, and Next either plays the frame's next line
 * or fades to the following frame. After the last frame, CutsceneEnd destroys the instances,
 * returns the game to Play and fades back in.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using DG.Tweening;
using FMOD.Studio;
using UnityEngine;
using UnityEngine.Events;
using FMODUnity;

public class CutsceneManager : Singleton<CutsceneManager> {
    private enum CutsceneManagerStatus {
        Idle,
        Loading,
        FinishedLoading,
        PlayingCutscene,
        Fading,
        Finished
    }

    private CutsceneManagerStatus status;

    /// <summary>
    /// Filled in prefab order by LoadScene and emptied in CutsceneEnd; currentFrame starts at -1 so
    /// the first PlayNextFrame lands on index 0.
    /// </summary>
    private List<srcCutsceneFrame> LoadedScenes = new List<srcCutsceneFrame>();
    private srcCutsceneFrame CurrentFrameLoaded = null;
    private int currentFrame;
    public void Awake() {
        status = CutsceneManagerStatus.Idle;
    }

    private EventReference CutsceneMusic;
    private EventInstance VoiceOverAudioInstance;
    private PLAYBACK_STATE VoiceOverAudioInstanceState = PLAYBACK_STATE.STOPPED;
    private bool VoiceOverPlaying = false;
    public CinemachineVirtualCamera MomentumCamera;
    /// <summary>
    /// Seconds to wait after the current line stops before Next runs; set by PlayVoiceoverAudio and
    /// cleared by Next.
    /// </summary>
    private float delayAfterVoice = 0;

    // Update is called once per frame
    private void Update() {
        if (VoiceOverPlaying) {
            VoiceOverAudioInstance.getPlaybackState(out VoiceOverAudioInstanceState);
            if (VoiceOverAudioInstanceState == PLAYBACK_STATE.STOPPED) {
                VoiceOverAudioInstance.release();
                VoiceOverPlaying = false;
                // The subtitle is cleared at once so it doesn't linger through the pause; a delay
                // of 1.5 calls Next 1.5 seconds later.
                if (delayAfterVoice > 0) // if we force a delay between frames we force a delay.
                {
                    Singleton<UIManager>.Instance.WriteSubtitle("");
                    DOVirtual.DelayedCall(delayAfterVoice, Next);
                }
                else Next();
            }
        }
    }

    private void LoadScene(GameObject _scene) {
        var g = Instantiate(_scene);
        if (g != null) {
            LoadedScenes.Add(g.GetComponent<srcCutsceneFrame>());
            g.SetActive(false);
            g.transform.parent = transform;
            g.transform.localPosition = Vector3.zero;
        }
    }

    public void LoadScenes(GameObject[] _scenes) {
        currentFrame = -1;
        status = CutsceneManagerStatus.Loading;
        for (var i = 0; i < _scenes.Length; ++i) {
            if (i == 0) CutsceneMusic = _scenes[i].GetComponent<srcCutsceneFrame>().eventName;

            LoadScene(_scenes[i]);
            if (i + 1 >= _scenes.Length) status = CutsceneManagerStatus.FinishedLoading;
        }


        //Fade Scene
        if (LoadedScenes.Count > 0) {
            // SetupCutscene waits for the fade to black so the camera switch happens while the
            // screen is covered.
            Singleton<UIManager>.Instance.fader_img.DOFade(1, 1).OnComplete(SetupCutscene);
            status = CutsceneManagerStatus.Fading;
            LoadedScenes[0].startMusic();
        }
    }

    private void SetupCutscene() {
        MomentumCamera.enabled = true;
        Singleton<UIManager>.Instance.ShowBars(250f, 0.1f);
        //start playing the scenes
        DOVirtual.DelayedCall(2f, PlayNextFrame);
    }

    public void PlayNextFrame() {
        if (CurrentFrameLoaded != null) CurrentFrameLoaded.UnloadFrame();

        currentFrame++;
        // Requires another loaded frame; Next checks currentFrame + 1 < LoadedScenes.Count before
        // scheduling this.
        CurrentFrameLoaded = LoadedScenes[currentFrame];
        CurrentFrameLoaded.SetFrame();
        CurrentFrameLoaded.startMusic();
        Singleton<UIManager>.Instance.fader_img.DOFade(0, 2).SetEase(Ease.InOutSine).OnComplete(PlayFrame);
    }

    public void SetCameraLook(Transform MoveTo, Transform LookAt)
    {
        MomentumCamera.LookAt = LookAt;
        MomentumCamera.Follow = MoveTo;
    }

    private void PlayFrame() {
        status = CutsceneManagerStatus.PlayingCutscene;
        CurrentFrameLoaded.PlayFrame();
    }

    private void Next() {
        delayAfterVoice = 0; // reseting the delay
        // PlayFrame returns false once the frame has no lines left, the cue to fade to the next
        // frame or to the end.
        if (!CurrentFrameLoaded.PlayFrame()) {
            status = CutsceneManagerStatus.Fading;
            if (currentFrame + 1 < LoadedScenes.Count)
                Singleton<UIManager>.Instance.fader_img.DOFade(1, 1).OnComplete(PlayNextFrame);
            else
                Singleton<UIManager>.Instance.fader_img.DOFade(1, 1).OnComplete(CutsceneEnd);
        }
    }

    private bool skipped;

    public void Skip() {
        // Ignored unless a frame is playing, so presses during loading or fades do nothing.
        if (status != CutsceneManagerStatus.PlayingCutscene) return;
        if (VoiceOverAudioInstance.isValid()) {
            VoiceOverAudioInstance.getPlaybackState(out VoiceOverAudioInstanceState);
            if (VoiceOverAudioInstanceState != PLAYBACK_STATE.STOPPED) {
                VoiceOverAudioInstance.stop(STOP_MODE.IMMEDIATE);
                VoiceOverAudioInstance.release();
                VoiceOverPlaying = false;
            }

            Next();
        }

        skipped = true;
    }

    public void Cancel() {
        // A currentFrame past the last index fails Next's frame check, so once the current frame
        // has no lines left it fades to CutsceneEnd; if lines remain, Next plays the next one.
        currentFrame = LoadedScenes.Count;
        Next();
    }

    private void CutsceneEnd() {
        status = CutsceneManagerStatus.Finished;

        CurrentFrameLoaded.UnloadFrame();
        currentFrame = -1;
        CurrentFrameLoaded = null;
        LoadedScenes.Clear();
        // Removes the frame instances LoadScene parented here, so the next LoadScenes starts
        // empty.
        foreach (Transform child in transform) Destroy(child.gameObject);

        Singleton<GameController>.Instance.SetGameState(GameState.Play);
        MomentumCamera.enabled = false;
        Singleton<UIManager>.Instance.HideBars(0.1f);
        Singleton<UIManager>.Instance.fader_img.DOFade(0, 1).SetEase(Ease.InSine).OnComplete(CutsceneEndAfterFade);
        Singleton<AudioManager>.Instance.StopCutsceneMusic();
    }

    private void CutsceneEndAfterFade() {
        Singleton<GameController>.Instance.SetCutsceneState(false);
    }

    #region VOICEOVERS

    public void PlayVoiceoverAudio(string path, float _delayAfterVoice) {
        // Reset first so a line with no delay, zero or negative, never inherits the previous one.
        delayAfterVoice = 0;
        if (_delayAfterVoice > 0) delayAfterVoice = _delayAfterVoice;
        if (VoiceOverAudioInstance.isValid()) {
            VoiceOverAudioInstance.getPlaybackState(out VoiceOverAudioInstanceState);
            // A line still sounding is cut off and released before the handle is replaced, so it
            // doesn't play under the new one.
            if (VoiceOverAudioInstanceState != PLAYBACK_STATE.STOPPED) {
                VoiceOverAudioInstance.stop(STOP_MODE.IMMEDIATE);
                VoiceOverAudioInstance.release();
            }
        }

        VoiceOverAudioInstance = RuntimeManager.CreateInstance(path);
        VoiceOverAudioInstance.start();
        VoiceOverPlaying = true;
    }

    #endregion

    public void EnableCamera(bool enable) {
        MomentumCamera.enabled = enable;
    }
}
