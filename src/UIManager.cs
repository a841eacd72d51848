/*
 * Drives the screen-level UI for cutscenes and dialogue. On Start it builds black letterbox bars
 * on the top and bottom edges and a full-screen fader image as children of this object; other
 * methods tween them with DOTween. It also sets subtitle and dialogue text, opens and closes the
 * dialog box through its animator, and fades in a chapter title after a delay. ShowBars, the fades
 * and BlackOut use objects that Start creates, so Start must run first.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : Singleton<UIManager>
{
    /// <summary>
    /// Defaults for the parameterless ShowBars and HideBars: bar height and tween duration in
    /// seconds.
    /// </summary>
    [Range(0, 100)]
    public float _Amount = 100;
    [Range(0, 50)]
    public float _Time = 1;
    private string subtitleText = "";

    public TextMeshProUGUI charNameText;
    public TextMeshProUGUI dialogueLineText;
    public GameObject toggleSpacebarMessage;

    public GameObject dialoguePanel;
    public CanvasGroup DialogBoxCanvas;
    public Animator DialogBoxAnimator;

    public CanvasGroup ChapterBoxCanvas;
    public TextMeshProUGUI ChapterBoxTitle;

    private string MusicEvent; 

    private RectTransform topBar;
    private RectTransform bottomBar;
    private RectTransform fader;
    private RectTransform textui;
    [HideInInspector]
    public Image fader_img;
    private float changeSizeAmount;
    private float targetSize;
    private bool isActive;
    public bool _show;
    public bool _hide;


    public TextMeshProUGUI txtSubtitle;

    // Use this for initialization
    void Start()
    {
        // MASTER OBJECT SETUP

        // TOPBAR
        GameObject go = new GameObject("topBar", typeof(Image));
        // Passing false places the new object by its local values within this object's space
        // rather than keeping a world position.
        go.transform.SetParent(transform, false);
        go.GetComponent<Image>().color = Color.black;
        topBar = go.GetComponent<RectTransform>();
        // Anchored across the full top edge with zero height, the bar is invisible until ShowBars
        // tweens sizeDelta.y upward; the bottom bar mirrors this on the bottom edge.
        topBar.anchorMin = new Vector2(0, 1);
        topBar.anchorMax = new Vector2(1, 1);
        topBar.sizeDelta = new Vector2(0, 0);

        // BOTTOMBAR
        go = new GameObject("bottomBar", typeof(Image));
        go.transform.SetParent(transform, false);
        go.GetComponent<Image>().color = Color.black;
        bottomBar = go.GetComponent<RectTransform>();
        bottomBar.anchorMin = new Vector2(0, 0);
        bottomBar.anchorMax = new Vector2(1, 0);
        bottomBar.sizeDelta = new Vector2(0, 0);


        // FADER
        go = new GameObject("fader", typeof(Image));
        go.transform.SetParent(transform, false);
        fader_img = go.GetComponent<Image>();
        // Starts as transparent black; FadeOut tweens alpha to 1 and FadeIn back to 0.
        fader_img.color = new Color32(0, 0, 0, 0);
        fader = go.GetComponent<RectTransform>();
        fader.anchorMin = new Vector2(0, 0);
        fader.anchorMax = new Vector2(1, 1);
        // Stretch anchors fill the parent, and sizeDelta (1, 1) makes it one unit larger than the
        // parent in each dimension.
        fader.sizeDelta = new Vector2(1, 1);

        // Moving it to the last sibling makes it draw after its siblings, which puts it above the
        // new bars and fader when they share a parent.
        if(txtSubtitle != null)
            txtSubtitle.transform.SetAsLastSibling();

        TogglePressSpacebarMessage(false);

        if (charNameText != null)
            charNameText.text = "";

        if (dialogueLineText != null)
            dialogueLineText.text = "";

    }

    public void ShowBars(float targetSize, float time)
    {
        // The tweens keep each bar's sizeDelta.x of 0, which means full anchored width. With the
        // defaults, ShowBars() grows both bars to 100 units over 1 second.
        this.targetSize = targetSize;
        topBar.DOSizeDelta(new Vector2(topBar.sizeDelta.x, targetSize), time);
        bottomBar.DOSizeDelta(new Vector2(bottomBar.sizeDelta.x, targetSize), time);
    }

    public void HideBars()
    {
        HideBars(_Time);
    }

    public void HideBars(float time)
    {
        // Returns early if Start has not yet created the bars.
        if (topBar == null) return;
        targetSize = 0;
        topBar.DOSizeDelta(new Vector2(topBar.sizeDelta.x, targetSize), time);
        bottomBar.DOSizeDelta(new Vector2(bottomBar.sizeDelta.x, targetSize), time);
    }

    public void ShowBars()
    {
        ShowBars(_Amount, _Time);
    }

    public void FadeOut(float time)
    {
        fader_img.DOFade(1, time).SetEase(Ease.OutSine);
    }

        public void FadeIn(float time)
    {
        fader_img.DOFade(0, time).SetEase(Ease.InSine);
    }

    public void BlackOut()
    {
        // Sets alpha to 1 at once with no tween and keeps the fader's colour channels.
        Color c = fader_img.color;
        c.a = 1;
        fader_img.color = c;
    }

    public void WriteSubtitle(string text)
    {
        subtitleText = text;
        // Fades the current text out over 0.3 s, then WriteTextFadeOut sets subtitleText and fades
        // in over 0.4 s. A second call during the fade-out overwrites subtitleText, so the latest
        // text is the one shown.
        txtSubtitle.DOFade(0, .3f).OnComplete(WriteTextFadeOut);
    }

    void WriteTextFadeOut()
    {
        txtSubtitle.text = subtitleText;
        txtSubtitle.DOFade(1, .4f);
    }

    public void SetSubtitle(string text)
    {
        SetSubtitle(text, 1);
    }

    /// <summary>
    /// Sets text and alpha immediately with no tween; SetSubtitle(text) uses alpha 1.
    /// </summary>
    public void SetSubtitle(string text, float alpha)
    {
        txtSubtitle.text = text;
        txtSubtitle.alpha = alpha;
    }


    #region Dialog
    public void DisplayDialogue(string DialogueCharText, string DialogueText, int textIndex)
    {
        charNameText.SetText(DialogueCharText);
        dialogueLineText.SetText(DialogueText);

        // Opening the box is done by the animator's open bool, which EndDialogue sets back to
        // false.
        DialogBoxAnimator.SetBool("open", true);
    }

    public void DisplayDialogue(string DialogueText, int textIndex)
    {
        DisplayDialogue("", DialogueText, textIndex);
    }

    public void EndDialogue()
    {
        DialogBoxAnimator.SetBool("open", false);
    }

    void ClearDialogue()
    {
        charNameText.SetText("");
    }

    public void SetDialogue(string DialogueText)
    {
        dialogueLineText.SetText(DialogueText);
    }

    public void SetDialogue(string DialogueText, float alpha)
    {
        charNameText.SetText("");
        dialogueLineText.SetText(DialogueText);
    }

    public void SetDialogue(string charName, string lineOfDialogue, int sizeOfDialogue, float alpha)
    {
        charNameText.SetText(charName);
        dialogueLineText.SetText(lineOfDialogue);
        // The new font size stays in effect for later lines until another size is set.
        dialogueLineText.fontSize = sizeOfDialogue;
    }

    public void SetDialogue(string charName, string lineOfDialogue, int sizeOfDialogue)
    {
        charNameText.SetText(charName);
        dialogueLineText.SetText(lineOfDialogue);
        dialogueLineText.fontSize = sizeOfDialogue;
    }

    public void TogglePressSpacebarMessage(bool active)
    {
        toggleSpacebarMessage.SetActive(active);
    }
    #endregion

    #region Title
    public void ShowChapterTitle(string _title){
        ChapterBoxTitle.text = _title;
    }

    /// <summary>
    /// MusicEvent is stored on every call. Only show = true schedules the title: after 2 s, the
    /// chapter canvas alpha fades to 1 over 2 s.
    /// </summary>
    public void ShowTitle(bool show, string _music)
    {
        MusicEvent = _music; 
        if (show)
        {
            DOVirtual.DelayedCall(2, ShowTitleDelay);
            
        }
    }

    void ShowTitleDelay()
    {
        ChapterBoxCanvas.DOFade(1, 2).SetEase(Ease.InSine);
    }
    #endregion
}
