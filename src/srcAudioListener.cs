using DG.Tweening;
using UnityEngine;

public class srcAudioListener : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Follows the parent in x and y but keeps z at 0. A parent is required.
        transform.position = new Vector3(transform.parent.position.x, transform.parent.position.y, 0);
    }
}
