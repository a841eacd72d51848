using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Attach to the fps gameobject in the game level
/// <para>For now the version is also diplayed on screen like the FPS thanks to this script</para>
/// </summary>
public class HUDFPS : MonoBehaviour
{
    float deltaTime;
    public string version;
    public string build;
    Color32 styleFPS;
    Color32 styleBad  = new Color32(0xff, 0, 0, 0xff);
    Color32 styleGood = new Color32(0, 0xff, 0, 0xff);
    /// <summary>
    /// Stored in the DebugMode player preference
    /// </summary>
    public bool debugMode;

    public TextMeshProUGUI txtfps;
    public TextMeshProUGUI txtversion;
     private void Awake()
    {
        // The inspector value overwrites the DebugMode preference every time the object awakes.
        PlayerPrefs.SetInt("DebugMode", (debugMode) ? 1 : 0);
        txtversion.text = version + " | " + build;
    }

    void Update()
    {
        // An exponential moving average with weight 0.1 smooths the frame time. It uses unscaled
        // time, so pause and time scale do not affect it.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }
    void LateUpdate()
    {
        float msec = deltaTime * 1000.0f;
        // deltaTime starts at 0, so on the first frame fps is Infinity.
        float fps = 1.0f / deltaTime;

        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        if (fps <= 40)// any number below 40 fps is considered bad and will display red text
        {
            styleFPS = styleBad;

        }
        else
        {
            styleFPS = styleGood;

        }

        txtfps.text = text;
        txtfps.color = styleFPS;
    }

}
