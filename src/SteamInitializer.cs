using UnityEngine;
using Steamworks;

/// <summary>
/// Start is empty, so attaching this component does nothing at runtime.
/// </summary>
public class SteamInitializer: MonoBehaviour  {
	// Use this for initialization
	void Start () {
	}	
}
