/*
 * Outside the editor, Awake locks and hides the cursor; LoadFade fires the Animator's "fade"
 * trigger and LoadNextScene loads MainMenu by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using FMODUnity;
using UnityEngine.Video;
public class MovieController : MonoBehaviour
{
    AsyncOperation operation;
    
    void Awake()
    {
        if (!Application.isEditor)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }    
    }

    void LoadFade() {
     

      GetComponent<Animator>().SetTrigger("fade");

    }

    public void LoadNextScene()
    {
        SceneManager.LoadScene("MainMenu");

    }

 

}
