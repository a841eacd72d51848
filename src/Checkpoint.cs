/*
 * Marks a checkpoint. Awake looks for a child named txtInstruction, hides it, and shows it only
 * while a Player-tagged collider is inside the trigger. Activation sets the Animator's active
 * bool, plays particles and plays a sound unless the checkpoint is silent. Deactivation first
 * resets the listed ItemActivators, then reverses the visuals. ResetGhosts can shake the camera
 * and rumble the player, reset traps, and make every PlayerGhost actor with the given player
 * number die.
 */
using Cinemachine;
using Febucci.UI.Core.Parsing;
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public ItemActivator[] ActivatorsToReset = { };
    public bool ActivateGhost = false;
    public bool ResetTraps = false;

    bool active = false;
    public ParticleSystem[] particles;
    public Animator anim;

    TMPro.TextMeshPro txtInstruction;

    public GameObject playerPos;
    public TextMesh txtDebug;

    CinemachineImpulseSource shakeSrc;

    public bool silent;

    // Use this for initialization
    void Awake()
    {
        shakeSrc = GetComponent<CinemachineImpulseSource>();

        // With no such child, Awake returns here and also skips the txtDebug step below.
        if (gameObject.transform.Find("txtInstruction") == null) return;
            txtInstruction = gameObject.transform.Find("txtInstruction").GetComponent<TMPro.TextMeshPro>();
        if (txtInstruction != null)
        {
            txtInstruction.gameObject.SetActive(false);
        }

        if (active)
        {
            if (txtDebug != null)
            {
                txtDebug.text = "";
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ResetActivators()
    {
        foreach (ItemActivator activator in ActivatorsToReset)
        {
            // Each listed activator must be assigned, since ResetState is called on every entry.
            activator.ResetState();
        }
    }

    public void ActivateCheckpoint()
    {
        if (anim != null)
        {
            anim.SetBool("active", true);
        }

        active = true;
        enableParticles(true);

        // Visuals and the active flag are set first; silent skips only the activation sound.
        if (silent) return;

        if (ActivateGhost)
        {
            Singleton<AudioManager>.Instance.CheckpointGhostActivate(this.gameObject);
        }else
        {
            Singleton<AudioManager>.Instance.CheckpointActivate(this.gameObject);
        }
    }

    public void DeactivateCheckpoint()
    {
        // Activators are reset before the visuals change, whatever ResetTraps says.
        ResetActivators();

        if (anim != null)
        {
            anim.SetBool("active", false);
        }
        enableParticles(false);
        active = false;
    }

    public void ResetGhosts(bool shake, int PlayerNum)
    {
        if (shake)
        {
            if (!silent)
            {
                // silent mutes only the reset sound; the shake and rumble below still happen.
                Singleton<AudioManager>.Instance.CheckpointGhostReset(this.transform.position);
            }
            shakeSrc.GenerateImpulse();
            // The rumble goes to GameController's active player, whatever PlayerNum is passed.
            Singleton<GameController>.Instance.ActivePlayer.Rumble(0.6f, 0.5f);
        }
        if (ResetTraps)
        {
            ResetActivators();
        }
        // Each call searches the whole scene for PlayerGhost-tagged objects; ghosts without an
        // actorObject or with another player number are left alone.
        foreach (GameObject ghost in GameObject.FindGameObjectsWithTag("PlayerGhost"))
        {
            actorObject actor;
            if (ghost.TryGetComponent<actorObject>(out actor))
                if (actor.GetPlayerNum() == PlayerNum)
                actor.Die();  
        }
    }

    void DeactivateAllCheckpoint()
    {
        // Checkpoint-tagged objects with no Checkpoint component are skipped.
        foreach (GameObject cObj in GameObject.FindGameObjectsWithTag("Checkpoint"))
        {
            Checkpoint c = cObj.GetComponent<Checkpoint>();
            if (c != null)
            {
                c.DeactivateCheckpoint();
            }
        }
    }

    void enableParticles(bool active)
    {
        if (active)
        {
            foreach (ParticleSystem p in particles)
            {
                p.Play();
            }
        }
        else
        {
            foreach (ParticleSystem p in particles)
            {
                p.Stop();
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Without the instruction child, trigger entries and exits do nothing.
        if (txtInstruction == null) return;
        if (col.tag == "Player")
        {
            txtInstruction.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (txtInstruction == null) return;

        if (col.tag == "Player")
        {
            txtInstruction.gameObject.SetActive(false);
        }
    }
}
