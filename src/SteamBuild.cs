using UnityEngine;
using Steamworks;

public class SteamBuild : MonoBehaviour {
	       //  version number
    public string version;
	// Use this for initialization
	void Start () {
		// Flags the Steam build for other scripts. The version is stored under the PlayerPrefs key
		// the version label reads, and read back from it.
		StaticClass.SteamBuild = true;

		PlayerPrefs.SetString("VersionNumber", version);
		StaticClass.VersionNum = PlayerPrefs.GetString("VersionNumber");

		Debug.Log (SteamUser.GetSteamID ());
		//verify steam API is running
		if (!SteamAPI.Init ()) {
			Debug.Log ("error initializing steam");
		}
	}
}
