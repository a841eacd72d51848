using TMPro;
using UnityEngine;

public class DebugObject : MonoBehaviour
{
    public TextMeshProUGUI Content;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
