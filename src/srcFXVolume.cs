using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Attach to slider
/// </summary>
public class srcFXVolume : MonoBehaviour
{
    private Slider sldItem;


    public TextMeshProUGUI txtVol;
    public AudioBus SoundType;

    /// <summary>
    /// When true the bus volume is also applied when the object starts
    /// </summary>
    public bool SetVolumeOnLoad = true;

    // Start is called before the first frame update
    void Start()
    {
        sldItem = GetComponent<Slider>();
        // The bus volume decides the starting slider value. This is set before the listener is
        // added, so it plays no UI sound.
        sldItem.value = AudioManager.Instance.StartBusVolume(SoundType);

        if (txtVol != null)
        {
            // The value is rounded to two decimals first, so 0.756 is shown as 76%.
            txtVol.text = System.Math.Round(sldItem.value, 2) * 100 + "%";
        }

        // The final true argument is passed on every call made here.
        if(SetVolumeOnLoad)
            AudioManager.Instance.SetBusVolume(SoundType, sldItem.value, true);

        sldItem.onValueChanged.AddListener(delegate {
            sliderUpdate();
        });
    }

    private void sliderUpdate()
    {
        AudioManager.Instance.PlayUIUp();

        if (txtVol != null)
        {
            txtVol.text = System.Math.Round(sldItem.value, 2) * 100 + "%";
        }
        AudioManager.Instance.SetBusVolume(SoundType, sldItem.value, true);

    }
}
