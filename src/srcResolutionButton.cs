/*
 * Turns a UI button into an on/off switch for either antialiasing or VSync, checked in that order
 * if both flags are set. Start reapplies the saved PlayerPrefs value through ResolutionManager,
 * and each click toggles it there, keeping the returned 0 or 1 in ResVal to refresh the label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class srcResolutionButton : MonoBehaviour
{
    private Button btn;

    public bool AntiAliasing;
    public bool VSync;

    public TextMeshProUGUI txtToggleIndicatorText;
    private int ResVal;
    void Start()
    {
        btn = GetComponent<Button>();

        btn.onClick.AddListener(() => {

            ToggleResolution();
        });
        if (AntiAliasing)
        {
            ResVal = PlayerPrefs.GetInt("AntialiasingMode");
            ResolutionManager.Instance.SetAntialiasing(ResVal);

        }
        else if (VSync)
        {
            ResVal = PlayerPrefs.GetInt("Vsync");
            ResolutionManager.Instance.SetVSync(ResVal);

        }

        UpdateToggleText();

    }

    private void UpdateToggleText()
    {
        // A value of 0 shows the lt_on text and any other value shows lt_off.
        if (ResVal == 0)
        {
            txtToggleIndicatorText.text = LocManager.Instance.getKeyVal("lt_on");
        }
        else
        {
            txtToggleIndicatorText.text = LocManager.Instance.getKeyVal("lt_off");
        }


    }
    private void ToggleResolution()
    {
        AudioManager.Instance.PlayUIUp();

        if (AntiAliasing)
        {
            ResVal = ResolutionManager.Instance.ToggleAntialiasing();

        }
        else if (VSync)
        {
            ResVal = ResolutionManager.Instance.ToggleVSync();
        }
        UpdateToggleText();
    }
}
