/*
 * Acts as a trigger zone that does its work once. The first Player-tagged collider to enter
 * disables its BoxCollider2D and passes this component to GameController.SetScene. deactivate sets
 * it up to fire again.
 */
using UnityEngine;

public class ChapterStuff : MonoBehaviour
{
    public bool HideEditorView = false;

    private bool loaded = false;

    public GameChapter Chapter;
    public bool FirstLoad;

    // Use this for initialization
    void Start()
    {

    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (loaded) return;

        if (col.CompareTag("Player"))
        {
            activate();
        }
    }

    private void activate()
    {
        if (loaded) return;

        loaded = true;

        // Disabling the collider, together with the loaded flag, stops a second entry from
        // re-registering the scene.
        GetComponent<BoxCollider2D>().enabled = false;
        ActivateScene();
    }

    public void deactivate()
    {
        loaded = false;
        // Clearing the flag and enabling the collider lets the next Player entry call SetScene
        // again.
        GetComponent<BoxCollider2D>().enabled = true;
    }

    private void ActivateScene()
    {
        Singleton<GameController>.Instance.SetScene(this);
    }
}
