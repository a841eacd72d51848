/*
 * While the Raining flag is set, spawns a lightning prefab every 10 to 19 whole seconds at this
 * sprite's top edge, up to 8 units left or right, and about one time in five adds a second strike
 * half a second later.
 */
using UnityEngine;

public class cutsceneRain : MonoBehaviour {
    public GameObject Lightning;

    private float LightningTimer;

    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
        if (Raining) {
            LightningTimer -= Time.deltaTime;
            if (LightningTimer <= 0) {
                if (Random.Range(0, 5) == 3)
                    Invoke("createLightning", 0.5f);
                createLightning();
                LightningTimer = Random.Range(10, 20);
            }
        }
    }

    private void createLightning() {
        var height = GetComponent<SpriteRenderer>().bounds.max.y;
        var g = Instantiate(Lightning);
        g.transform.position = new Vector3(transform.position.x + Random.Range(-8f, 8f), height,
            transform.position.z);
    }

    private bool Raining = true;
}
