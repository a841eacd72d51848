/*
 * Runs the main menu as a set of child panels, each faded in and out through its CanvasGroup and
 * addressed by its index among the children that have one. Navigation keeps two stacks in step:
 * one holds the indices of the panels that are open, and the other holds the UI object that was
 * selected when each panel was entered, so going back restores focus. Every panel change is a
 * DOTween fade that ignores time scale. While that fade plays, new navigation requests are
 * dropped. Loading a slot fades out the current panel and shows the loading canvas, and
 * StartingGame fades to black before loading the "loader" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.EventSystems;
using DG.Tweening;

public class CanvasHelperMainMenu : Singleton<CanvasHelperMainMenu>
{
    /// <summary>
    /// When true, Start waits three seconds and then fades in panel 0. Otherwise nothing shows
    /// until AddState is called with empty stacks.
    /// </summary>
    public bool MenuDisplayOnAwake = false;

    public GameObject MainCanvas;

    /// <summary>
    /// Holds the panels in child order. The state numbers passed to SetState and AddState index
    /// this list, so reordering children changes which panel each number opens.
    /// </summary>
    List<CanvasGroup> _canvas = new List<CanvasGroup>();

    /// <summary>
    /// The top of this stack is the visible panel. Back navigation pops it, and the root entry is
    /// never popped.
    /// </summary>
    Stack<int> MenuItem = new Stack<int>();
    Stack<GameObject> MenuItemBtn = new Stack<GameObject>();

    public TextMeshProUGUI breadcrumbs;

    public GameObject FistSelectedObject;

    /// <summary>
    /// While true, the next change of selection is silent, so moving focus into a new panel does
    /// not also play the navigation sound. It starts true so the first selection plays no sound.
    /// </summary>
    bool menuSelect = true;

    float fadeSpeed = .3f;

    public CanvasGroup LoadingCanvas;

    /// <summary>
    /// This is the last non-null selection. Update re-selects it whenever the EventSystem loses its
    /// selection, for example after a mouse click on empty space.
    /// </summary>
    GameObject lastSelected;

    public Animator DecorationAnim;

    /// <summary>
    /// This is the panel fade in progress. While it plays, SetState, AddState and FnBack return at
    /// once, which stops the stacks changing in the middle of a transition.
    /// </summary>
    Tween ItemFading;

    CanvasGroup CanvasFading;

    public CanvasGroup Fader;

    /// <summary>
    /// LoadGameSlot sets this flag so that Update stops forcing a selection back while the menu
    /// fades away.
    /// </summary>
    bool gameStarting = false;

    /// <summary>
    /// The cursor is locked and hidden only outside the editor. Time scale is reset to 1 so the
    /// menu starts unpaused, whatever scale was left before.
    /// </summary>
    private void Awake()
    {
        if (!Application.isEditor)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        Time.timeScale = 1;

        AudioManager.Instance.ReloadAllBusToDefault();
        AudioManager.Instance.PlayMenuMusic();
        LocManager.Instance.ReloadAllTextsMenu();

    }

    /// <summary>
    /// Every panel starts hidden. A child without a CanvasGroup is skipped and takes no index.
    /// </summary>
    void Start()
    {
        foreach (Transform child in transform)
        {
            CanvasGroup child_Canvas = child.GetComponent<CanvasGroup>();
            

            if (child_Canvas != null)
            {
                _canvas.Add(child_Canvas);
                child_Canvas.alpha = 0;
            }
        }
        if (MenuDisplayOnAwake)
            StartCoroutine(FadeInStart());
    }

    /// <summary>
    /// Pushes panel 0 together with the current selection as its back target, so both stacks start
    /// at depth one.
    /// </summary>
    IEnumerator FadeInStart()
    {
        yield return new WaitForSeconds(3f);

        MenuItemBtn.Push(EventSystem.current.currentSelectedGameObject);
        MenuItem.Push(0);

        ItemFading = _canvas[MenuItem.Peek()].DOFade(1, fadeSpeed).SetUpdate(true).SetEase(Ease.OutSine).OnComplete(FadeInFinished);

        EventSystem.current.SetSelectedGameObject(_canvas[MenuItem.Peek()].transform.GetComponent<MenuPanelManager>().GetFirstSelectableNode());
    }

    /// <summary>
    /// Empties both stacks and hides every panel at once, with no fade.
    /// </summary>
    private void clearMenu()
    {
        EventSystem.current.SetSelectedGameObject(null);

        MenuItem.Clear();
        MenuItemBtn.Clear();

        foreach (CanvasGroup canvas in _canvas)
        {
            canvas.alpha = 0;
        }
    }

    private void Update()
    {
        if (gameStarting) return;
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            if (EventSystem.current.currentSelectedGameObject != lastSelected)
            {
                if (!menuSelect)
                    AudioManager.Instance.PlayUIDown();

                menuSelect = false;

                lastSelected = EventSystem.current.currentSelectedGameObject;
            }
        }
        else
            EventSystem.current.SetSelectedGameObject(lastSelected);
    }

    /// <summary>
    /// Rebind resets the animator to its default pose, and Update(0) applies the first frame
    /// immediately, so the animation restarts from the beginning rather than from where it was
    /// disabled.
    /// </summary>
    public void StartAnimation(Animator anim)
    {
        anim.enabled = true;
        anim.Rebind();
        anim.Update( 0);
    }

    public void StopAnimation(Animator anim)
    {
        anim.enabled = false;
    }

    public void SetState(int _state)
    {
        if (ItemFading != null && ItemFading.IsPlaying()) return;
        AddState(_state);
    }

    /// <summary>
    /// With a panel open, this saves the focused button, fades the current panel out, and pushes
    /// the new index before the fade ends, so FadeInNext reads the new top. Example: with the stack
    /// at [0], AddState(2) fades panel 0 out, pushes 2, and then fades panel 2 in. With empty
    /// stacks it shows the panel straight away.
    /// </summary>
    public void AddState(int _state)
    {
        if (ItemFading != null && ItemFading.IsPlaying()) return;

        if (MenuItem.Count > 0)
        {
            AudioManager.Instance.PlayUISelect();
            menuSelect = true;
            MenuItemBtn.Push(EventSystem.current.currentSelectedGameObject);

            ItemFading = _canvas[MenuItem.Peek()].DOFade(0, fadeSpeed).SetUpdate(true).OnComplete(FadeInNext);

            MenuItem.Push(_state);
        }
        else
        {
            MenuItemBtn.Push(EventSystem.current.currentSelectedGameObject);
            MenuItem.Push(_state);
            FadeInNext();
        }
    }

    private void FadeInNext()
    {
        // Focus moves to the new panel before it fades in, so input goes to it at once.
        EventSystem.current.SetSelectedGameObject(_canvas[MenuItem.Peek()].transform.GetComponent<MenuPanelManager>().GetFirstSelectableNode());

        ItemFading = _canvas[MenuItem.Peek()].DOFade(1, fadeSpeed).SetUpdate(true).SetEase(Ease.OutSine).OnComplete(FadeInFinished);
    }

    private void FadeInFinished()
    {
    }

    /// <summary>
    /// This needs at least two panels open, so the root panel cannot be closed. It pops the top
    /// panel at once and fades it out over 0.5 s, and FadeInBack then shows the new top. Example:
    /// [0,2] becomes [0]; panel 2 fades out, then panel 0 fades in and the button that opened 2 is
    /// selected again.
    /// </summary>
    public void FnBack()
    {
        if (ItemFading != null && ItemFading.IsPlaying()) return;

        if (MenuItem.Count > 1)
        {
            if (ItemFading != null && ItemFading.IsPlaying())
                ItemFading.Complete();

            AudioManager.Instance.PlayUISelect();
            menuSelect = true;

            ItemFading = _canvas[MenuItem.Pop()].DOFade(0, .5f).SetUpdate(true).OnComplete(FadeInBack);
        }
    }

    private void FadeInBack()
    {
        if (ItemFading != null && ItemFading.IsPlaying())
            ItemFading.Complete();

        ItemFading = _canvas[MenuItem.Peek()].DOFade(1, fadeSpeed).SetUpdate(true).OnComplete(FadeInFinished);

        // Popping the button saved when the panel was opened keeps both stacks at the same depth.
        EventSystem.current.SetSelectedGameObject(MenuItemBtn.Pop());
    }

    public void ChangeLanguage(string Lang)
    {
        AudioManager.Instance.StopMenuMusic();
        LocManager.Instance.SetLanguage(Lang);
    }

    /// <summary>
    /// Saves the slot in StaticClass.SlotLoaded for the next scenes, then fades the current panel
    /// out over one second. A panel must be open, because Peek throws on an empty stack.
    /// </summary>
    public void LoadGameSlot(int slotNum)
    {
        AudioManager.Instance.PlayUIDown();
        StaticClass.SlotLoaded = slotNum;
        gameStarting = true;

        EventSystem.current.SetSelectedGameObject(null);

        _canvas[MenuItem.Peek()].DOFade(0, 1).SetEase(Ease.Linear).SetUpdate(true).OnComplete(LoadGameSlotFinished);
        DecorationAnim.SetTrigger("start");
    }

    void LoadGameSlotFinished()
    {
        // This fade does not call SetUpdate(true), so unlike the other fades it follows
        // Time.timeScale.
        LoadingCanvas.DOFade(1, fadeSpeed);
    }

    /// <summary>
    /// Fades the full-screen Fader to black over one second. BlackOut then stops the menu music and
    /// loads the "loader" scene by name, so that scene must be in the build settings.
    /// </summary>
    public void StartingGame()
    {
        Fader.DOFade(1, 1).SetEase(Ease.Linear).SetUpdate(true).OnComplete(BlackOut);
    }

    void BlackOut()
    {
        AudioManager.Instance.StopMenuMusic();
        SceneManager.LoadScene("loader");
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void ShowCredits()
    {
    }
}
