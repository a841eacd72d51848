/*
 * Runs a player character, or a ghost replaying one, as a state machine over currentState and
 * previousState. Update only gathers input for the current state. FixedUpdate acts on it: Playing
 * and GettingTotem move the character and record each input under the elapsed time, Playback
 * replays a recorded dictionary, Respawning glides back to the checkpoint or start, and
 * RespawnFinished copies the recording into a new ghost and starts a new life. Trigger contacts
 * with hazards, checkpoints and totems switch between these states. InitializeActor caches the
 * components, and it is called from Start, SetKinematic and playbackGhost so that those can run
 * before Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;
using NaughtyAttributes;
using System;
using UnityEngine.Playables;
using TMPro;

public class actorObject : MonoBehaviour
{

    [ReadOnly]
    public PlayableDirector director;
    /// <summary>
    /// Makes InitializeActor run its body only once, whichever caller reaches it first.
    /// </summary>
    bool ActorInitialized = false;
    playerRecorder playerInput;
    characterControllerScript objectController;
    inputRecorder inputRec;
    Rigidbody2D m_Rigidbody2D;
    CapsuleCollider2D m_Collider2D;
    [NonSerialized, HideInInspector]
    public PlatformerCharacter2D platformerController;

    /// <summary>
    /// Set only by playbackGhost. Ghosts die on hazards instead of respawning, ignore checkpoints
    /// and skip setupInput.
    /// </summary>
    bool IsGhost = false;

    [ReadOnly]
    public PlayerState currentState;
    [ReadOnly]
    public PlayerState previousState;

    /// <summary>
    /// Null until a checkpoint is touched; respawning then falls back to InitialPosition.
    /// </summary>
    private Checkpoint activeCheckpoint;

    private float distanceBetween = 3.0f;

    private Vector3 InitialPosition;
    /// <summary>
    /// Where a ghost built from the current recording will be placed, so it is kept in step with
    /// clearing the recording.
    /// </summary>
    private Vector3 GhostInitialPosition;

    /// <summary>
    /// Distance per second for MoveTowards while respawning: a point 10 units away takes one
    /// second.
    /// </summary>
    private float respawnSpeed = 10.0f;

    /// <summary>
    /// Makes the first UpdatePlayback after playbackGhost start playbackTimer again from zero.
    /// </summary>
    private bool newPlayback = false;
    /// <summary>
    /// Ensures the GhostDie coroutine is started only once per ghost.
    /// </summary>
    private bool ghostDying = false;
    private float timer = 0.0f;
    private float playbackTimer = 0.0f;
    public TextMeshProUGUI timerText;
    private bool locked = false;
    public bool IsInZombieMode = false;
    public Transform ZombieTarget;
    bool ZombieGoingRight = false;
    bool Pushing = false;
    [Button]
    private void ForceSetPlayerState()
    {
        SetPlayerState(PlayerState.Playing);
    }

    public void SetKinematic(bool kine)
    {
        // Initialising here lets platformerController be used even when this is called before
        // Start.
        InitializeActor();
        platformerController.SetKinematic(kine);
    }

    void Start()
    {
        InitializeActor();
    }

    void InitializeActor()
    {
        if (ActorInitialized)
            return;

        m_Rigidbody2D = GetComponent<Rigidbody2D>();
        m_Collider2D = GetComponent<CapsuleCollider2D>();
        platformerController = GetComponent<PlatformerCharacter2D>();
        ActorInitialized = true;
        playerInput = GetComponent<playerRecorder>();
        objectController = GetComponent<characterControllerScript>();
        inputRec = GetComponent<inputRecorder>();
        SetPlayerState(PlayerState.Playing);
        timer = 0.0f;
        playbackTimer = 0.0f;
        // For a ghost, playbackGhost has already moved the object, so this captures the ghost's
        // starting point.
        InitialPosition = transform.position;

        if (!IsGhost)
        {
            playerInput.setupInput();
        }
    }

    void Update()
    {
        // Once the cutscene director stops playing, control returns and the director is cleared so
        // this runs only once; it sits before the early return so it also works while paused.
        if (director!=null)
        {
            if(director.state != PlayState.Playing)
            {
                SetPlayerState(PlayerState.Playing);
                director = null;
                platformerController.setAnim("OnCutscene", false);
            }
        }    
        if (locked || IsInZombieMode || GameController.Instance.gamePaused)
            return;
        // Playing and Playback share one case, so both listen for key presses.
        switch (currentState)
        {
            case PlayerState.Playing:
            case PlayerState.Playback:
                playerInput.listenForKeyPresses();
                break;
            case PlayerState.OnCutscene:
                playerInput.getInputCutscene();
                break;
            case PlayerState.OnInGameCutscene:
                playerInput.getInputInGameCutscene();
                break;
        }
    }

    public void ResumePlayer()
    {
        playerInput.ResumePlayer();
    }

    void FixedUpdate()
    {
        if (locked == true)
            return;
        // Zombie mode steers toward the target's rounded x and returns before any recording or
        // playback. Example: x 3.4 against target 3.6 rounds to 3 and 4, so it walks right;
        // against 3.2 both round to 3, so it stops and snaps to the exact x.
        if (IsInZombieMode)
        {
            if (ZombieTarget != null)
            {
                float _input = 0.0f;
				if (Mathf.Round(transform.position.x) < Mathf.Round(ZombieTarget.position.x))
				{
					_input = playerInput.setInputs(1.0f);
                    platformerController.MoveZombie(_input, Mathf.Round(ZombieTarget.position.x));
                    ZombieGoingRight = true;
				}
				else if (Mathf.Round(transform.position.x) > Mathf.Round(ZombieTarget.position.x))
				{
					_input = playerInput.setInputs(-1.0f);
                    platformerController.MoveZombie(_input, Mathf.Round(ZombieTarget.position.x));
                    ZombieGoingRight = false;
				}
				else
				{
					playerInput.setInputs(0.0f);
                        platformerController.MoveZombie(0.0f, Mathf.Round(ZombieTarget.position.x));
                    transform.position = new Vector3(ZombieTarget.position.x, transform.position.y, transform.position.z);
                }
                Debug.Log(ZombieGoingRight);
            }
            return;
        }
			
        // Refreshed every physics step, before the state code below reads input.
        playerInput.IsGrounded = platformerController.IsGrounded();
        
        switch (currentState)
        {
            case PlayerState.Playing:
            case PlayerState.GettingTotem:
                UpdatePlayingOrGettingTotem();
                break;
            case PlayerState.Playback:
                UpdatePlayback();
                break;
            case PlayerState.Respawning:
                UpdateRespawning();
                break;
            case PlayerState.RespawnFinished:
                PlayerDie();
                break;
        }
    }
    
    void UpdatePlayingOrGettingTotem()
    {
        // Inside FixedUpdate deltaTime is the fixed step. The recording timer here and
        // playbackTimer both start at zero and add the same step, so they produce the same float
        // keys as long as that step stays the same.
        timer += Time.deltaTime;
        timerText.text = timer.ToString("F2");

        playerInput.getInputs();
        playerInputStruct _input = playerInput.getInputStruct();
        // Pushing latches: a press sets it, a release clears it, and it holds in between.
        if (_input.usePressed)
        {
            Pushing = true;
        }
        if (_input.useUnPressed)
        {
            Pushing = false;
        }
        // Recording happens only while the active checkpoint has ActivateGhost. During
        // GettingTotem a neutral input is stored instead, so the ghost stands still for that time.
        if (activeCheckpoint != null && activeCheckpoint.ActivateGhost)
        {
            if(currentState==PlayerState.GettingTotem)
                inputRec.addToDictionary(timer, new playerInputStruct(0f, 0f, false, false, false, false, false));
            else
                inputRec.addToDictionary(timer, _input);
        }
        
        // Order per step: inputs are handed over, movement applies the push latch, Use runs on a
        // press, then the input is cleared for the next step.
        objectController.givenInputs(_input);
        objectController.move(Pushing);
        if (_input.usePressed)
        {
            objectController.Use(this);
        }
        playerInput.resetInput();
    }

    void UpdatePlayback()
    {
        if (newPlayback)
        {
            playbackTimer = 0.0f;
            newPlayback = false;
        }
        
        playbackTimer += Time.deltaTime;
        if (timerText != null)
        {
            timerText.text = playbackTimer.ToString("F2");
        }
        
        // A time with no recorded input ends the replay. The ghost then gets moveDeadGhost each
        // step and is destroyed three seconds later.
        if (inputRec.keyExists(playbackTimer))
        {
            playerInputStruct myInputs = inputRec.getRecordedInputs(playbackTimer);
            if (myInputs.usePressed)
            {
                Pushing = true;
            }
            if (myInputs.useUnPressed)
            {
                Pushing = false;
            }
            if (myInputs.usePressed)
            {
                objectController.Use(this);
            }
            objectController.givenInputs(myInputs);
            objectController.move(Pushing);
        }
        else
        {
            objectController.moveDeadGhost();
            if (!ghostDying)
            {
                ghostDying = true;
                Debug.Log("ghost should die");
                StartCoroutine(GhostDie());
            }
        }
    }

    IEnumerator GhostDie()
    {
        yield return new WaitForSeconds(3);
        Die();
    }

    void UpdateRespawning()
    {
        timer = 0;
        if (timerText != null)
        {
            timerText.text = "0.00";
        }
        
        // Only a checkpoint tagged "Checkpoint" is the direct target. For a ghost checkpoint,
        // ActivateCheckpointGhost has already put its position into InitialPosition.
        if (activeCheckpoint != null && activeCheckpoint.tag == "Checkpoint")
        {
            transform.position = Vector3.MoveTowards(transform.position, activeCheckpoint.transform.position,
                                                     Time.deltaTime * respawnSpeed);
            // Exact equality is reached because MoveTowards returns the target itself once it is
            // within one step.
            if (transform.position == activeCheckpoint.transform.position)
            {
                SetPlayerState(PlayerState.RespawnFinished);
                InitialPosition = transform.position;
            }
        
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, InitialPosition, Time.deltaTime * respawnSpeed);
            if (transform.position == InitialPosition)
            {
                SetPlayerState(PlayerState.RespawnFinished);
            }
        }
    }
    
    public void FreezePlayerKinematic(bool _freeze)
    {
        // Unlike FreezePlayer this uses Kinematic rather than Static, and it always disables the
        // collider and clears input.
        m_Rigidbody2D.bodyType = _freeze ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        m_Collider2D.enabled = !_freeze;
        playerInput.resetInputAndSpeed();

    }

    public void FreezePlayer(bool _freeze)
    {
        FreezePlayer(_freeze, true, true);
    }
    
    public void FreezePlayer(bool _freeze, bool _resetInput)
    {
        FreezePlayer(_freeze, _resetInput, true);
    }

    /// <summary>
    /// Unfreezing always re-enables the collider, whatever _disableCollider is.
    /// </summary>
    public void FreezePlayer(bool _freeze, bool _resetInput, bool _disableCollider)
    {
        if (_freeze)
        {
            m_Rigidbody2D.bodyType = RigidbodyType2D.Static;
            if (_disableCollider)
                m_Collider2D.enabled = false;
            if (_resetInput)
                playerInput.resetInputAndSpeed();
        }
        else
        {
            m_Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            m_Collider2D.enabled = true;
            if (_resetInput)
                playerInput.resetInputAndSpeed();
        }
    }

    /// <summary>
    /// A positive phase freezes the player in GettingTotem, and zero or below restores the previous
    /// state. Several positive phases in a row keep previousState as the state from before the
    /// totem, because SetPlayerState ignores a repeat of the current state.
    /// </summary>
    public void GetTotem(int totemPhase)
    {
        if (totemPhase > 0)
        {
            SetPlayerState(PlayerState.GettingTotem);
            FreezePlayer(true);
        }
        else
        {
            SetPlayerState(previousState);
            FreezePlayer(false);
        }

        platformerController.SetTotemPhase(totemPhase);
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {
        switch (other.tag)
        {
            case "Hazard":
                // A ghost touching a hazard is destroyed at once. The player is frozen and set to
                // Respawning, and its death is counted.
                if (IsGhost)
                {
                    Die();
                }
                else
                {
                    objectController.reset();
                    playerInput.resetInputAndSpeed();
                    FreezePlayer(true);
                    platformerController.Spawning(true);
                    SetPlayerState(PlayerState.Respawning);
                    
                    FXManager.Instance.PlayerDie(transform.position);
                    GameController.Instance.NumberOfDeath++;
                    
                    playerInput.Rumble(.6f, .5f);
                    if (activeCheckpoint != null)
                    {
                        activeCheckpoint.ResetActivators();
                        
                    }
                }

                break;
            case "Checkpoint":
            case "CheckpointGhost":
                // Ghosts, and touching the checkpoint that is already active, change nothing.
                if (IsGhost||((activeCheckpoint != null) && (activeCheckpoint.gameObject == other.gameObject)))
                    break;

                if (activeCheckpoint != null)
                {
                    activeCheckpoint.DeactivateCheckpoint();
                }

                activeCheckpoint = other.gameObject.GetComponent<Checkpoint>();
                SetCheckpoint(activeCheckpoint);
                break;
            case "Totem":
                objectController.reset();
                playerInput.resetInputAndSpeed();
                GameController.Instance.GetTotem(other.gameObject.GetComponent<Totem>(), this);
                break;

        }
        
    }

    /// <summary>
    /// Starts a fresh recording at this spot: timer and history are cleared and control returns to
    /// Playing.
    /// </summary>
    void ActivateCheckpoint()
    {
        // The recording starts here, so a ghost will start here too.
        GhostInitialPosition = transform.position;
        objectController.reset();
        playerInput.resetInput();
        timer = 0.0f;
        inputRec.clearHistory();
        SetPlayerState(PlayerState.Playing);
    }

    /// <summary>
    /// Makes the ghost checkpoint the respawn point and restarts the recording, but leaves input
    /// and state as they are.
    /// </summary>
    void ActivateCheckpointGhost(Vector3 pos)
    {
        InitialPosition = pos;
        GhostInitialPosition =  transform.position;
        objectController.reset();

        timer = 0.0f;
        inputRec.clearHistory();
    }

    public void ResetCheckpointGhost(bool shake)
    {
        if (activeCheckpoint!=null)
        {
            // Ghosts are reset for this player's number only, then a new life begins where the
            // player now stands.
            activeCheckpoint.GetComponent<Checkpoint>().ResetGhosts(shake, GetComponent<playerRecorder>().PlayerNum);
            StartNewLife();   
        }
    }

    public int GetPlayerNum()
    {
        return GetComponent<playerRecorder>().PlayerNum;
    }
    
    /// <summary>
    /// A ghost is spawned only if something was recorded. Its records are copied into a new
    /// dictionary because clearHistory runs next in StartNewLife.
    /// </summary>
    void PlayerDie()
    {
        if (inputRec.getAllInputRecords().Count > 0)
        {
            Dictionary<float, playerInputStruct> tempRecords = new Dictionary<float, playerInputStruct>(inputRec.getAllInputRecords());
            GameObject playerGhost = Instantiate(Resources.Load("Prefabs/Player/PlayerGhost")) as GameObject;
            playerGhost.GetComponent<actorObject>().playbackGhost(tempRecords, GhostInitialPosition);

        }

        StartNewLife();
    }

    public void Die()
    {
        FXManager.Instance.PlayerDie(transform.position);
        Destroy(gameObject);
    }
    
    public void StartNewLife()
    {
        StartNewLife(true);
    }
    public void StartNewLife(bool resetSpeed)
    {
        // The current position becomes both the respawn point and the next ghost's start.
        InitialPosition = GhostInitialPosition = transform.position;
        FreezePlayer(false);
        objectController.reset();
        playerInput.resetInputAndSpeed();
        
        timer = 0.0f;
        inputRec.clearHistory();
        SetPlayerState(PlayerState.Playing);
        platformerController.Spawning(false);
        platformerController.Dissolve(false);
    }

    public void playbackGhost(Dictionary<float, playerInputStruct> recordInputs, Vector3 _initialPosition)
    {
        transform.position = _initialPosition;
        // A ghost before InitializeActor, so that it sets up no live input.
        IsGhost = true;
        InitializeActor();
        
        platformerController.setupGhost();

        gameObject.tag = "PlayerGhost";
        gameObject.layer = LayerMask.NameToLayer("PlayerGhost");
        newPlayback = true;
        objectController.reset();
        playerInput.resetInputAndSpeed();
        inputRec.setGhostInputRecords(recordInputs);
        m_Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
        m_Collider2D.enabled = true;
        platformerController.Spawning(false);
        platformerController.SetGhost(true);
        // Set directly rather than through SetPlayerState, so previousState keeps whatever
        // InitializeActor left.
        currentState = PlayerState.Playback;
    }
    
    public void SetCheckpoint(Checkpoint _checkpoint)
    {
        _checkpoint.ActivateCheckpoint();

        if (_checkpoint.tag == "Checkpoint")
        {
            ActivateCheckpoint();
        }
        else
        {
            ActivateCheckpointGhost(_checkpoint.transform.position);
        }
    }

    public void SetOverrideAnimation(string anim)
    {
        platformerController.setAnim(anim);
    }
    public void RemoveControlPlayer(PlayerState _state, bool OverrideAnimations)
    {
        if (OverrideAnimations)
        {
            platformerController.setAnim("OnCutscene", true);
        }
        RemoveControlPlayer(_state);
    }
    public void RemoveControlPlayer(PlayerState _state)
    {
        playerInput.resetInputAndSpeed();
        objectController.reset();
        objectController.move();

        SetPlayerState(_state);

    }
    public void GiveControlPlayer()
    {
        platformerController.setAnim("OnCutscene", false);
        SetPlayerState(previousState);
    }

    public void GiveControlPlayer(PlayerState _state)
    {
        SetPlayerState(_state);
    }
    
    /// <summary>
    /// Without an argument the current and previous states are swapped, so calling it twice
    /// restores both.
    /// </summary>
    public void SetPlayerState()
    {
        PlayerState temp = currentState;
        currentState = previousState;
        previousState = temp;
    }

    /// <summary>
    /// A repeat of the current state is ignored, so previousState is never overwritten with the
    /// same value.
    /// </summary>
    public void SetPlayerState(PlayerState newState)
    {
        if (newState == currentState)
            return;
        previousState = currentState;
        currentState = newState;

    }

    public PlayerState GetCurrentState()
    {
        return currentState;
    }

    public bool IsGrounded()
    {
        return platformerController.IsGrounded();
    }

    public void PausePhysics(bool _pausePhysics)
    {
        // Static with the collider off, in contrast to FreezePlayer, which touches input.
        m_Rigidbody2D.bodyType = _pausePhysics ? RigidbodyType2D.Static : RigidbodyType2D.Dynamic;
        m_Collider2D.enabled = !_pausePhysics;
    }

    public void SetPlayerWet(bool wet)
    {
        platformerController.SetPlayerWetHanging();
    }

    public void Rumble(float MotorForce)
    {
        // Passes a duration of 999999 to the two-argument overload; StopRumble can end it earlier.
        Rumble(MotorForce, 999999);
    }

    public void Rumble(float MotorForce, float Duration)
    {
        playerInput.Rumble(MotorForce, Duration);
    }

    public void StopRumble()
    {
        playerInput.StopRumble();
    }
}
