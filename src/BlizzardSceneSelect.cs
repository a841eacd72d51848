/*
 * Loads one of three demo scenes by name through public parameterless methods that events can
 * call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BlizzardSceneSelect : MonoBehaviour
{
	public void LoadBlizzardDemo01(){
		SceneManager.LoadScene("blizzard_demo01");
	}
	public void LoadBlizzardDemo02(){
		SceneManager.LoadScene("blizzard_demo02");
	}
	public void LoadBlizzardDemo03(){
		SceneManager.LoadScene("blizzard_demo03");
	}
}
