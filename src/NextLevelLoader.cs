/*
 * One-shot trigger: when a Player-tagged collider enters, it asks GameController to unload the
 * previous level or load SceneToLoad, then disables its BoxCollider2D.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using NaughtyAttributes;

public class NextLevelLoader : MonoBehaviour
{
    private Color LineColor = Color.white;

    
    public bool Unload;

    [ShowIf("IsLoader")]
    [Scene] public string SceneToLoad;

    /// <summary>
    /// Used by ShowIf so SceneToLoad shows in the inspector only when Unload is off.
    /// </summary>
    public bool IsLoader() {
        return !Unload;
    }

    private bool loaded;

    /// <summary>
    /// Both branches run only for the Player tag.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (loaded)
            return;

        // With Unload set, this call sets loaded, so LoadNextLevel below returns at once; one
        // entry never does both.
        if (Unload && col.tag == "Player")
            UnloadPreviousLevel();

        if (col.tag == "Player")
            LoadNextLevel();

    }


    private void UnloadPreviousLevel()
    {
        if (loaded)
            return;

        loaded = true;
        GetComponent<BoxCollider2D>().enabled = false;

        

        // Puts the active player in this loader's scene before the previous level is unloaded.
        if (Singleton<GameController>.Instance.ActivePlayer.gameObject.scene != gameObject.scene)
        {
            SceneManager.MoveGameObjectToScene(Singleton<GameController>.Instance.ActivePlayer.gameObject, gameObject.scene);
        }

        Singleton<GameController>.Instance.UnloadPreviousLevel();


    }

    private void LoadNextLevel()
    {
        if (loaded)
            return;

        loaded = true;
        GetComponent<BoxCollider2D>().enabled = false;

        Singleton<GameController>.Instance.LoadNextLevel(SceneToLoad);
    }
}
