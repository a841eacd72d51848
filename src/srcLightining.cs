using UnityEngine;

public class srcLightining : MonoBehaviour {
    // Start is called before the first frame update
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }

    /// <summary>
    /// Removes the whole lightning object, so it is only meant to be called once at the end of its
    /// effect.
    /// </summary>
    public void endLight() {
        Destroy(gameObject);
    }
}
