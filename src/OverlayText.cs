/*
 * Trigger that shows a localized line in the TextRight overlay when a collider with one of
 * RelevantCollidersTags enters, optionally plays an FMOD event, and starts erasing the line when
 * such a collider leaves.
 */
using UnityEngine;
using TMPro;
using NaughtyAttributes;
using FMOD.Studio;
using FMODUnity;

public class OverlayText : MonoBehaviour
{
    [SerializeField] private RelevantTags[] RelevantCollidersTags = new RelevantTags[1];
    private Color LineColor = Color.white;

    
    public string Text;

    public bool displayOnlyOnce = true;
    private bool displayed = false;

    [SerializeField] private bool PlaySound = false;
    [SerializeField] [ShowIf("PlaySound")]
    private EventReference TextAudio;
    
    private void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // displayed is never reset, so with displayOnlyOnce only the first qualifying entry shows
        // text; without it, every entry does.
        if (displayOnlyOnce && displayed)
            return;

        // A blank key leaves displayed false, so the matching exit also does nothing.
        if (string.IsNullOrWhiteSpace(Text))
            return;

        bool colliderHasPermission = false;
        foreach (var tag in RelevantCollidersTags)
        {
            // Tags are compared with the enum member's name, so each must be spelled like the
            // Unity tag.
            if (col.tag == tag.ToString())
            {
                colliderHasPermission = true;
                break;
            }
        }

        if (colliderHasPermission)
        {
            displayed = true;
            
            OverlayTextManager.Instance.WriteTextRight(Text);
            
            if (PlaySound && !TextAudio.IsNull)
                Singleton<AudioManager>.Instance.PlayOneShot(TextAudio);
        }
           

    }


    private void OnTriggerExit2D(Collider2D col)
    {
        if (!displayed)
            return;
        
        bool colliderHasPermission = false;
        foreach (var tag in RelevantCollidersTags)
        {
            if (col.tag == tag.ToString())
            {
                colliderHasPermission = true;
                break;
            }
        }

        if (colliderHasPermission)
        {
            OverlayTextManager.Instance.EraseTextRight();
        }
           
    }
}
