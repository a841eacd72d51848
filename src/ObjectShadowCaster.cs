/*
 * Shrinks this object as the ground lies farther below it, using a downward ray of length
 * groundCheckSpace against m_WhatIsGround.
 */
using UnityEngine;

public class ObjectShadowCaster : MonoBehaviour
{

    [SerializeField] private LayerMask m_WhatIsGround;
    [SerializeField] private float groundCheckSpace = 0.1f;
    [SerializeField] private float shadow_offset;
	BoxCollider2D m_Collider2D;
	Vector3 OriginalSize;
	Vector3 NewSize;

    RaycastHit2D [] hitInfos_ground = new RaycastHit2D[5];
    
    // Start is called before the first frame update
    void Start()
    {
		m_Collider2D = GetComponent<BoxCollider2D>();
		OriginalSize = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        int ColliderCount_ground = Physics2D.RaycastNonAlloc(transform.position, Vector2.down, hitInfos_ground, groundCheckSpace, m_WhatIsGround);
        for (int i =0; i < ColliderCount_ground; i ++ ){
            RaycastHit2D hitInfo_ground = hitInfos_ground[i];
			// Distance 0 keeps the original size and distance 2 halves it; with several hits the
			// last one sets the scale, and with none the scale is left as it was.
			transform.localScale = OriginalSize / (hitInfo_ground.distance / 2 + 1);
        }
    }
}
