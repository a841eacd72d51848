using System.Collections;
using UnityEngine;
using UnityEngine.UI;
// this component should be created in a canvas

/// <summary>
/// ItensTextBubleBleHandler
/// </summary>
public class ItemTextBubble : MonoBehaviour
{
    private float speedFadeIn = 2;
    /// <summary>
    /// Fade-out is four times faster: a full fade takes 1/8 s, against 1/2 s for fade-in.
    /// </summary>
    private float speedFadeOut = 8;

    public CanvasGroup canvas;
    public ControllerButton button;
    // member values
    private bool active;
    private bool FadingIn = false;
    private bool FadingOut = false;

    private void Start()
    {
        // The bubble always starts hidden, whatever alpha the scene stores.
        canvas.alpha = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // turn on and off the balloon
    public void setActive(bool _active) {
        // Only one fade runs at a time: a running one, either way, stops here.
        StopAllCoroutines();

          if (_active)
        {
            // The flags say which way the new fade goes.
            FadingIn = true;
            FadingOut = false;
            StartCoroutine(FadeInObject());
        }
        else
        {
            FadingIn = false;
            FadingOut = true;
            StartCoroutine(FadeOutObject());
        }
    }

    #region Coroutines
    public IEnumerator FadeInObject()
    {
        while (FadingIn)
        {
            canvas.alpha += speedFadeIn * Time.deltaTime;

            // Clamps so alpha never overshoots 1 and the loop stops.
            if (canvas.alpha >= 1)
            {
                canvas.alpha = 1;
                FadingIn = false;
            }
            yield return null;
        }
    }

    public IEnumerator FadeOutObject()
    {
        while (FadingOut)
        {
            canvas.alpha -= speedFadeOut * Time.deltaTime;

            if (canvas.alpha <= 0)
            {
                canvas.alpha = 0;
                FadingOut = false;
            }

            yield return null;
        }
    }
    #endregion

}
