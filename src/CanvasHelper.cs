/*
 * Singleton UI controller for a scene: it fades timed messages and a rescued-souls panel, runs a
 * stacked pause menu, drives a full-screen fader and fills panels with soul icons. The menu keeps
 * two stacks: MenuItem holds indexes into _canvas (the CanvasGroups under MainCanvas), and
 * MenuItemBtn holds the selection to restore when going back. PauseGame(true) opens screen 0,
 * AddState pushes further screens, and FnBack pops them until an empty stack resumes the game.
 * Menu fades call SetUpdate(true), so they keep running when Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using DG.Tweening;
using TMPro;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.UI;
using FMODUnity;
using System.Linq;


public class CanvasHelper : Singleton<CanvasHelper>
{
    /*========================================================================*/

    #region Variables

    public Image fader_img;

    #region World variables
    [SerializeField] private CanvasGroup messageCanvas;
    [SerializeField] private TextMeshProUGUI messageText;
    /// <summary>
    /// Holds whichever step of the message sequence is current (delay, fade in, hold or fade out),
    /// so a new message can kill it.
    /// </summary>
    private Tween message;

    public CanvasGroup RescuedSoulsCanvasGroup;
    public GameObject RescuedSoulsPanel;
    public TextMeshProUGUI RescuedSoulsChapterTitle;
    /// <summary>
    /// Plays the same role for the rescued-souls panel sequence as message does for messages.
    /// </summary>
    private Tween RescuedSoulTween;
    #endregion

    #region Menu variables
    public bool MenuDisplayOnAwake;
    public Volume PostVolume;
    public GameObject MainCanvas;

    public CanvasGroup ChapterBox, DialogBox, MessagesBox;
    public TextMeshProUGUI txtChapterText, breadcrumbs;

    /// <summary>
    /// The index in this list is the screen number used by SetState, AddState and MenuItem.
    /// </summary>
    private List<CanvasGroup> _canvas = new List<CanvasGroup>();
    private Stack<int> MenuItem = new Stack<int>();
    private Stack<GameObject> MenuItemBtn = new Stack<GameObject>();

    private float fadeSpeed = 0.3f;

    public GameObject FistSelectedObject;
    private GameObject lastSelected;

    public CanvasGroup fader;
    /// <summary>
    /// Set by PauseGame(true) and cleared by clearMenu; Update uses it to avoid pausing twice and
    /// to keep a selection.
    /// </summary>
    private bool paused = false;

    public GameObject DebugPanel;
    public GameObject pnlRescuedSouls;
    public GameObject pnlRescuedSoulsPerChapterPrefab;

    /// <summary>
    /// Fade-out of the screen being left; SetState ignores requests while it plays.
    /// </summary>
    private Tween ItemFading;
    #endregion

    #endregion
    /*========================================================================*/

    #region World methods
    public void ShowMessage(string text)
    {
        ShowMessage(text, 0.0f);
    }

    public void ShowMessage(string text, float delay)
    {
        // A running sequence is cut off and the canvas hidden, so the new text starts from
        // invisible rather than mid-fade.
        if (message != null && message.active)
        {
            messageCanvas.alpha = 0.0f;
            message.Kill(false);
        }
        messageText.text = text;
        // With delay 2 the text changes now, but its 3 s fade-in starts 2 s later, followed by a 1
        // s hold and a 3 s fade-out.
        if (delay > 0.0f)
        {
            message = DOVirtual.DelayedCall(delay, FadeInMessage);
        }
        else
        {
            FadeInMessage();
        }
    }

    void FadeInMessage()
    {
        message = messageCanvas.DOFade(1.0f, 3.0f).OnComplete(ShowingMessage);
    }

    void ShowingMessage()
    {
        message = DOVirtual.DelayedCall(1.0f, HideMessage);
    }

    void HideMessage()
    {
        message = messageCanvas.DOFade(0.0f, 3.0f);
    }
    #endregion

    /*========================================================================*/

    #region Menu methods
    private void Start()
    {
        messageCanvas.alpha = 0.0f;
        RescuedSoulsCanvasGroup.alpha = 0.0f;
        if (PostVolume != null) PostVolume.weight = 0.0f;
        // Only direct children with a CanvasGroup count: children A (group), B (none), C (group)
        // give screen 0 = A and screen 1 = C.
        foreach (Transform t in MainCanvas.transform)
        {
            CanvasGroup c = t.GetComponent<CanvasGroup>();
            if (c != null)
            {
                _canvas.Add(c);
                c.alpha = 0.0f;
            }
        }

        if (ChapterBox != null) ChapterBox.alpha = 0.0f;
        if (DialogBox != null) DialogBox.alpha = 1;
        if (MessagesBox != null) MessagesBox.alpha = 1;

        // On the empty stack this opens screen 0 as the root.
        if (MenuDisplayOnAwake) SetState(0);
    }

    void clearMenu()
    {
        // Closes the menu instantly, without fades: both stacks are emptied, and every screen and
        // the post volume are hidden.
        EventSystem.current.SetSelectedGameObject(null);
        MenuItem.Clear();
        MenuItemBtn.Clear();

        if (PostVolume != null) PostVolume.weight = 0.0f;

        foreach (CanvasGroup cg in _canvas) cg.alpha = 0.0f;
        paused = false;
    }

    private void Update()
    {
        // A pause requested through GameController is picked up here; the paused flag stops
        // PauseGame from rerunning each frame.
        if (GameController.Instance.gamePaused && !paused) PauseGame(true);
        
        // Rebuilt each frame from the stacks.
        breadcrumbs.text = "";
        // A Stack enumerates from the top down, so the newest screen index is listed first.
        foreach (int i in MenuItem) breadcrumbs.text += i + " | ";
        foreach (GameObject btn in MenuItemBtn) breadcrumbs.text += btn.name + " | ";

        if (paused)
        {
            // While paused, lost focus is restored to the last selection, and a change of
            // selection plays one UI sound.
            if (EventSystem.current.currentSelectedGameObject == null)
            {
                EventSystem.current.SetSelectedGameObject(lastSelected);
            }
            else if (EventSystem.current.currentSelectedGameObject != lastSelected)
            {
                RuntimeManager.PlayOneShot("event:/sfx/ui/sfx_ui_slide_down");
                lastSelected = EventSystem.current.currentSelectedGameObject;
            }
        }
    }

    public void SetState(int _state)
    {
        // A second request during a fade-out is dropped, so a double press cannot push two
        // screens.
        if (ItemFading != null && ItemFading.IsPlaying()) return;
        AddState(_state);
    }

    public void AddState(int _state)
    {
        // The current selection is saved so FnBack can return to it.
        if (MenuItem.Count > 0)
        {
            MenuItemBtn.Push(EventSystem.current.currentSelectedGameObject);
            // The new screen is pushed just after this fade starts, so FadeInNext, run on
            // completion, peeks the new screen.
            ItemFading = _canvas[MenuItem.Peek()].DOFade(0.0f, fadeSpeed).SetUpdate(true).OnComplete(FadeInNext);
            MenuItem.Push(_state);
        }
        else
        {
            // No screen is open yet: this one becomes the root and fades in at once, and its
            // first child, selected by FadeInNext, is saved as PauseGame saves it.
            MenuItem.Push(_state);
            FadeInNext();
            MenuItemBtn.Push(EventSystem.current.currentSelectedGameObject);
        }
    }

    public void ShowControllerSettings(int _state)
    {
        // Opens a screen like AddState, but without SetState's check for a running fade.
        AddState(_state);
    }

    void FadeInNext()
    {
        // Fades the top screen in and selects its first child that is active in the hierarchy; if
        // no child is active, the selection is cleared.
        ItemFading = _canvas[MenuItem.Peek()].DOFade(1.0f, fadeSpeed).SetUpdate(true).OnComplete(FadeInFinished);
        GameObject selectMe = null;
        foreach (Transform child in _canvas[MenuItem.Peek()].transform)
        {
            if (child.gameObject.activeInHierarchy == true)
                selectMe = child.gameObject;
            if (selectMe != null)
                break;
        }
        EventSystem.current.SetSelectedGameObject(selectMe);
    }

    void FadeInFinished()
    {

    }

    public void FnBack()
    {
        if (MenuItem.Count > 0)
        {
            // The popped screen fades out first; FadeInBack then shows the new top screen, or
            // resumes the game if the stack is now empty.
            _canvas[MenuItem.Pop()].DOFade(0.0f, fadeSpeed).SetUpdate(true).OnComplete(FadeInBack);
        }
    }

    void FadeInBack()
    {
        if (MenuItem.Count > 0)
        {
            _canvas[MenuItem.Peek()].DOFade(1.0f, fadeSpeed).SetUpdate(true).OnComplete(FadeInFinished);
            // One saved selection is popped for each screen popped while screens remain, so the
            // two stacks keep the same depth.
            EventSystem.current.SetSelectedGameObject(MenuItemBtn.Pop());
        }
        else
        {
            PauseGame(false);
        }
    }

    public void BlackOut()
    {
        // Makes the fader fully opaque at once and keeps its colour.
        fader_img.color = new Color(fader_img.color.r, fader_img.color.g, fader_img.color.b, 1.0f);
    }

    public void FadeIn(float time)
    {
        StartCoroutine(StartGameFromFade(time));
    }

    private IEnumerator StartGameFromFade(float time)
    {
        // WaitForSeconds uses scaled time: with time = 1 the screen stays black for 2 s, then
        // fades over 1 s, slowly at first.
        yield return new WaitForSeconds(2);
        fader_img.DOFade(0.0f, time).SetEase(Ease.InCubic);
    }

    private void SetSelected(GameObject selectableObject)
    {
        EventSystem.current.SetSelectedGameObject(selectableObject);
    }

    public void PauseGame(bool pause)
    {
        if (pause)
        {
            // The order matters: clearMenu empties the stacks and hides all screens, then screen
            // 0's first child gets focus, then screen 0 and that selection are pushed.
            GameController.Instance.Paused();
            messageCanvas.gameObject.SetActive(false);
            MessagesBox.gameObject.SetActive(false);
            RescuedSoulsCanvasGroup.gameObject.SetActive(false);
        
            clearMenu();
            paused = true;
            SetSelected(_canvas[0].transform.GetChild(0).gameObject);

            DOTween.To(
            () => PostVolume.weight,
            x => PostVolume.weight = x,
            1f, fadeSpeed).SetUpdate(true);

            // These lambdas read the top of MenuItem each time they run, not when the tween is
            // created.
            DOTween.To(
            () => _canvas[MenuItem.Peek()].alpha,
            x => _canvas[MenuItem.Peek()].alpha = x,
            1.0f, fadeSpeed).SetUpdate(true).OnComplete(FadeInFinished);

            MenuItemBtn.Push(EventSystem.current.currentSelectedGameObject);
            MenuItem.Push(0);
        }
        else
        {
            messageCanvas.gameObject.SetActive(true);
            RescuedSoulsCanvasGroup.gameObject.SetActive(true);
            MessagesBox.gameObject.SetActive(true);
            // Focus is cleared at once, but clearMenu empties the stacks only when the post-volume
            // fade completes.
            EventSystem.current.SetSelectedGameObject(null);

            DOTween.To(
            () => PostVolume.weight,
            x => PostVolume.weight = x,
            0f, fadeSpeed).SetUpdate(true).OnComplete(resumingGame);

            // Only the top screen needs a fade; screens beneath were already faded when they were
            // left.
            if (MenuItem.Count > 0)
            {
                _canvas[MenuItem.Pop()].DOFade(0.0f, fadeSpeed).SetUpdate(true);
            }
            GameController.Instance.ResumeGame();
        }

    }

    void resumingGame()
    {
        clearMenu();
    }

    public void FnResumeGame()
    {
        PauseGame(false);
    }

    public void QuitToMenu()
    {
        AudioManager.Instance.StopAllSounds();
        // The scene loads only after the fade, which runs on unscaled time so it finishes while
        // paused.
        fader_img.DOFade(1.0f, fadeSpeed).SetUpdate(true).OnComplete(ToMenu);
    }

    void ToMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
    
    public void QuitGame()
    {
        Application.Quit();
    }
    #endregion

    /*========================================================================*/

    #region Pause menu methods
    public void ClearPauseRescuedSouls()
    {
        // Destroy takes effect at the end of the frame, so panels added in the same frame sit
        // beside the old ones until then.
        foreach(Transform c in pnlRescuedSouls.transform) GameObject.Destroy(c.gameObject);
    }

    // Sorted by the number before the first semicolon, so "2;Blue" comes before "10;Red"; a bad
    // index goes last.
    static List<string> SortedByIndex(List<string> Totems)
    {
        // OrderBy is stable, so entries with equal or unparsable indexes keep their input order.
        return Totems.OrderBy(t => int.TryParse(t.Split(";")[0], out int n) ? n : int.MaxValue).ToList();
    }

    /// <summary>
    /// Adds one chapter block of icons ordered by index, with SoulEmpty placeholders filling gaps
    /// from 0. For example, ["3;Gold","0;Red"] sorts to 0;Red then 3;Gold, which draws Red, then
    /// two empties for slots 1 and 2, then Gold.
    /// </summary>
    public void ReloadRecuedSouls(string ChapterTitle, List<string> Totems, int Total)
    {
        GameObject chapSouls;
        Transform pnlCounter;
        int idSoul = 0;

        // An empty list adds no chapter block at all.
        if (Totems.Count <= 0) return;

        chapSouls = Instantiate(pnlRescuedSoulsPerChapterPrefab, pnlRescuedSouls.transform);
        chapSouls.transform.Find("txtChapter").GetComponent<TextMeshProUGUI>().text = ChapterTitle;

        pnlCounter = chapSouls.transform.Find("pnlTotemCountContainer").transform;

        Totems = SortedByIndex(Totems);

        foreach (string sTotem in Totems)
        {
            string[] aTotem = sTotem.Split(";");
            int idTotem;
            if (int.TryParse(aTotem[0], out idTotem))
            {
                // A duplicate or lower index adds no placeholders, but it still draws its own icon
                // and advances idSoul.
                if (idTotem > idSoul)
                {
                    for (int totem = idSoul; totem < idTotem; totem++)
                    {
                        Instantiate(Resources.Load("Prefabs/CanvasSouls/SoulEmpty", typeof(GameObject)), pnlCounter);
                        idSoul++;
                    }
                }
            }
            else
            {
                Debug.Log("TOTEM INDEX NOT SET!");
                // Sorting puts unparsable indexes last, so every valid totem has been drawn before
                // this return.
                return;
            }

            string soulPrefab = "";
            // An unknown colour draws no icon but still takes a slot through idSoul++, which keeps
            // later gaps aligned.
            switch (aTotem[1])
            {
                case "Red":
                    soulPrefab = "Prefabs/CanvasSouls/SoulRed";
                    break;
                case "Blue":
                    soulPrefab = "Prefabs/CanvasSouls/SoulBlue";
                    break;
                case "Green":
                    soulPrefab = "Prefabs/CanvasSouls/SoulGreen";
                    break;
                case "Gold":
                    soulPrefab = "Prefabs/CanvasSouls/SoulGold";
                    break;
            }
            if (soulPrefab.Length > 0)
                Instantiate(Resources.Load(soulPrefab, typeof(GameObject)), pnlCounter);
            idSoul++;
        }
    }
    #endregion

    /*========================================================================*/

    #region gameworld rescuedsouls
    public void ShowRescuedSouls(string ChapterTitle, List<string> Totems)
    {
        int idSoul;

        RescuedSoulsChapterTitle.text = ChapterTitle;

        // Old icons are removed first, so the panel shows only this chapter's totems.
        foreach (Transform n in RescuedSoulsPanel.transform) Destroy(n.gameObject);

        idSoul = 0;

        Totems = SortedByIndex(Totems);

        foreach (string sTotem in Totems)
        {
            string[] aTotem = sTotem.Split(";");
            int idTotem;
            if (int.TryParse(aTotem[0], out idTotem))
            {
                if (idTotem > idSoul)
                {
                    for (int totem = idSoul; totem < idTotem; totem++)
                    {
                        Instantiate(Resources.Load("Prefabs/CanvasSouls/SoulEmpty", typeof(GameObject)), RescuedSoulsPanel.transform);
                        idSoul++;
                    }
                }
            }
            else
            {
                Debug.Log("TOTEM INDEX NOT SET!");
                // Leaves the loop rather than the method, so the panel is still shown with the
                // icons drawn so far.
                break;
            }

            string soulPrefab = "";
            switch (aTotem[1])
            {
                case "Red":
                    soulPrefab = "Prefabs/CanvasSouls/SoulRed";
                    break;
                case "Blue":
                    soulPrefab = "Prefabs/CanvasSouls/SoulBlue";
                    break;
                case "Green":
                    soulPrefab = "Prefabs/CanvasSouls/SoulGreen";
                    break;
                case "Gold":
                    soulPrefab = "Prefabs/CanvasSouls/SoulGold";
                    break;
            }
            if (soulPrefab.Length>0)
                Instantiate(Resources.Load(soulPrefab, typeof(GameObject)), RescuedSoulsPanel.transform);
            idSoul++;
        }

        // The panel waits 1 s, fades in over 2 s, holds for 1 s and fades out over 2 s.
        ShowRescuedSoulsPanel(1.0f);
    }

    public void ShowRescuedSoulsPanel(float delay)
    {
        // Restarts cleanly if a sequence is running: the panel is hidden and the old tween killed.
        if (RescuedSoulTween != null && RescuedSoulTween.active)
        {
            RescuedSoulsCanvasGroup.alpha = 0.0f;
            RescuedSoulTween.Kill(false);
        }
        if (delay > 0.0f)
        {
            RescuedSoulTween = DOVirtual.DelayedCall(delay, FadeInRescuedSoulsPanel);
        }
        else
        {
            FadeInRescuedSoulsPanel();
        }
    }

    void FadeInRescuedSoulsPanel()
    {
        RescuedSoulTween = RescuedSoulsCanvasGroup.DOFade(1.0f, 2f).OnComplete(ShowingRescuedSoulsPanel);
    }

    void ShowingRescuedSoulsPanel()
    {
        RescuedSoulTween = DOVirtual.DelayedCall(1.0f, HideRescuedSoulsPanel);
    }

    void HideRescuedSoulsPanel()
    {
        RescuedSoulTween = RescuedSoulsCanvasGroup.DOFade(0.0f, 2f);
    }
    #endregion

    /*========================================================================*/



    #region Debug
    public DebugItem CreateDebugItem()
    {
        GameObject debugItem = Instantiate(Resources.Load("DebugItem")) as GameObject;
        // Assigning parent directly keeps the item's world position.
        debugItem.transform.parent = DebugPanel.transform;
        return debugItem.GetComponent<DebugItem>();
    }
    #endregion
}
