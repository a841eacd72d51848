/*
 * Projectile that, once active, flies toward dir at 15 units per second. On hitting anything but a
 * DartSpitter, it swaps its trail particles for impact particles, hides its sprite and collider,
 * and destroys itself 1 s later. An ItemActivator whose activateTimer returns false lets the dart
 * pass through.
 */
using UnityEngine;
using DG.Tweening;

public class Dart : MonoBehaviour
{
    private bool DebugThis = false;

    public bool active;
    private float speed = 15f;
    private BoxCollider2D _collider;
    public Transform dir;
    public GameObject particles;
    public GameObject particlesDestroy;
    public SpriteRenderer DartSprite;

    public bool destroyed = false;
    private Vector3 initialPos;

    // Start is called before the first frame update
    void Start()
    {
        _collider = GetComponent<BoxCollider2D>();
        initialPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (!active) return;
        if (destroyed) return;
        float step = speed * Time.deltaTime;
        // MoveTowards stops at dir's position, so a dart that hits nothing rests there.
        transform.position = Vector3.MoveTowards(transform.position, dir.position, step);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "DartSpitter") return;
        if(DebugThis) Debug.Log(collision.name);

        if (collision.tag == "ItemActivator" && !collision.GetComponent<ItemActivator>().activateTimer(this.gameObject.tag))
        {
            return;
        }

        particlesDestroy.SetActive(true);
        particles.SetActive(false);
        destroyed = true;
        DartSprite.gameObject.SetActive(false);
        _collider.enabled = false;

        // The true argument makes the delay ignore time scale, so the impact particles get a full
        // second to play.
        DOVirtual.DelayedCall(1.0f, DestroyDart, true);
    }

    private void DestroyDart()
    {
        Destroy(this.gameObject);
    }

    private void TheStart(bool _DebugThis)
    {
        this.DebugThis = _DebugThis;
    }
}
