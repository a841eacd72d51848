/*
 * Moves a 2D character through a Rigidbody2D and drives its Animator. Each frame, Update runs
 * TouchCheck, then GroundCheck, then the wet-shader fade. TouchCheck casts rays sideways and
 * GroundCheck casts rays down; their results (m_Grounded, m_OnSlope, m_TouchingWall, the touched
 * Rock, standingPlatform, PlatSpeed) are what the externally called Move and Jump act on.
 * FixedUpdate measures the real speed from the change in position and caps the fall speed. When
 * the actor is Respawning or GettingTotem, Update and FixedUpdate do nothing.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PlatformerCharacter2D : MonoBehaviour
{
	public enum P_Action
	{
		Idle,
		Jumping,
		Using
	}

	[NaughtyAttributes.Layer]
	public List<int> TouchingLayers;


	[UnityEngine.HideInInspector]
	public P_Action currentAction = P_Action.Idle;

	/// <summary>
	/// Layers hit by TouchCheck's sideways rays.
	/// </summary>
	[SerializeField] private LayerMask m_WhatCanTouch;

	/// <summary>
	/// PlayerWet is set each frame by TouchCheck from rain hits. PlayerStillWet stays true until
	/// PlayerWetFactor decays to 0.2 and is snapped to 0.
	/// </summary>
	bool PlayerWet = false;
	bool PlayerStillWet = false;
	float PlayerWetFactor;

	public GameObject PlayerSoul, PlayerSoulParticles;
	public SpriteRenderer[] PlayerSprites;
	public SpriteRenderer[] SpritesPlayerOnly;
	public SpriteRenderer[] SpritesGhostOnly;

	/// <summary>
	/// standingPlatform is the ground object the character is parented to. standingPlatformLast
	/// keeps the platform just left until the next landing.
	/// </summary>
	private GameObject standingPlatform, standingPlatformLast;
	/// <summary>
	/// Speed of a MovingPlatform under the character, or zero. Move uses it so platform carrying
	/// and input are not fully stacked.
	/// </summary>
	private Vector3 PlatSpeed = Vector3.zero;
	private Vector3 PlatLastPosition = Vector3.zero;
	public float m_MaxSpeed = 6f;
	public float m_jumpForcePerUn = 200f;

	/// <summary>
	/// Base jump force is m_jumpForcePerUn * m_jumpReach, e.g. 200 * 11 = 2200.
	/// </summary>
	public float m_jumpReach = 11f;
	bool jump_FacingRight = true;
	bool m_FacingRight = true;
	[SerializeField] private LayerMask m_WhatIsGround;
	private bool m_Grounded;                                 // Whether or not the player is grounded.
	private bool m_OnSlope;
	private bool m_TouchingWall;
	private bool m_TouchingObject;
	private float m_TouchingAngle;
	private float MaxFallSpeed = 30f;           // Maximum speed player can touch when falling.
	private float MaxClimbAngle = 45f;          // Maximum incline player can walk up.
	private Vector2 platformSpeedMod = Vector2.zero;
	/// <summary>
	/// Airborne time; a jump is still accepted while it is at most timeNotgroundedForgiveness (0.05
	/// s).
	/// </summary>
	private float timeNotgrounded = 0.0f;
	private float timeNotgroundedForgiveness = 0.05f;

	public Animator m_Anim;
	private Rigidbody2D m_Rigidbody2D;
	[UnityEngine.HideInInspector]
	private CapsuleCollider2D m_Collider2D;
	private GameController gController;
	/// <summary>
	/// Velocity measured from transform displacement per physics step, so it includes movement from
	/// a parent platform.
	/// </summary>
	private Vector3 hPlayerSpeed = Vector3.zero;

	[Range(0, 2)]
	public float wallCheckSpace = 0.4f;
	[Range(-1, 2)]
	public float groundCheckSpace = 0.4f;

	/// <summary>
	/// Number of downward rays spread evenly across the collider's base.
	/// </summary>
	private int verticalRays = 9;

	/// <summary>
	/// Each raycast keeps at most 5 hits; further hits are dropped.
	/// </summary>
	RaycastHit2D[] hitInfos_ground = new RaycastHit2D[5];
	/// <summary>
	/// TouchCheck overwrites this with 10 before use.
	/// </summary>
	int horizontalRays = 3;
	RaycastHit2D[] hitInfos_Touch = new RaycastHit2D[5];

	string ground_type = "";

	Transform Character;

	/// <summary>
	/// Holds the previous physics-step position, not a velocity.
	/// </summary>
	Vector3 charVelocity = Vector3.zero;
	Vector3 ZombieLastPosition = Vector3.zero;
	Vector3 ZombieVelocity;
	float maxVelY;
	public PhysicsMaterial2D FrictionMat;
	public PhysicsMaterial2D NoFrictionMat;

	private bool PlayerLocked = false;

	bool m_jumping = false;       // Condition for whether the player should jump.

	public float topVSpeed;

	/// <summary>
	/// Captured in Awake and reapplied every LateUpdate, so physics can never leave the character
	/// rotated.
	/// </summary>
	Quaternion rotation;

	public Transform StepPos;
	public Material PlayerMat;
	public Material GhostMat;

	public ParticleSystem fxRainDrops;
	bool RaindropsPlaying = false;
	bool dead = false;
	bool IsGhost = false;
	actorObject actor;

	public TextMeshPro txtDebug;
	public TextMeshPro txtZombie;

	private ItemActivator ItemToActivateOnLand;

	/// <summary>
	/// Disabling the collider together with going kinematic stops the body from both colliding and
	/// being pushed.
	/// </summary>
	public void SetKinematic(bool kine)
	{
		m_Collider2D.enabled = !kine;
		m_Rigidbody2D.isKinematic = kine;
	}

	public bool IsGrounded()
	{
		return m_Grounded;
	}

	public void IsDead(bool IsDead)
	{
		dead = IsDead;
	}

	public void SetGhost(bool isGhost)
	{
		IsGhost = isGhost;
		PlayerSoul.SetActive(false);
	}

	public void SetTotemPhase(int TotemPhase)
	{
		ResetVelocity();
		resetAnim();
		setAnim("totem_phase", TotemPhase);
	}

	/// <summary>
	/// Starts the shared player material fully dry.
	/// </summary>
	void Awake()
	{
		PlayerMat.SetFloat("_WetFactor", 0);

		rotation = transform.rotation;

		if (m_Anim == null)
		{
			m_Anim = GetComponent<Animator>();
		}

		m_Rigidbody2D = GetComponent<Rigidbody2D>();
		m_Collider2D = GetComponent<CapsuleCollider2D>();
		actor = GetComponent<actorObject>();
		Character = m_Anim.gameObject.transform;

		// Facing comes from the sign of the initial x scale, so an instance placed mirrored starts
		// facing left. Flip keeps this in step.
		m_FacingRight = Mathf.Sign(this.gameObject.transform.localScale.x) == 1;
	}

	bool CantMove()
	{
		return actor.currentState == PlayerState.Respawning || actor.currentState == PlayerState.GettingTotem;
	}

	// Raycasting to check if the player is grounded. 
	void Update()
	{
		if (CantMove())
		{
			return;
		}

		// On the frame of landing, GroundCheck still sees the full airtime, because the reset
		// happens only on the following frame.
		if (!m_Grounded)
		{
			timeNotgrounded += Time.deltaTime;
		}
		else
		{
			timeNotgrounded = 0;
		}

		if (!isZombie)
		{
			setAnim("vSpeed", m_Rigidbody2D.velocity.y);
		}


		// Order matters: PlayerWetCheck reads PlayerWet from TouchCheck and m_Grounded from
		// GroundCheck in this same frame.
		TouchCheck();
		GroundCheck();
		PlayerWetCheck();

	}

	void FixedUpdate()
	{
		if (CantMove())
		{
			hPlayerSpeed = Vector3.zero;
			return;
		}

		// Time.deltaTime returns the fixed step inside FixedUpdate. Moving 0.12 units in 0.02 s
		// gives 6 units/s.
		hPlayerSpeed = (this.transform.position - charVelocity) / Time.deltaTime;
		charVelocity = this.transform.position;

		if (m_Rigidbody2D.velocity.y >= maxVelY)
		{
			maxVelY = m_Rigidbody2D.velocity.y;
		}


		// Terminal velocity: a downward speed beyond 30 is clamped to -30.
		if (m_Rigidbody2D.velocity.y <= -MaxFallSpeed)
		{
			m_Rigidbody2D.velocity = new Vector2(m_Rigidbody2D.velocity.x, -MaxFallSpeed);
		}
	}

	void LateUpdate()
	{
		transform.rotation = rotation;
	}

	/// <summary>
	/// The first block sets m_jumping only when not already jumping. The second applies force
	/// whenever the character is grounded or within the grace time.
	/// </summary>
	void Jump(bool jump_trigger)
	{
		if (jump_trigger && !m_OnSlope && !m_jumping)
		{

			if ((m_Grounded) || !m_Grounded && timeNotgrounded <= timeNotgroundedForgiveness)
			{
				m_jumping = true;
			}
		}

		if (jump_trigger && !m_OnSlope)
		{
			jump_FacingRight = m_FacingRight;

			if ((m_Grounded) || !m_Grounded && timeNotgrounded <= timeNotgroundedForgiveness)
			{
				Vector2 v3Force = new Vector2(0, m_jumpForcePerUn * m_jumpReach);

				// Rising with a platform adds its speed to the reach, e.g. 200 * (11 + 2) = 2600.
				if (hPlayerSpeed.y > 0 && standingPlatform != null)
				{
					v3Force.y = m_jumpForcePerUn * (m_jumpReach + hPlayerSpeed.y);
				}
			

				setAnim("Jumping", m_jumping);

				Singleton<AudioManager>.Instance.PlayerJumpStart(transform.position);
				// Zeroing vertical velocity before AddForce makes jump height independent of the
				// current fall or rise. Horizontal velocity takes the measured speed.
				m_Rigidbody2D.velocity = new Vector2(hPlayerSpeed.x, 0);

				m_Rigidbody2D.AddForce(new Vector2(0, v3Force.y));
			}
		}
	}

	public void Spawning(bool _spawning)
	{
		resetAnim();

		if (!_spawning)
		{
			setAnim("Respawning", _spawning);

		}

		Dissolve(_spawning);

		if (!_spawning)
		{
			FXManager.Instance.PlayerRespawn(transform.position);
		}
	}

	private Rock PushableItemTouching;

	private bool playerPushing = false;
	public void Move(float move, float _look, bool jump_trigger, bool use_trigger, bool pushing)
	{
		if (actor.currentState == PlayerState.GettingTotem)
		{
			return;
		}


		playerPushing = false;
		// The rock is dragged only when the input points away from it. A rock to the right with
		// move < 0 gets the player's x velocity and zero friction, and this shows as Pulling.
		if (PushableItemTouching != null & pushing)
		{
			Rigidbody2D pRb = PushableItemTouching.GetComponent<Rigidbody2D>();

			if (this.transform.position.x < PushableItemTouching.transform.position.x && move < 0)
			{

				PushableItemTouching.SetMaterial(NoFrictionMat);
				pRb.velocity = new Vector2(m_Rigidbody2D.velocity.x, pRb.velocity.y);
				playerPushing = true;
			}
			else if (this.transform.position.x > PushableItemTouching.transform.position.x && move > 0)
			{

				PushableItemTouching.SetMaterial(NoFrictionMat);
				pRb.velocity = new Vector2(m_Rigidbody2D.velocity.x, pRb.velocity.y);
				playerPushing = true;
			}
		}
		else
		{

			playerPushing = false;
		}

		setAnim("hPlayerSpeed", Mathf.Abs(hPlayerSpeed.x) * 0.6f);

		if (playerPushing)
		{
			setAnim("Pulling", true);
			setAnim("Pushing", false);
		}
		else
		{
			setAnim("Pulling", false);
			// Pressing into a wall or rock without dragging plays the pushing animation.
			setAnim("Pushing", (m_TouchingWall || m_TouchingObject));
		}



		setAnim("hSpeed", Mathf.Abs(move));
		setAnim("Look", _look);

		if (jump_trigger)
		{
			Jump(jump_trigger);
		}

		// On a steep slope, friction is removed and input is ignored, so the character slides.
		if (m_OnSlope && m_Grounded)
		{
			setFriction(false);
			m_Rigidbody2D.velocity = new Vector2(m_Rigidbody2D.velocity.x, m_Rigidbody2D.velocity.y);
			return;
		}


		if (move != 0)
		{
			float speedThreshold = 0;
			// In the air, the stick must pass 0.7 before the character turns. This keeps small
			// inputs from flipping it, and an air flip also stops horizontal speed.
			if (!m_Grounded)
			{
				speedThreshold = 0.7f;
			}

			if (!playerPushing)
			{
				if ((move > speedThreshold && !m_FacingRight) || (move < -speedThreshold && m_FacingRight))
				{
					Flip();
				}
			}

			setFriction(false);
			Vector2 targetVelocity = new Vector2(move * m_MaxSpeed, m_Rigidbody2D.velocity.y);

			// The character is parented to the platform, so when it runs the same way the platform
			// moves, half the platform speed is taken off. With max 6 and platform x 2, move 1
			// gives 5; with platform -2, move -1 gives -5.
			if (standingPlatform != null && m_Grounded)
			{
				Vector2 pVelocity = PlatSpeed;
				if (pVelocity.x != 0 && Util.sameSign(pVelocity.x, targetVelocity.x))
				{
					if (targetVelocity.x > 0)
					{
						targetVelocity = new Vector2(move * (m_MaxSpeed - pVelocity.x / 2), m_Rigidbody2D.velocity.y);
					}
					else
					{
						targetVelocity = new Vector2(move * (m_MaxSpeed + pVelocity.x / 2), m_Rigidbody2D.velocity.y);
					}
				}
			}

			// A Static body (physics paused) keeps its velocity untouched.
			if (m_Rigidbody2D.bodyType == RigidbodyType2D.Static)
			{
				return;
			}

			m_Rigidbody2D.velocity = targetVelocity;


		}
		else
		{
			// Without input, the friction material holds the character in place on surfaces.
			setFriction(true);
		}
	}

	bool isZombie;

	/// <summary>
	/// Uses Move with no look, jump, use or push input, and writes the input, target and x position
	/// to the optional debug text.
	/// </summary>
	public void MoveZombie(float h, float target)
	{
		Move(h, 0, false, false, false);

		if (txtZombie != null)
		{
			txtZombie.text = string.Format("{0} _ {1} _ {2}", h, target, this.transform.position.x);
		}
	}

	private void CalculateVelocity()
	{

	}

	public void Use(actorObject _actor)
	{
		if (!playerPushing && !m_TouchingWall && !m_TouchingObject)
		{
			setAnim("Use");
		}


		// Finds up to 10 colliders in a box of the capsule's size at the character's position.
		// Unused array slots stay null and are skipped.
		Collider2D[] listOfColliders = new Collider2D[10];
		Physics2D.OverlapBoxNonAlloc(transform.position, m_Collider2D.size, 0, listOfColliders);

		foreach (var col in listOfColliders)
		{
			if (col == null)
			{
				continue;
			}

			switch (col.tag)
			{
				case "Momentum":
					if (!IsGhost)
					{
						col.GetComponent<ItemActivator>().activate(_actor);
					}
					break;
				// This continue moves on to the next collider, so ItemActivators only respond
				// while grounded.
				case "ItemActivator":
					if (!m_Grounded)
					{
						continue;
					}
					col.GetComponent<ItemActivator>().activate(_actor);
					break;
				case "CheckpointGhost":
					if (!IsGhost)
					{
						if (m_Grounded)
						{
							_actor.ResetCheckpointGhost(true);
						}
					}
					break;
			}			
		}

	}

	/// <summary>
	/// Casts 10 evenly spaced rays from the leading edge of the collider in the facing direction.
	/// They span extents.y / 1.5 above and below centre, and each is wallCheckSpace long.
	/// </summary>
	void TouchCheck()
	{
		float HitAngle = 0;

		Vector2 dir = m_FacingRight ? Vector2.right : Vector2.left;

		float closestFraction = Mathf.Infinity;
		int pointsHit = 0;

		horizontalRays = 10;

		float characterHeight = m_Collider2D.bounds.extents.y / 1.5f;
		float characterWidth = m_FacingRight ? this.transform.position.x + m_Collider2D.bounds.extents.x : this.transform.position.x - m_Collider2D.bounds.extents.x;
		Vector2 a = new Vector2(characterWidth, (this.transform.position.y - characterHeight));
		Vector2 b = new Vector2(characterWidth, (this.transform.position.y + characterHeight));

		bool wall = false;
		bool pushable = false;
		bool rain = false;

		Rock topush = null;

		for (int i = 0; i < horizontalRays; i++)
		{
			float percent = (float)i / (float)(horizontalRays - 1);

			Vector2 origin = Vector2.Lerp(a, b, percent);
			int hitCount = Physics2D.RaycastNonAlloc(origin, dir, this.hitInfos_Touch, wallCheckSpace, m_WhatCanTouch);
			Debug.DrawRay(origin, dir * wallCheckSpace, Color.yellow);
			for (int j = 0; j < hitCount; j++)
			{
				RaycastHit2D raycastHit2D = this.hitInfos_Touch[j];

				// Rain only wets the character and never counts as an obstacle.
				if (raycastHit2D.transform.gameObject.tag == "Rain")
				{
					rain = true;
				}
				else
				{
					HitAngle = Vector2.Angle(raycastHit2D.normal, Vector2.up); ;

					// The last Rock hit becomes the push target. Other hits with a normal at least
					// 45° from up count as walls.
					if (raycastHit2D.transform.gameObject.tag == "Rock")
					{
						pushable = true;
						topush = raycastHit2D.transform.gameObject.GetComponent<Rock>();
					}
					else if (HitAngle >= MaxClimbAngle)
					{
						wall = true;
					}

					pointsHit++;

					if (raycastHit2D.fraction < closestFraction)
					{
						closestFraction = raycastHit2D.fraction;
					}
				}
			}
		}

		// Runs every frame, so a rock is released as soon as no ray hits it.
		setTouchingObj(topush);

		PlayerWet = rain;

		m_TouchingObject = pushable;
		m_TouchingWall = wall;
		// Holds the angle of the last non-rain hit from the final ray that hit.
		m_TouchingAngle = HitAngle;
	}

	private void setTouchingObj(Rock touchingObj)
	{
		// When the touched rock changes, the previous one gets FrictionMat back. This undoes the
		// NoFrictionMat that Move gives while dragging.
		if (touchingObj != PushableItemTouching)
		{
			if (PushableItemTouching != null)
			{
				PushableItemTouching.SetMaterial(FrictionMat);
			}
			PushableItemTouching = touchingObj;
		}
	}

	public void GroundCheck()
	{
		GroundCheck(false);
	}

	/// <summary>
	/// Casts 9 rays down from the bottom edge across the collider's full width. The first ray is
	/// 1.2 times longer, e.g. 0.48 for a groundCheckSpace of 0.4. For each ray, only the first
	/// non-trigger hit is used.
	/// </summary>
	public void GroundCheck(bool IsZombie)
	{
		if (m_Grounded && topVSpeed != 0)
		{
			topVSpeed = 0;
			setAnim("vSpeed", topVSpeed);
		}

		float closestFraction = Mathf.Infinity;
		int pointsHit = 0;

		bool hit = false;
		int slopePoints = 0;

		float characterHeight = m_Collider2D.bounds.extents.y;
		float c_hPadding = 0;

		float characterWidth = this.transform.position.x;
		Vector2 a = new Vector2((characterWidth - m_Collider2D.bounds.extents.x + c_hPadding), (this.transform.position.y - characterHeight));
		Vector2 b = new Vector2((characterWidth + m_Collider2D.bounds.extents.x - c_hPadding), (this.transform.position.y - characterHeight));


		Vector3 closestPoint = Vector3.zero;

		ground_type = "";

		float groundRay = groundCheckSpace;
		for (int i = 0; i < verticalRays; i++)
		{
			if (i == 0 || (i >= verticalRays))
			{
				groundRay = groundCheckSpace * 1.2f;
			}
			else
			{
				groundRay = groundCheckSpace;
			}

			float percent = (float)i / (float)(verticalRays - 1);

			Vector2 origin = Vector2.Lerp(a, b, percent);
			Debug.DrawRay(origin, Vector2.down * groundRay, Color.magenta);
			int hitCount = Physics2D.RaycastNonAlloc(origin, Vector2.down, hitInfos_ground, groundRay, m_WhatIsGround);

			for (int hitIndex = 0; hitIndex < hitCount; hitIndex++)
			{
				RaycastHit2D hitInfo = hitInfos_ground[hitIndex];


				if (hitInfo.collider.isTrigger)
				{
					continue;
				}

				float angle = Vector2.Angle(hitInfo.normal, Vector2.up);
				// Steep surfaces tagged ItemActivator or Rock still count as ground, not slope.
				if (hitInfo.transform.gameObject.tag != "ItemActivator" && hitInfo.transform.gameObject.tag != "Rock")
				{
					if (angle > MaxClimbAngle)
					{
						slopePoints++;
					}
				}

				hit = true;
				pointsHit++;

				// Later rays overwrite earlier ones, so the rightmost hitting ray decides
				// ground_type and the parent.
				ground_type = hitInfo.collider.gameObject.tag;

				closestPoint = hitInfo.point;


				// TrapDoor objects and the Terrain layer are never parented to. Any other ground
				// becomes the parent, with PlatSpeed zero unless it has a MovingPlatform.
				if (hitInfo.transform.gameObject.tag == "TrapDoor")
				{
					this.transform.parent = null;
					standingPlatformLast = null;
					standingPlatform = null;
					PlatSpeed = Vector3.zero;
				}
				else if (hitInfo.transform.gameObject.layer == LayerMask.NameToLayer("Terrain"))
				{
					this.transform.parent = null;
					standingPlatformLast = null;
					standingPlatform = null;
					PlatSpeed = Vector3.zero;
				}
				else
				{
					this.transform.parent = hitInfo.transform.gameObject.transform;
					standingPlatform = hitInfo.transform.gameObject;
					MovingPlatform platform = standingPlatform.GetComponent<MovingPlatform>();
					PlatSpeed = platform != null ? (Vector3)platform.getSpeed() : Vector3.zero;

					PlatLastPosition = standingPlatform.transform.position;
				}

				if (hitInfo.fraction < closestFraction)
				{
					closestFraction = hitInfo.fraction;
				}

				break;
			}
		}

		if (!IsZombie)
		{
			if (m_Rigidbody2D.velocity.y >= 0.5f && pointsHit < 1)
			{
				hit = false;
			}
		}

		// On leaving the ground, the character is unparented and the platform is kept as
		// standingPlatformLast.
		if (!hit)
		{
			if (standingPlatform != null)
			{
				this.transform.parent = null;
				standingPlatformLast = standingPlatform;
				standingPlatform = null;
			}
		}

		// Acts only on changes of state. On landing, the FX use the ground tag, and a long fall
		// shakes the controller: over 3 s strongly, over 0.9 s lightly.
		if (m_Grounded != hit)
		{

			if (hit)
			{
				m_jumping = !hit;
				setAnim("Jumping", m_jumping);
				setAnim("Ground", true);
				standingPlatformLast = null;

				FXManager.Instance.PlayerJumpEnd(StepPos.position, ground_type);

				if (!IsGhost)
				{
					if (timeNotgrounded > 3)
					{
						Singleton<GameController>.Instance.ShakeController(1, 0.6f);
					}
					else if (timeNotgrounded > 0.9f)
					{
						Singleton<GameController>.Instance.ShakeController(0.5f, 0.2f);
					}
				}
			}
			else
			{
				setAnim("Ground", false);
			}

			m_Grounded = hit;
		}

		// Four or fewer of the 9 rays touching ground is treated as standing on a ledge.
		if (hit && pointsHit <= 4)
		{
			setAnim("OnLedge", true);
		}
		else {
			setAnim("OnLedge", false);
		}

		// A single steep hit is enough to mark the character as on a slope.
		m_OnSlope = slopePoints > 0;
	}

	public void resetVSpeed()
	{
		setAnim("vSpeed", 0);
		setAnim("Ground", true);
	}

	void setFriction(bool friction)
	{
		if (friction)
		{
			// Swaps the collider's sharedMaterial between the friction and no-friction materials.
			m_Collider2D.sharedMaterial = FrictionMat;
		}
		else
		{
			m_Collider2D.sharedMaterial = NoFrictionMat;
		}

	}

	void Flip()
	{
		// Switch the way the player is labelled as facing.
		if (!m_Grounded)
		{
			// Turning in the air cancels horizontal velocity.
			m_Rigidbody2D.velocity = new Vector2(0, m_Rigidbody2D.velocity.y);
		}

		m_FacingRight = !m_FacingRight;
		// Multiply the player's x local scale by -1.

		if (Character == null)
		{
			return;
		}
		// Mirrors this object's scale, which also flips its children, including the Animator
		// object.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

	public Vector2 GetPlayerSpeed()
	{
		return m_Rigidbody2D.velocity;
	}

	public void LockPlayer(bool _lockPlayer, bool _pausePhysics)
	{
		LockPlayer(_lockPlayer, _pausePhysics, false);
	}

	/// <summary>
	/// PlayerLocked is only stored here. When _pausePhysics and _resetSpeed are both true, the body
	/// is already Static, so ResetVelocity changes nothing.
	/// </summary>
	public void LockPlayer(bool _lockPlayer, bool _pausePhysics, bool _resetSpeed)
	{
		PlayerLocked = _lockPlayer;

		if (_pausePhysics)
		{
			this.m_Rigidbody2D.bodyType = RigidbodyType2D.Static;
		}
		else {
			this.m_Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
		}

		if (_resetSpeed)
		{
			ResetVelocity();
		}
	}

	public void LockPlayer(bool _lockPlayer)
	{
		PlayerLocked = _lockPlayer;
	}

	public void PausePhysics(bool _pausePhysics)
	{
		if (_pausePhysics)
		{
			this.m_Rigidbody2D.bodyType = RigidbodyType2D.Static;
		}
		else
		{
			this.m_Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
		}
	}

	public void ResetVelocity()
	{
		// Leaves a Static body's velocity alone.
		if (this.m_Rigidbody2D.bodyType == RigidbodyType2D.Static)
		{
			return;
		}
		this.m_Rigidbody2D.velocity = Vector2.zero;
		hPlayerSpeed = Vector3.zero;
	}

	/// <summary>
	/// Returns each Animator parameter set by this class to its default.
	/// </summary>
	public void resetAnim()
	{
		if (m_Anim == null)
		{
			Debug.Log("No Animator fount");
			return;
		}

		setAnim("Ground", true);
		setAnim("Jumping", false);
		setAnim("vSpeed", 0f);
		setAnim("hSpeed", 0f);
		setAnim("Pushing", false);
		setAnim("totem_phase", 0);
		setAnim("Use", false);
		setAnim("Look", 0f);
		setAnim("OnLedge", false);
	}

	/// <summary>
	/// The overloads pick trigger, bool, float or int by argument type. A missing Animator is
	/// logged instead of throwing.
	/// </summary>
	public void setAnim(string name)
	{
		if (m_Anim == null)
		{
			Debug.Log("No Animator fount");
			return;
		}
		m_Anim.SetTrigger(name);
	}
	public void setAnim(string name, bool state)
	{
		if (m_Anim == null)
		{
			Debug.Log("No Animator fount");
			return;
		}
		m_Anim.SetBool(name, state);
	}

	public void setAnim(string name, float value)
	{
		if (m_Anim == null)
		{
			Debug.Log("No Animator fount");
			return;
		}
		m_Anim.SetFloat(name, value);
	}

	public void setAnim(string name, int value)
	{
		if (m_Anim == null)
		{
			Debug.Log("No Animator fount");
			return;
		}
		m_Anim.SetInteger(name, value);
	}

	/// <summary>
	/// With clear set, the text is emptied before appending; a null textbox is ignored.
	/// </summary>
	private void setText(TextMeshProUGUI textbox, string text, bool clear)
	{
		if (textbox == null)
		{
			return;
		}

		if (clear)
		{
			textbox.text = "";
		}

		textbox.text += text;
	}
	private void setText(TextMeshProUGUI textbox, string text)
	{
		if (textbox == null)
		{
			return;
		}

		textbox.text += text;
	}

	public void setupGhost()
	{
		foreach (SpriteRenderer sprites in SpritesPlayerOnly)
		{
			sprites.enabled = false;
		}

		foreach (SpriteRenderer spriteRenderer in SpritesGhostOnly)
		{
			spriteRenderer.enabled = true;
		}

		gameObject.tag = "PlayerGhost";

		// Each ghost gets the next order from the GameController's ghost count, so ghosts draw in
		// creation order on the ghost sorting layer.
		int sortingLayer = SortingLayer.NameToID("Player Ghost 0");
		int sortingOrder = Singleton<GameController>.Instance.IncrementGhostCount();

		// The sprite object is pushed 0.1 back in z.
		Character.position = new Vector3(Character.position.x, Character.position.y, Character.position.z + 0.1f);

		foreach (SpriteRenderer spriteRenderer in PlayerSprites)
		{
			spriteRenderer.material = Resources.Load<Material>("Materials/GhostShader-mat");
			spriteRenderer.sortingLayerID = sortingLayer;
			spriteRenderer.sortingOrder = sortingOrder;
		}




	}

	public void Dissolve(bool dissolve)
	{
		PlayerSoulParticles.SetActive(dissolve);
		m_Anim.gameObject.SetActive(!dissolve);
	}

	public void PlayStep()
	{
		// An empty ground_type means the last GroundCheck found no ground, so no step sound plays.
		if (ground_type == "")
			return;

		Singleton<AudioManager>.Instance.PlayerStep(transform.position, ground_type);

	}
	public void PlayJumpStart()
	{
		Singleton<AudioManager>.Instance.PlayerJumpStart(transform.position);

	}


	public void SetPlayerWetHanging()
	{
		fxRainDrops.Play();
	}

	public void SetPlayerWet(bool wet)
	{

		if (!wet)
		{
			PlayerWet = true;
		}
		else
		{
			PlayerWet = false;
		}

		// The value ends up equal to wet. TouchCheck reassigns PlayerWet on its next run.
		PlayerWet = wet;

	}

	private void PlayerWetCheck()
	{
		if (PlayerWet)
		{
			// Wetness rises at 1 per second, so about 1 s to full.
			if (PlayerWetFactor < 1)
			{
				PlayerStillWet = true;
				PlayerWetFactor += Time.deltaTime;
				PlayerMat.SetFloat("_WetFactor", PlayerWetFactor);
			}
		}
		else
		{
			if (PlayerWetFactor > 0)
			{
				// Drying runs at a tenth of that rate and snaps to 0 at 0.2, so drying from 1
				// takes about 8 s.
				PlayerWetFactor -= Time.deltaTime / 10;

				if (PlayerWetFactor <= 0.2f)
				{
					PlayerWetFactor = 0;
					PlayerStillWet = false;
				}
				PlayerMat.SetFloat("_WetFactor", PlayerWetFactor);
			}
		}

		// Drips show only while still wet and airborne.
		if (PlayerStillWet && !m_Grounded)
		{
			TriggerRaindrops(true);
		}
		else
		{
			TriggerRaindrops(false);
		}
	}

	private void TriggerRaindrops(bool active)
	{
		// RaindropsPlaying keeps Play and Stop from being called again every frame.
		if (active && !RaindropsPlaying)
		{
			fxRainDrops.Play();
			RaindropsPlaying = true;
		}
		else if (!active && RaindropsPlaying)
		{
			fxRainDrops.Stop();
			RaindropsPlaying = false;
		}

	}

}
