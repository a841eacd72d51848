using UnityEngine;
using Steamworks;

public class SteamBuild : MonoBehaviour {
	       //  version number
    public string version;
	// Use this for initialization
	void Start () {
		// Flags the Steam build for other scripts. The version comes from the same PlayerPrefs key
		// the version label reads.
		StaticClass.SteamBuild = true;

		StaticClass.VersionNum = PlayerPrefs.GetString("VersionNumber");

		Debug.Log (SteamUser.GetSteamID ());
		//verify steam API is running
		if (!SteamAPI.Init ()) {
			Debug.Log ("error initializing steam");
		}
	}
}
