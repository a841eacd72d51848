/*
 * Turns player contact, use presses or timed pulses into an on/off state. It passes that state to
 * its own button, lever, cutscene and timeline components and to configured tracks, objects,
 * cannons, checkpoints and nested activators. In contact mode it keeps a list of relevant
 * colliders: the first one in switches it on, and the last one out switches it off. A sticky
 * activator stays on until ReactivateStickyActivator or the inspector toggle clears it. Text
 * bubbles show while the player stays inside, and, if grounding is required, only while grounded.
 * activateTimer switches it on and restarts a countdown; when that runs out, Update turns it off
 * unless a collider is still present.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;


/*
 ============================
 This component is designed to act as a "remote controll" for other components. 
 It can interact with different components to alter their behaviours 
 True inputs from the player, and ONLY IN THE PURPUSE THAT THIS COMPONENT WAS DESIGNED FOR.  
 */
public class ItemActivator : MonoBehaviour
{
    /// <summary>
    /// The first Update reads this, runs a full activation and then clears it. During that call it
    /// is still true, so controlObjects does not toggle nested activators.
    /// </summary>
    public bool StartActive;

    /// <summary>
    /// When true, trigger and collision events are ignored and only the parameterless activate() or
    /// activate(actorObject) toggles the state. When false, both of those return at once.
    /// </summary>
    public bool ActivateOnlyWhenPressUse;
    public bool ActivateOnlyWhenGrounded;
    /// <summary>
    /// Once active, a sticky activator ignores every activate call.
    /// </summary>
    public bool Sticky;
    public bool RotateOnDeactivate;

    //Common
    public int numberOfSteps = 1;

    /// <summary>
    /// Each entry is matched against the collider's tag by its enum name, so the names must equal
    /// the Unity tags exactly.
    /// </summary>
    public RelevantTags[] RelevantCollidersTags = { RelevantTags.Player, RelevantTags.PlayerGhost, RelevantTags.PlayerSoul };

    public TrackMover[] TracksToActivate = new TrackMover[0];

    public GameObject[] ObjectsToControl = new GameObject[0];
    public GameObject[] ObjectsToEnable = new GameObject[0];
    public GameObject[] ObjectsToDisable = new GameObject[0];
    public GameObject[] ObjectsToRotate = new GameObject[0];

    private int TimerActivation = 0;
    /// <summary>
    /// Seconds left before a timed activation ends. Each pulse resets it, so pulses closer together
    /// than TimerActivationDelay keep the activator on.
    /// </summary>
    float TimerActivationDelayCounter;
    public float TimerActivationDelay = 0.6f;

    //IsActive
    bool active = false;

    /// <summary>
    /// Colliders now touching. A collider that enters twice is listed twice, and each exit removes
    /// one entry.
    /// </summary>
    List<Collider2D> CurrentColliders = new List<Collider2D>();

    Color LineColor = Color.white;

    public ItemTextBubble[] BubbleTextToActivate = new ItemTextBubble[0];

    bool DisplayingBubble = false;

    #region PlayerEvents==================

    //TRIGGER --------------------------------------

    [Button(null, EButtonEnableMode.Playmode)]
    void ToggleActivattor()
    {
        // Clearing Sticky lets this play-mode button switch off an activator that would otherwise
        // stay locked on.
        Sticky = false;
        activate(!active);
    }


    void Update()
    {
        if (StartActive)
        {
            activate(true);
            StartActive = false;
        }
        if (TimerActivationDelayCounter > 0)
        {
            TimerActivationDelayCounter -= Time.deltaTime;

            if (TimerActivationDelayCounter <= 0)
            {
                deactivate();
            }
        }
    }

    /// <summary>
    /// Returns false only when the activator is sticky and already on, because it can no longer be
    /// used.
    /// </summary>
    bool canBubbleDisplay()
    {
        if (Sticky)
        {
            if (active)
            {
                return false;
            }
            else
                return true;
        }
        else
            return true;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (ActivateOnlyWhenPressUse) return;

        bool RelevantCollider = false;

        foreach (RelevantTags tag in RelevantCollidersTags)
        {
            if (col.tag == tag.ToString())
            {
                RelevantCollider = true;
                break;
            }
        }

        if (!RelevantCollider) return;

        // Activates only when the count goes from zero to one. Later relevant colliders just join
        // the list.
        if (CurrentColliders.Count <= 0)
            activate(true);

        CurrentColliders.Add(col);
    }

