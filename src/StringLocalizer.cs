/*
 * Treats this object's TextMeshProUGUI text, or else its TextMeshPro text, as a LocManager key and
 * swaps in the returned value unless it is null.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StringLocalizer : MonoBehaviour
{

	void Start ()
	{
		//localize text with String Manager
		TextMeshProUGUI t = GetComponent<TextMeshProUGUI> ();
		if (t != null) {
			string str = LocManager.Instance.getKeyVal (t.text);
			if (str != null) {
				t.text = str;
			}
			return;
		}
		TextMeshPro tmp =  GetComponent<TextMeshPro>();
		if (tmp != null) {
			string str = LocManager.Instance.getKeyVal(tmp.text);
			if (str != null) {
				tmp.text = str;
			}
			return;
		}
	}
}
