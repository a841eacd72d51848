using TMPro;
using UnityEngine;

public class DebugItem :MonoBehaviour
{
    public TextMeshProUGUI Title;
    public TextMeshProUGUI Content;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetTitle(string Text) {
        Title.text = Text;
    }

    public void SetText(string Text)
    {
        // Appends a line, so the content grows until ClearText is called.
        Content.text += Text + "\n";
    }

    public void ClearText()
    {
        Content.text = "";
    }

    public void DestroyMe() {
        // Destroys only this component; the GameObject and its texts remain.
        GameObject.Destroy(this);
    }
}