    void OnTriggerExit2D(Collider2D col)
    {
        // The bubble is hidden when the player leaves before the use-press check, so this happens
        // in every mode.
        if (col.tag == "Player")
        {
            if (canBubbleDisplay())
            {
                DisplayBubbles(false);
            }
        }

        if (ActivateOnlyWhenPressUse) return;

        bool RelevantCollider = false;

        foreach (RelevantTags tag in RelevantCollidersTags)
        {
            if (col.tag == tag.ToString())
            {
                RelevantCollider = true;
                break;
            }
        }

        if (!RelevantCollider) return;

        CurrentColliders.Remove(col);

        if (CurrentColliders.Count <= 0)
            activate(false);
    }

    /// <summary>
    /// Runs each frame while the player stays inside. DisplayingBubble ensures setActive is called
    /// only when the state changes. With ActivateOnlyWhenGrounded set, the player's collider must
    /// carry an actorObject.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        //max Optimize code. Only checking for the PLAYER and if ActivateOnlyWhenGrounded
        if (col.tag != "Player") return;

        if (canBubbleDisplay())
        {
            if(ActivateOnlyWhenGrounded)
            {
                if (col.GetComponent<actorObject>().platformerController.IsGrounded())
                {
                    if (!DisplayingBubble)
                    {
                        DisplayBubbles(true);
                    }                                      
                }
                else
                {
                    if (DisplayingBubble)
                    {
                        DisplayBubbles(false);
                    }
                }   
            }
            else
            {
                if(!DisplayingBubble)
                    DisplayBubbles(true);
            }  
        }
    }

    void DisplayBubbles(bool display)
    {
        DisplayingBubble = display;

        foreach(var bub in BubbleTextToActivate)
        {
            bub.setActive(display);
        }
    }

    /// <summary>
    /// Marks the activator as on and snaps the lever into place with no tween or sound. No other
    /// target is told.
    /// </summary>
    public void SilentStartActive()
    {
        active = true;
        
        if (TryGetComponent(out LeverController lever))
        {
            lever.activateSilent(true, true);
        }
    }

    /// <summary>
    /// Clears the on state so a sticky activator can be used again, and resets the button and lever
    /// visuals. Targets are not notified.
    /// </summary>
    public void ReactivateStickyActivator()
    {
        active = false;

        if (TryGetComponent(out ButtonController button))
        {
            button.activate(false);
        }
        if (TryGetComponent(out LeverController lever))
        {
            lever.activate(false, true);
        }
    }

    //Collision-------------------------------------
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (ActivateOnlyWhenPressUse) return;

        bool RelevantCollider = false;

        foreach (RelevantTags tag in RelevantCollidersTags)
        {
            if (collision.collider.tag == tag.ToString())
            {
                RelevantCollider = true;
                break;
            }
        }

        if (!RelevantCollider) return;

        if (CurrentColliders.Count <= 0)
            activate(true);

        CurrentColliders.Add(collision.collider);
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (ActivateOnlyWhenPressUse) return;

        bool RelevantCollider = false;

        foreach (RelevantTags tag in RelevantCollidersTags)
        {
            if (collision.collider.tag == tag.ToString())
            {
                RelevantCollider = true;
                break;
            }
        }

        if (!RelevantCollider) return;

        CurrentColliders.Remove(collision.collider);

        if (CurrentColliders.Count <= 0)
            activate(false);
    }
    #endregion

    //TRIGGER ACTIVATE

    public void activate()
    {
        if (!ActivateOnlyWhenPressUse) return;

        activate(!active);
    }

    public void activate(actorObject _player)
    {
        if (!ActivateOnlyWhenPressUse) return;

        activate(!active, _player);
    }
    public void activate(bool _active)
    {
        activate(_active, null);
    }
    
    /// <summary>
    /// The checks run in this order: sticky lock, hiding the bubble, then the grounded check, which
    /// applies only when a player is given. The cutscene loader is launched on every call, on or
    /// off, but the timeline starts only when switching on.
    /// </summary>
    public void activate(bool _active, actorObject _player)
    {
        if (active && Sticky) return;

        if (Sticky && DisplayingBubble)
            DisplayBubbles(false);

        if (ActivateOnlyWhenGrounded && _player != null && !_player.IsGrounded())
            return;     

        active = _active;

        if (TryGetComponent(out srcCutsceneLoader loader))
            loader.LaunchScene();

        if (TryGetComponent(out ButtonController button))
        {
            button.activate(_active);
        }
        if (TryGetComponent(out LeverController lever))
        {
            lever.activate(_active);
        }
        if (TryGetComponent(out srcTimelineManager timeline) && _active)
        {
            timeline.activate();
        }

        controlObjects(active, _player);

        // Enabled objects follow the state, while ObjectsToDisable below are switched off on every
        // call.
        foreach (var item in ObjectsToEnable)
            if (item != null)
            {  
                item.SetActive(active);
            }
        foreach (var item in ObjectsToDisable)
            if (item != null)
                item.SetActive(false);


        // Cannon wheels turn only on activation unless RotateOnDeactivate is set.
        if (!_active && !RotateOnDeactivate) 
            return;

        foreach (GameObject obj in ObjectsToRotate)
        {
            DartSpitter cannon = obj.GetComponent<DartSpitter>();
            if (cannon != null)
                cannon.RotateCanonExternal();
        }
    }

    /// <summary>
    /// OnOff and DependsOnTrigger tracks ignore status and flip on every call, so they change on
    /// both activation and deactivation. Example for IncrementalSteps with numberOfSteps 2:
    /// switching on adds 2 steps, and switching off removes 2.
    /// </summary>
    void controlObjects(bool status, actorObject _player)
    {
        foreach (TrackMover track in TracksToActivate)
        {
            if(track!=null)
            switch (track.activationBehaviour)
            {
                case ActivationBehaviour.AlwaysOn:
                    break;
                case ActivationBehaviour.DependsOnTrigger:
                case ActivationBehaviour.OnOff:
                    track.ToggleActive();
                    break;
                case ActivationBehaviour.IncrementalSteps:
                    if (status)
                        track.AddStep(numberOfSteps);
                    else
                        track.RemoveStep(numberOfSteps);
                    break;
            }            
        }

        foreach (GameObject gameObject in ObjectsToControl)
        {
            if (gameObject == null)
                continue;

            // The temple saves on every call, on or off.
            if (gameObject.TryGetComponent(out SaveGameTemple templeSave))
                templeSave.SaveGame();

            if (gameObject.TryGetComponent(out DartSpitter cannon))
                cannon.activate(status);         

            if (gameObject.TryGetComponent(out Checkpoint checkpoint))
            {
                // Checkpoints with ActivateGhost set are not activated here.
                if(!checkpoint.ActivateGhost)
                {
                    checkpoint.ActivateCheckpoint();
                    if (_player != null)
                        _player.SetCheckpoint(checkpoint);
                }            
            }
                

            // A nested activator toggles only if it is in use-press mode, since activate() returns
            // otherwise.
            if (gameObject.TryGetComponent(out ItemActivator items) && items != null && !StartActive)
                items.activate();
        }

    }

    /// <summary>
    /// Returns false in use-press mode so the caller knows the pulse was ignored. Example: with a
    /// 0.6 delay, a pulse at 0 s switches on, another at 0.4 s resets the countdown, and Update
    /// calls deactivate at about 1.0 s.
    /// </summary>
    public bool activateTimer(string tag)
    {
        if (ActivateOnlyWhenPressUse) return false;

        TimerActivation++;

        if (!active)
        {
            activate(true);
        }

        TimerActivationDelayCounter = TimerActivationDelay;

        return true;
    }

    /// <summary>
    /// Stays on while any tracked collider is still present.
    /// </summary>
    void deactivate()
    {
        TimerActivation--;

        if (!active) return;

        if (CurrentColliders.Count <= 0)
            activate(false);
    }

    /// <summary>
    /// Behaves like a timer expiry, including the decrement of TimerActivation.
    /// </summary>
    public void ResetState()
    {
        deactivate();
    }
}
