/*
 * Shows the PlayerPrefs VersionNumber string in this object's TextMeshProUGUI, or, if it has none,
 * its TextMeshPro.
 */
using UnityEngine;
using TMPro;

public class version : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{

		string versionNumber = PlayerPrefs.GetString("VersionNumber");
		TextMeshProUGUI t = GetComponent<TextMeshProUGUI> ();
		if (t != null) {
			t.text = versionNumber;
			return;
		}	
		TextMeshPro tmp =  GetComponent<TextMeshPro>();
		if (tmp != null) {
			tmp.text = versionNumber;
			return;
		}	


	}
}
