/*
 * Keeps an object attached to the ground it stands on: every frame GroundCheck casts five short
 * downward rays across the bottom of its capsule collider against the m_WhatIsGround layers,
 * parents the object to each non-TrapDoor hit, and unparents it when the check ends ungrounded.
 */
using UnityEngine;

public class objGrounder : MonoBehaviour
{
    private CapsuleCollider2D m_Collider2D;
    [SerializeField]
    private LayerMask m_WhatIsGround;
    private float groundCheckSpace = 0.1f;

    private float smallestFraction = Mathf.Infinity;

    readonly int verticalRays = 5;

    RaycastHit2D[] hitInfos_ground = new RaycastHit2D[5];

    bool grounded = false;

    Vector2 startPoint;
    Vector2 endPoint;

    float extremity_collider_y;
    void Start()
    {
        m_Collider2D = GetComponent<CapsuleCollider2D>();
        // The ray line is captured once at Start relative to the object; each check casts it from
        // where the object is then.
        extremity_collider_y = -m_Collider2D.bounds.extents.y;
        startPoint = new Vector2(-m_Collider2D.bounds.extents.x, extremity_collider_y);
        endPoint = new Vector2(m_Collider2D.bounds.extents.x, extremity_collider_y);
    }

    void Update()
    {
        GroundCheck();
    }

    public void GroundCheck()
    {
        smallestFraction = Mathf.Infinity;
        grounded = false;

        for (int i = 0; i < verticalRays; i++)
        {
            // Spreads the rays evenly from startPoint to endPoint: with five rays lerp takes 0,
            // 0.25, 0.5, 0.75 and 1.
            float lerp = (float)i / (float)(verticalRays - 1);

            int hitCount = Physics2D.RaycastNonAlloc((Vector2)transform.position + Vector2.Lerp(startPoint, endPoint, lerp), Vector2.down, hitInfos_ground, groundCheckSpace, m_WhatIsGround);
            for (int j = 0; j < hitCount; j++)
            {
                RaycastHit2D hitInfo = hitInfos_ground[j];

                // The last processed hit decides grounded, so a TrapDoor hit after a ground hit
                // clears it and the object is then unparented below even though SetParent was
                // already called.
                if(hitInfo.transform.gameObject.tag == "TrapDoor")
                {
                    grounded = false;
                }
                else
                {
                    grounded = true;
                    SetParent(hitInfo.transform.gameObject.transform);
                }
                

                if (hitInfo.fraction < smallestFraction)
                {
                    smallestFraction = hitInfo.fraction;
                }
            }

        }

        if (!grounded)
        {
            SetParent(null);
        }
    }

    void SetParent(Transform parent)
    {
        transform.parent = parent;
    }
}
