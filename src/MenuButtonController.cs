using UnityEngine;

public class MenuButtonController : MonoBehaviour
{

    /// <summary>
    /// A per-button index; this class never reads it.
    /// </summary>
    public int btnIndex;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
