using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// attach to teh resolution slider
/// </summary>
public class srcResolution : MonoBehaviour
{
    bool initialized = false;
    int resIndex = 0, resCount = 0;
    public GameObject txtResolution;
    TextMeshProUGUI txtRes;
    private Slider sldRes;

    Vector2 CurrentRes;


    void Awake()
    {
    }

    /// <summary>
    /// initializes the resolution manager from the update as it might not be initalized on the awake function
    /// </summary>
    void setupResManager()
    {
        // get text field component
        txtRes = txtResolution.GetComponent<TextMeshProUGUI>();
        // get resolution slider component
        sldRes = GetComponent<Slider>();

        // This is a 0-based index into FullscreenResolutions, which matches the slider value.
        resIndex = ResolutionManager.Instance.getCurrentResolutionIndex();


        CurrentRes = ResolutionManager.Instance.getCurrentResolution();
        txtRes.text = CurrentRes.x + " x " + CurrentRes.y;
        // set up the values for the slider
        sldRes.maxValue = ResolutionManager.Instance.FullscreenResolutions.Count - 1;
        sldRes.value = resIndex;

        // attach event handler 
        sldRes.onValueChanged.AddListener(delegate {

            changeRes();

        });


    }

    void Update()
    {
        if (!initialized)
        {
            // Setup is held back until the ResolutionManager list has entries. It runs on a later
            // frame than the one where the count is first seen.
            if (resCount <= 0)
            {
                resCount = ResolutionManager.Instance.FullscreenResolutions.Count;
            }
            else
            {
                initialized = true;
                setupResManager();
            }

            return;
        }
    }


    void changeRes()
    {
        AudioManager.Instance.PlayUIUp();

        resIndex = (int)sldRes.value;
        // getResolutionByIndex is 1-based, hence the +1. SetResolution below takes the 0-based
        // index.
        Vector2 tempRes = ResolutionManager.Instance.getResolutionByIndex(resIndex + 1);
        txtRes.text = tempRes.x + " x " + tempRes.y;

        PlayerPrefs.SetInt("ResolutionSet", resIndex);

        // A slider change always selects a fullscreen size.
        ResolutionManager.Instance.SetResolution(resIndex, true);
    }

}
