using TMPro;
using UnityEngine;

public class DebugObject : MonoBehaviour
{
    /// <summary>
    /// Uses a constructor instead of AddComponent to create a component.
    /// </summary>
    public TextMeshProUGUI Content = new TextMeshProUGUI();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
