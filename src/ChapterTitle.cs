/*
 * Shows the chapter title when a collider whose tag passes Util.ColliderHasPermission enters.
 * Entry enables the attached virtual camera and builds localized chapter text. Music starts after
 * 1 s if an event is set. After 2 s the text goes to the CanvasHelper box, which fades in for 2 s,
 * holds for 7 s, then fades out for 2 s while timed music stops. Exit disables the virtual camera
 * and can disable the trigger.
 */
using System;
using Cinemachine;
using DG.Tweening;
using FMODUnity;
using TMPro;
using UnityEngine;

public class ChapterTitle : MonoBehaviour
{

    bool ShouldLockPlayerWhileShowingTitle = false;

    [SerializeField]
    private EventReference Event;

    private bool loaded = false;
    private bool WasAlreadyActivated = false;

    CinemachineVirtualCamera vcam;
    string ChapterNumDisplay;
    string ChapterTitleDisplay;

    Tween TweenTitle;

    Color LineColor = Color.white;

    [SerializeField]
    private bool ActivateOnlyOnce = true;

    [SerializeField]
    private RelevantTags[] RelevantCollidersTags = new RelevantTags[1];

    float TimeTitleWillKeepDisplaying = 2;

    // Use this for initialization
    void Start()
    {
        vcam = GetComponent<CinemachineVirtualCamera>();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (!Util.ColliderHasPermission(col.tag, RelevantCollidersTags))
        {
            return;
        }
        ShowTitle(true);
        WasAlreadyActivated = true;
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (!Util.ColliderHasPermission(col.tag, RelevantCollidersTags))
        {
            return;
        }
        ShowTitle(false);

        // The collider is disabled only on an exit that follows an entry, so with ActivateOnlyOnce
        // the title shows once per trigger.
        if (ActivateOnlyOnce && WasAlreadyActivated)
        {
            GetComponent<Collider2D>().enabled = false;
        }
    }


    public void ShowTitle(bool show)
    {

        if (show)
        {

            // ChapterID is shown plus one, so ID 0 is displayed as 1 after the localized text for
            // lt_chapterText.
            ChapterNumDisplay = String.Format("{0} {1}", Singleton<LocManager>.Instance.getKeyVal("lt_chapterText"), (Singleton<GameController>.Instance.ActiveGameChapter.ChapterID + 1));
            ChapterTitleDisplay = Singleton<LocManager>.Instance.getKeyVal(Singleton<GameController>.Instance.ActiveGameChapter.ChapterTitle);


            if (vcam != null)
            {
                vcam.enabled = true;
            }

            // A pending earlier delay is completed before a new one starts; only this 2 s delay is
            // tracked, not the fades that follow it.
            if (TweenTitle != null)
            {
                if (TweenTitle.IsPlaying())
                {
                    TweenTitle.Complete();
                }
            }

            TweenTitle = DOVirtual.DelayedCall(2, ShowTitleDelay);

            /* call the function to play music, if music is not null */
            if (!Event.IsNull)
            {
                DOVirtual.DelayedCall(1, ShowTitleMusicDelay);
            }
           
        }


        else
        {

            if (vcam != null)
            {
                vcam.enabled = false;
            }

        }
    }

    void ShowTitleMusicDelay()
    {
        Singleton<AudioManager>.Instance.PlayTimedMusic(Event, false, this);
    }

    void UnlockPlayer()
    {
    }

    void ShowTitleDelay()
    {
        Singleton<CanvasHelper>.Instance.txtChapterText.text = $"<size=40>- {ChapterNumDisplay} -</size>\n{ChapterTitleDisplay}";
        // HideTitle runs when the fade-in ends, so the box is fully gone 2 + 2 + 7 + 2 = 13 s
        // after entry.
        Singleton<CanvasHelper>.Instance.ChapterBox.DOFade(1, 2).SetEase(Ease.InSine).OnComplete(HideTitle);
    }
    void HideTitle()
    {
        DOVirtual.DelayedCall(7, HideTitleEnd);
    }
    void HideTitleEnd()
    {
        Singleton<CanvasHelper>.Instance.ChapterBox.DOFade(0, 2).SetEase(Ease.InOutSine);

        // Timed music stops here whether or not this trigger started any.
        Singleton<AudioManager>.Instance.StopTimedMusic();
    }

    public void EndTrigger()
    {
        // This starts the 7 s hold and the fade-out without cancelling a title sequence already
        // running.
        HideTitle();
    }

}
