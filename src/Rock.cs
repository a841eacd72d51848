/*
 * Drives a pushable physics rock. Each frame it checks the ground beneath it. While its horizontal
 * speed is above a threshold, it starts an FMOD drag sound and dust particles on the side it moves
 * toward; when it slows down, it stops both. After each frame, LateUpdate holds its tilt between
 * -10 and 10 degrees. GroundCheck also parents the rock to the solid object it stands on, or
 * unparents it on trap doors and terrain, so its transform follows that object.
 */
using UnityEngine;
using FMOD.Studio;
using FMODUnity;

public class Rock : MonoBehaviour
{
    private Rigidbody2D rbody;
    private CapsuleCollider2D m_Collider2D;
    [SerializeField] private LayerMask m_WhatIsGround;

    /// <summary>
    /// GroundCheck spreads this many rays evenly across the collider's width.
    /// </summary>
    private int verticalRays = 5;
    /// <summary>
    /// One buffer is reused by every ray, so each ray keeps at most five hits and drops the rest.
    /// </summary>
    private RaycastHit2D[] hitInfos_ground = new RaycastHit2D[5];

    public float groundCheckSpace = 0.4f;

    /// <summary>
    /// The sound starts above this speed and stops below it; a speed exactly equal to it changes
    /// neither.
    /// </summary>
    public float speed_trigger = 0.8f;

    public ParticleSystem leftAnim;
    public ParticleSystem rightAnim;

    EventInstance rockSound;
    FMOD.Studio.PLAYBACK_STATE play_state;


    void Awake()
    {
        rbody = GetComponent<Rigidbody2D>();
        m_Collider2D = GetComponent<CapsuleCollider2D>();
        // The sound instance is created once, and this object releases it in OnDestroy.
        rockSound = RuntimeManager.CreateInstance("event:/sfx/object/sfx_object_rockdragging");

        RuntimeManager.AttachInstanceToGameObject(rockSound, transform, gameObject.GetComponent<Rigidbody2D>());
    }

    // Update is called once per frame
    void Update()
    {
        GroundCheck();

        // The playback state is read each frame, so start is not called again while the sound is
        // already playing.
        rockSound.getPlaybackState(out play_state);

        // Example with speed_trigger 0.8: a velocity x of -1.2 has magnitude 1.2, so a stopped
        // sound starts and the left particles play; at 0.5 a playing sound stops and both particle
        // systems stop.
        if (Mathf.Abs(rbody.velocity.x) > speed_trigger && play_state == FMOD.Studio.PLAYBACK_STATE.STOPPED)
        {
            PlaySound();

            if (rbody.velocity.x < 0)
            {
                activateParticles("left");
            }
            else if (rbody.velocity.x > 0)
            {
                activateParticles("right");
            }
        } else if(Mathf.Abs(rbody.velocity.x) < speed_trigger && play_state == FMOD.Studio.PLAYBACK_STATE.PLAYING)
        {
            StopSound();
            activateParticles("none");
        }

    }

    private void LateUpdate()
    {
        // The z rotation is read through Util.ToEulerAngles and compared with ±10. A value past
        // either bound is set back to that bound, and x and y stay as they were.
        if(Util.ToEulerAngles(rbody.transform.eulerAngles.z) > 10)
        {
            rbody.transform.eulerAngles = new Vector3(rbody.transform.eulerAngles.x, rbody.transform.eulerAngles.y, 10);

        } else if(Util.ToEulerAngles(rbody.transform.eulerAngles.z) < -10)
        {
            rbody.transform.eulerAngles = new Vector3(rbody.transform.eulerAngles.x, rbody.transform.eulerAngles.y, -10);

        }
    }

    /// <summary>
    /// Any side other than "left" or "right", such as "none", stops both systems. Starting one side
    /// does not stop the other.
    /// </summary>
    void activateParticles(string side)
    {
        switch (side)
        {
            case "left":
                actPart(leftAnim);
                break;
            case "right":
                actPart(rightAnim);
                break;
            default:
                deactPart(rightAnim);
                deactPart(leftAnim);
                break;
        }
    }

    /// <summary>
    /// Skips a missing system and plays only when it is not already playing, so repeated calls
    /// never restart it.
    /// </summary>
    void actPart(ParticleSystem part)
    {
        if (part == null) return;

        if (!part.isPlaying)
        {
            part.Play();
        }
    }

    /// <summary>
    /// Skips a missing system and stops only one that is playing.
    /// </summary>
    void deactPart(ParticleSystem part)
    {
        if (part == null) return;

        if (part.isPlaying)
        {
            part.Stop();
        }
    }

    void PlaySound()
    {
        rockSound.start();
    }

    void StopSound()
    {
        rockSound.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
    }

    /// <summary>
    /// Stops the sound at once, then releases the FMOD instance.
    /// </summary>
    void OnDestroy()
    {
        StopSound();
        rockSound.release();
    }

    public void GroundCheck()
    {
        int HitCount = 0;

        Vector3 pos = gameObject.transform.position;
        Vector3 extent = m_Collider2D.bounds.extents;

        // The bottom edge is measured from the transform's position rather than from the bounds
        // center.
        float bottomY = transform.position.y - m_Collider2D.bounds.extents.y;

        // At zero, the outer rays start exactly at the collider's left and right edges.
        float  checkerValue = 0f;

        Vector2 startRay = new Vector2(transform.position.x - m_Collider2D.bounds.extents.x + checkerValue, bottomY);
        Vector2 endRay = new Vector2(transform.position.x + m_Collider2D.bounds.extents.x - checkerValue, bottomY);
        Vector3 correctPoint = Vector3.zero;

        for (int i = 0; i < verticalRays; i++)
        {
            // With five rays, lerp is 0, 0.25, 0.5, 0.75 and 1, from the left edge to the right
            // edge.
            var lerp = (float)i / (float)(verticalRays - 1);
            Vector2 lerpin = Vector2.Lerp(startRay, endRay, lerp);

            Debug.DrawRay(lerpin, (Vector2.down * groundCheckSpace), Color.magenta);

            var Hits = Physics2D.RaycastNonAlloc(lerpin, Vector2.down, hitInfos_ground, groundCheckSpace, m_WhatIsGround);
            for (int j = 0; j < Hits; j++)
            {
                var hit = hitInfos_ground[j];

                // Trigger colliders are ignored. Because every ray runs, the last ray with a solid
                // hit sets the parent; if no ray hits, the parent stays unchanged.
                if (!hit.collider.isTrigger)
                {
                    HitCount++;
                    int gotFound = 1;
                    var pointVector = (Vector3)hit.point;

                    // Trap doors and the Terrain layer detach the rock. Any other ground makes the
                    // rock its child.
                    if (hit.transform.gameObject.tag == "TrapDoor")
                    {
                        transform.parent = null;

                    } else if(hit.transform.gameObject.layer == LayerMask.NameToLayer("Terrain"))
                    {
                        transform.parent = null;
                    }
                    else
                    {
                        transform.parent = hit.transform.gameObject.transform;
                    }

                    // gotFound is always 1 here, so each ray stops at its first solid hit.
                    if (gotFound == 1) break;
                }
            }
        }
    }

    /// <summary>
    /// Swaps the collider's shared physics material, for example to change its friction.
    /// </summary>
    public void SetMaterial(PhysicsMaterial2D FrictionMat)
    {
        m_Collider2D.sharedMaterial = FrictionMat;
    }
}
