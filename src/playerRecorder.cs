/*
 * Turns one player's Input System actions into smoothed input values. setupInput must run first:
 * it creates the action map, enables gameplay actions and subscribes callbacks that latch the jump
 * and use flags, which are cleared instead while a cutscene state blocks movement. getInputs ramps
 * the horizontal value h and the look value toward ±1 at fixed rates, then copies them into the
 * snapshot that getInputStruct returns until resetInput clears it. Update caches the game state
 * and times out gamepad rumble.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class playerRecorder : MonoBehaviour
{
    public int PlayerNum;
    [HideInInspector] public bool IsGrounded = true;

    /// <summary>
    /// At 3 per second, h goes from 0 to full in about a third of a second. DontMove brakes at
    /// twice this rate.
    /// </summary>
    private float acelSpeed = 3f;
    /// <summary>
    /// At 2 per second, the look value goes from centered to full in half a second.
    /// </summary>
    private float lookacelSpeed = 2f;

    private float horizontalValue;
    private float verticalValue;
    private bool jumpPressed;
    private bool usePressed;
    private bool useUnPressed;
    private bool action1Pressed;
    private bool action2Pressed;

    private PlayerInput playerInput;
    private PlayerInputActions playerInputActions;

    /// <summary>
    /// h and _Look carry over between frames. horizontalValue and verticalValue are the copies that
    /// callers read.
    /// </summary>
    private float h;
    private float _Look;

    private bool shaking = false;
    private float shakingDuration = 0f;

    /// <summary>
    /// Refreshed in Update. The input callbacks read it through CantMove, so they see the state
    /// from the last Update.
    /// </summary>
    private GameState currState;

    public void setupInput()
    {
        playerInput = GetComponent<PlayerInput>();
        
        // Returns before creating any actions when no PlayerInput component is attached.
        if (playerInput == null) return;

        playerInputActions = new PlayerInputActions();
        playerInputActions.Player.Enable();
        playerInputActions.UI.Disable();
        
        // Jump latches on performed. Use has separate press and release flags, set on started and
        // on canceled.
        playerInputActions.Player.Jump.performed += Jump_performed;
        playerInputActions.Player.Use.started += Use_started;
        playerInputActions.Player.Use.canceled += Use_canceled;
        playerInputActions.Player.Menu.performed += Menu_performed;

        // Losing the input device pauses the game.
        playerInput.onDeviceLost += PlayerInput_onDeviceLost;
    }

    /// <summary>
    /// Movement is blocked only in the two cutscene states.
    /// </summary>
    private bool CantMove()
    {
        if(currState == GameState.PlayingCutscene || currState == GameState.PlayingIngameCutscene)
        {
            return true;
        }
        
        return false;
    }


    private void PlayerInput_onDeviceLost(PlayerInput obj)
    {
        GameController.Instance.PauseGame();
    }

    private void Menu_performed(InputAction.CallbackContext obj)
    {
        // Menu can only pause the game; it never unpauses it.
        if(GameController.Instance.gamePaused) return;
        
        GameController.Instance.PauseGame();
    }

    private void Use_canceled(InputAction.CallbackContext obj)
    {
        if(CantMove())
        {
            useUnPressed = false;
        } else
        {
            useUnPressed = true;
        }
       
    }

    private void Use_started(InputAction.CallbackContext obj)
    {
       if(CantMove())
        {
            usePressed = false;
        } else
        {
            usePressed = true;
        }

    }

    private void Jump_performed(InputAction.CallbackContext obj)
    {

        // This reads the state fresh. During PlayingCutscene the cutscene is skipped and execution
        // still reaches jumpPressed = true. During PlayingIngameCutscene the flag is cleared and
        // the method returns.
        if(GameController.Instance.GetCurrentGameState() == GameState.PlayingCutscene)
        {
            GameController.Instance.SkipCutscene();
        } else if (CantMove())
        {
            jumpPressed = false;
            return;
        }

        jumpPressed = true;
    }

    public void listenForKeyPresses()
    {
    }

    /// <summary>
    /// Restores the same action-map setup that setupInput applies.
    /// </summary>
    public void ResumePlayer()
    {
        playerInputActions.Player.Enable();
        playerInputActions.UI.Disable();
    }

    public void getInputCutscene()
    {    
    }

    public void getInputInGameCutscene()
    {
    }

    public void getInputs()
    {
        //do the keyhold now
        Vector2 _input;
        // During cutscenes the input reads as zero, so h eases down through DontMove.
        if (CantMove())
        {
            _input = Vector2.zero;
        }
        else
        {
            _input = playerInputActions.Player.MoveHorizontal.ReadValue<Vector2>(); ;
        }

        var x = _input.x;

        // Only full deflection counts as moving. A stick at x = 0.7 falls through to DontMove.
        if (x >= 1f)
        {
            MoveRight();

        } else if(x <= -1f)
        {
            MoveLeft();

        } else
        {
            DontMove();
        }

        var y = _input.y;

        // Look needs more than 0.9 on either side; anything between -0.9 and 0.9 eases back to
        // center.
        if(y > 0.9f)
        {
            LookUp();
        } else if(y < -0.9f)
        {
            LookDown();
        } else
        {
            LookForward();
        }

        // Only these copies reach getInputStruct.
        horizontalValue = h;
        verticalValue = _Look;
    }

    /// <summary>
    /// Uses the same thresholds as getInputs, but the middle case zeroes h at once instead of
    /// braking, and the method returns the new h.
    /// </summary>
    public float setInputs(float x)
    {
        if(x >= 1f)
        {
            MoveRight();

        } else if(x <= -1f)
        {
            MoveLeft();

        } else
        {
            h = 0f;
        }

        return h;
    }

    void DontMove()
    {
        // In the air, h keeps its value; braking happens only on the ground.
        if (!IsGrounded) return;


        if (h > 0)
        {
            // At 60 frames per second each frame removes 0.1. For example, h = 0.05 would become
            // -0.05, so it is clamped to 0.
            h -= Time.deltaTime * (acelSpeed * 2f);

            if(h < 0)
            {
                h = 0;
                return;
            }
        } else if(h < 0)
        {
            h += Time.deltaTime * (acelSpeed * 2f);

            if(h > 0)
            {
                h = 0;
            }
        }
    }

    void MoveRight()
    {
        // Pushing right while h is negative snaps h to 0 for this frame, and the ramp starts on
        // the next frame.
        if(h < 0)
        {
            h = 0;
            return;
        }

        if(h >= 1)
        {
            h = 1 ;
            return;
        }

        // With deltaTime 0.02, h gains 0.06 per frame and reaches 1 after about 17 frames.
        h += Time.deltaTime * acelSpeed;

        if(h >= 1)
        {
            h = 1;
        }
    }

    void MoveLeft()
    {
        if(h > 0)
        {
            h = 0;
            return;
        }

        if (h <= -1)
        {
            h = -1;
            return;
        }

        h -= Time.deltaTime * acelSpeed;

        if(h <= -1)
        {
            h = -1;
        }

    }

    void LookForward()
    {
        // Eases back toward 0 at the look rate and clamps any overshoot to exactly 0.
        if(_Look > 0)
        {
            _Look -= Time.deltaTime * lookacelSpeed;

            if(_Look < 0)
            {
                _Look = 0;
                return;
            }
        } else if(_Look < 0)
        {
            _Look += Time.deltaTime * lookacelSpeed;

            if(_Look > 0)
            {
                _Look = 0;
            }
        }
    }

    void LookUp()
    {
        // Unlike MoveRight, there is no snap from the opposite side: -1 climbs gradually through
        // 0.
        _Look += Time.deltaTime * lookacelSpeed;

        if(_Look >= 1)
        {
            _Look = 1;
        }
    }

    void LookDown()
    {
        _Look -= Time.deltaTime * lookacelSpeed;

        if(_Look <= -1)
        {
            _Look = -1;
        }
    }

    /// <summary>
    /// Returns the snapshot and latched flags, not h and _Look directly.
    /// </summary>
    public playerInputStruct getInputStruct()
    {
        return new playerInputStruct(
            horizontalValue,
            verticalValue,
            jumpPressed,
            usePressed,
            useUnPressed,
            action1Pressed,
            action2Pressed
        );
    }

    /// <summary>
    /// Clears the snapshot and the flags but keeps h and _Look, so the next getInputs continues its
    /// ramp.
    /// </summary>
    public void resetInput()
    {
        horizontalValue = 0;
        verticalValue = 0;
        jumpPressed = false;
        usePressed = false;
        useUnPressed = false;
        action1Pressed = false;
        action2Pressed = false;
    }

    /// <summary>
    /// Full reset: zeroes the ramps, restores the acceleration to 3 and marks the player grounded.
    /// </summary>
    public void resetInputAndSpeed()
    {
        h = 0;
        _Look = 0;
        acelSpeed = 3;
        IsGrounded = true;
        resetInput();
    }

    public void Rumble(float force, float duration)
    {
        if(Gamepad.current == null)
        {
            return;
        }

        // A new request overrides an active rumble only if it lasts longer. Force 1 drives the
        // low-frequency motor at 0.5 and the high-frequency motor at 1.
        if(!shaking || duration > shakingDuration)
        {
            shaking = true;
            shakingDuration = duration;
            Gamepad.current.SetMotorSpeeds(force / 2f, force);
        }
    }

    public void StopRumble()
    {
        // Only clears the flag; the next Update with a gamepad present sets the motors to zero.
        shaking = false;
    }

    public void Update()
    {
        currState = GameController.Instance.GetCurrentGameState();

        if(Gamepad.current != null)
        {
            // Counts the duration down. Once it reaches zero, or rumble is not active, the motors
            // are set to zero every frame.
            if(shaking && shakingDuration > 0)
            {
                shakingDuration -= Time.deltaTime;

            } else
            {
                Gamepad.current.SetMotorSpeeds(0, 0);
                shaking = false;
            }
        }
    }
}
