/*
 * Runs a cutscene on the PlayableDirector beside it and serves as the callback target for the
 * dialogue and speech track mixers. activate sets the game state, shows the letterbox and
 * optionally cuts to the camera. StartPlay then plays the director, optionally locks the player
 * and enables objects, and hooks a stopped handler that undoes those steps. A dialogue clip holds
 * the graph at speed zero, queues its lines and types them out, and PlayerPressedSkip either
 * completes a line or advances; when the queue is empty, the graph resumes.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

using DG.Tweening;
using FMODUnity;


[RequireComponent(typeof(PlayableDirector))]
public class srcTimelineManager : MonoBehaviour
{
    PlayableDirector director;

    /// <summary>
    /// When set, the player loses control for the whole play, and ending a dialogue does not put
    /// the game back into the Play state.
    /// </summary>
    public bool LockPlayerDuringWholeCutscene;

    public bool OverridePlayerAnimations;
    /// <summary>
    /// When set, this GameObject is deactivated as soon as its director stops.
    /// </summary>
    public bool PlayOnlyOnce = true;
    public bool ShowLetterBox = true;
    public bool SetCameraPositionInstantly = false;

    /// <summary>
    /// These objects are switched on when play starts. With DisableObjectsWhenCutsceneIsOver also
    /// set, they are switched off again when the director stops.
    /// </summary>
    [NaughtyAttributes.BoxGroup("ObjectsEnabler")]
    [SerializeField] bool EnableObjectsOnStartCutscene;
    [NaughtyAttributes.ShowIf(nameof(EnableObjectsOnStartCutscene))]
    [NaughtyAttributes.BoxGroup("ObjectsEnabler")]
    [SerializeField] GameObject[] ObjectsToEnable;
    [NaughtyAttributes.BoxGroup("ObjectsEnabler")]
    [NaughtyAttributes.ShowIf(nameof(EnableObjectsOnStartCutscene))]
    [SerializeField] bool DisableObjectsWhenCutsceneIsOver;

    string CharacterName = "";
    string currentSentence = "";

    /// <summary>
    /// Lines waiting to be shown. StartPlayDialogue appends to this queue and DisplayNextSentence
    /// takes from the front, so Start must have run before any dialogue clip fires.
    /// </summary>
    Queue<string> sentences;

    /// <summary>
    /// True while TypeSentence is still adding letters. PlayerPressedSkip checks it to choose
    /// between completing the line and advancing.
    /// </summary>
    bool typing;

    /// <summary>
    /// Set by SetPlayerOnRig and read by ReleasePlayerFromRig, so a release must follow a set.
    /// </summary>
    actorObject playerActor;

    void Start()
    {
        director = GetComponent<PlayableDirector>();
        sentences = new Queue<string>();
    }

    void ContinueScene()
    {
        director.Play();
    }

    public void activate()
    {
        startCutscene();
    }

    private void startCutscene()
    {
        GameController.Instance.StartInGameCutsceneState();

        if (ShowLetterBox)
            UIManager.Instance.ShowBars(250f, 0.1f);

        GameController.Instance.ActivePlayer.director = director;

        // With an instant camera cut, play begins 0.05 seconds after the cutscene camera is
        // enabled; otherwise it begins within this call.
        if (SetCameraPositionInstantly)
        {
            CutsceneManager.Instance.EnableCamera(true);
            StartCoroutine(StartWithCutToCamera());
        }
        else
        {
            StartPlay();
        }
    }

    IEnumerator StartWithCutToCamera()
    {
        yield return new WaitForSeconds(0.05f);
        StartPlay();
    }

    private void StartPlay()
    {
        director.Play();

        if (LockPlayerDuringWholeCutscene)
        {
            GameController.Instance.ActivePlayer.RemoveControlPlayer(PlayerState.OnInGameCutscene, OverridePlayerAnimations);
        }

        // Null entries in the array are skipped.
        if (EnableObjectsOnStartCutscene && ObjectsToEnable.Length > 0)
        {
            foreach (GameObject _objects in ObjectsToEnable)
            {
                if (_objects != null)
                    _objects.SetActive(true);
            }
        }

        // The handler checks which director stopped, so other directors are ignored. It is
        // removed first, so a cutscene played again still runs it once per stop.
        director.stopped -= OnPlayableDirectorStopped;
        director.stopped += OnPlayableDirectorStopped;
    }

    /// <summary>
    /// Freezes the player and checks once a frame until it is grounded. It then pauses physics,
    /// waits half a second and starts the cutscene.
    /// </summary>
    IEnumerator StartCutsceneWhenPlayerTouchGround()
    {
        GameController.Instance.ActivePlayer.FreezePlayer(true);

        while (true)
        {
            if (GameController.Instance.ActivePlayer.IsGrounded())
            {
                GameController.Instance.ActivePlayer.PausePhysics(true);
                yield return new WaitForSeconds(0.5f);
                startCutscene();
                break;
            }

            yield return null;
        }


    }

    /// <summary>
    /// Setting the root playable's speed to zero holds the timeline on this frame without stopping
    /// the director, so the stopped handler does not run; EndDialogue sets the speed back to one.
    /// The first line appears 0.5 seconds later through a DOTween delayed call.
    /// </summary>
    public void StartPlayDialogue(string _charName, string[] _dialogue)
    {
        CharacterName = _charName;

        GameController.Instance.SetPausedTimeline(this);
        GameController.Instance.SetGameState(GameState.PlayingCutscene);

        director.playableGraph.GetRootPlayable(0).SetSpeed(0);


        // New lines are added after any lines still left in the queue.
        foreach (string sentence in _dialogue)
        {
            sentences.Enqueue(sentence);
        }

        UIManager.Instance.DialogBoxAnimator.SetBool("open", true);
        UIManager.Instance.charNameText.text = "";
        UIManager.Instance.dialogueLineText.text = "";

        DOVirtual.DelayedCall(0.5f, DisplayNextSentence);
    }

    /// <summary>
    /// Writes the text by the same side rules as the two-argument overload, then plays the sound.
    /// </summary>
    public void SpeechTrigger(string TextMessage, SpeechType Type, EventReference TextAudio)
    {
        SpeechTrigger(TextMessage, Type);
        AudioManager.Instance.PlayOneShot(TextAudio);
    }

    /// <summary>
    /// Only Right and Evil write text; any other SpeechType value does nothing.
    /// </summary>
    public void SpeechTrigger(string TextMessage, SpeechType Type)
    {
        if (Type == SpeechType.Right)
            OverlayTextManager.Instance.WriteTextRight(TextMessage);
        else
        if (Type == SpeechType.Evil)
            OverlayTextManager.Instance.WriteTextEvil(TextMessage);
    }

    /// <summary>
    /// As with writing, only Right and Evil erase text.
    /// </summary>
    public void SpeechErase(SpeechType Type)
    {
        if (Type == SpeechType.Right)
            OverlayTextManager.Instance.EraseTextRight();
        else
        if (Type == SpeechType.Evil)
            OverlayTextManager.Instance.EraseTextEvil();
    }

    /// <summary>
    /// Runs after the opening delay, and on each skip press once a line is complete. An empty queue
    /// ends the dialogue instead of showing a line.
    /// </summary>
    void DisplayNextSentence()
    {
        UIManager.Instance.TogglePressSpacebarMessage(false);

        if (sentences.Count == 0)
        {
            EndDialogue();
            return;
        }

        currentSentence = sentences.Dequeue();

        // An empty CharacterName shows ??? in the name field.
        if (CharacterName.Length > 0)
            UIManager.Instance.charNameText.text = string.Format("<color=\"yellow\"> - {0} - </color>", CharacterName);
        else
            UIManager.Instance.charNameText.text = "<color=\"yellow\"> - ??? - </color>";

        // Stopping coroutines first keeps an earlier typing coroutine from adding letters to the
        // new line. It also stops every other coroutine on this component, StartWithCutToCamera
        // included.
        StopAllCoroutines();
        StartCoroutine(TypeSentence());
    }

    /// <summary>
    /// Adds one character every 0.05 seconds with a typing sound, so a 20-character line takes
    /// about one second. After the last character, it shows the continue prompt.
    /// </summary>
    IEnumerator TypeSentence()
    {
        UIManager.Instance.dialogueLineText.text = "";
        typing = true;

        foreach (char letter in currentSentence.ToCharArray())
        {
            AudioManager.Instance.PlayTextType();
            UIManager.Instance.dialogueLineText.text += letter;
            yield return new WaitForSeconds(0.05f);
        }

        UIManager.Instance.TogglePressSpacebarMessage(true);
        typing = false;
    }

    void EndDialogue()
    {
        UIManager.Instance.DialogBoxAnimator.SetBool("open", false);
        UIManager.Instance.TogglePressSpacebarMessage(false);

        // Speed one resumes the timeline from where StartPlayDialogue held it.
        director.playableGraph.GetRootPlayable(0).SetSpeed(1);

        if (!LockPlayerDuringWholeCutscene)
            GameController.Instance.SetGameState(GameState.Play);

        GameController.Instance.SetPausedTimeline(null);
    }

    /// <summary>
    /// While a line is typing, the first press shows the whole line at once; the next press moves
    /// to the following line.
    /// </summary>
    public void PlayerPressedSkip()
    {
        if (typing)
        {
            StopAllCoroutines();
            UIManager.Instance.dialogueLineText.text = currentSentence;
            typing = false;
            UIManager.Instance.TogglePressSpacebarMessage(true);
        }
        else
            DisplayNextSentence();
    }

    /// <summary>
    /// Returns early while the active scene is not loaded. Otherwise it reverses startCutscene and
    /// StartPlay for this director: it ends the cutscene state, hides the bars, turns off the cut
    /// camera and switches the objects back off.
    /// </summary>
    void OnPlayableDirectorStopped(PlayableDirector aDirector)
    {
        if (!SceneManager.GetActiveScene().isLoaded)
            return;

        if (director == aDirector)
        {
            if(PlayOnlyOnce)
                gameObject.SetActive(false);

            GameController.Instance.StopInGameCutscene(LockPlayerDuringWholeCutscene);

            if(ShowLetterBox)
                UIManager.Instance.HideBars(2);

            if (SetCameraPositionInstantly)
            {
                CutsceneManager.Instance.EnableCamera(false);
            }
            // Objects are switched off again only when both enabling and the disable option are
            // set.
            if (EnableObjectsOnStartCutscene && DisableObjectsWhenCutsceneIsOver && ObjectsToEnable.Length > 0)
            {
                foreach (GameObject _objects in ObjectsToEnable)
                {
                    if (_objects != null)
                        _objects.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Freezes the player and makes it kinematic. It then parents the player to the rig and zeroes
    /// its local x and y, keeping local z.
    /// </summary>
    public void SetPlayerOnRig(GameObject Rig)
    {
        Transform player = GameController.Instance.ActivePlayer.transform;

        playerActor = player.GetComponent<actorObject>();
        playerActor.FreezePlayer(true, true, true);
        playerActor.FreezePlayerKinematic(true);

        player.SetParent(Rig.transform);
        player.transform.localPosition = new Vector3(0, 0, player.transform.localPosition.z);
    }

    /// <summary>
    /// Unparents and unfreezes the player stored by SetPlayerOnRig, then ends the in-game cutscene
    /// with the lock flag passed as true.
    /// </summary>
    public void ReleasePlayerFromRig()
    {
        GameController.Instance.ActivePlayer.transform.SetParent(null);
        playerActor.FreezePlayer(false, false, false);
        GameController.Instance.StopInGameCutscene(true);
    }

    public void SetPlayerAnimation(string Animation)
    {
        GameController.Instance.ActivePlayer.SetOverrideAnimation(Animation);
    }

    /// <summary>
    /// Loads the scene named MainMenu, which replaces the current scene.
    /// </summary>
    public void endgame()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
