/*
 * Starts the configured cutscene frames: flags GameController as in a cutscene, then hands the
 * prefabs to CutsceneManager; an empty list only logs.
 */
using UnityEngine;

public class srcCutsceneLoader : MonoBehaviour {
    public GameObject[] ScenesToLoad;
    public float _time = 1;
    private Color LineColor = Color.white;

    public void LaunchScene() {
        if (ScenesToLoad.Length == 0) {
            Debug.Log("No Scene to load");
            return;
        }

        Singleton<GameController>.Instance.SetCutsceneState(true);
        Singleton<CutsceneManager>.Instance.LoadScenes(ScenesToLoad);
    }
}
