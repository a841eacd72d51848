using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuAnimatorHelper : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    /// <summary>
    /// Loads nothing itself; it only forwards to CanvasHelperMainMenu.Instance.StartingGame.
    /// </summary>
    public void LoadScene()
    {
        CanvasHelperMainMenu.Instance.StartingGame();
    }
}
