/*
 * Keeps this transform 30 units behind the MoveTo target along z and facing the LookAt target,
 * every frame and also in the editor; either target may be null.
 */
using UnityEngine;

[ExecuteInEditMode]
public class srcCameraLookAt : MonoBehaviour {
    public Transform LookAt;
    public Transform MoveTo;

    private void Start() {
    }

    private void Update() {
        if (MoveTo != null) {
            var moveToPos = new Vector3(MoveTo.position.x, MoveTo.position.y, MoveTo.position.z - 30);
            if (transform.position != moveToPos) transform.position = moveToPos;
        }

        if (LookAt != null) transform.LookAt(LookAt);
    }

    public void setObject(Transform _look, Transform _move) {
        LookAt = _look;
        MoveTo = _move;
    }
}
