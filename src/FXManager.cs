/*
 * Spawns visual effects for a player landing, dying and respawning, and also passes landings and
 * deaths on to the audio manager. Other code reaches it through a static instance that is found
 * the first time it is needed. The landing effect depends on terrain type: grass gets the leaves
 * prefab, water, trampoline and tube get no effect, and any other type gets the smoke prefab.
 */
using UnityEngine;

public class FXManager : MonoBehaviour {

	private static FXManager instance;

	[Header("Player Effects")]
	public GameObject fxJumpLandLeaves;
	public GameObject fxJumpLandSmoke;
	public GameObject fxDie;
	public GameObject fxRespawn;

	/// <summary>
	/// Finds the object tagged FXManager on first access and caches its FXManager component. If
	/// that object has no FXManager, one is added to it. Later calls return the cached reference.
	/// </summary>
	public static FXManager Instance {
		get {
			if (instance != null) {
				return instance;
			}

			FXManager _instance = GameObject.FindGameObjectWithTag("FXManager").GetComponent<FXManager>();
			if (_instance != null) {
				instance = _instance;
			} else {
				instance = GameObject.FindGameObjectWithTag("FXManager").AddComponent<FXManager>();
			}

			return instance;
		}
	}

	// Use this for initialization
	void Start() {

	}

	// Update is called once per frame
	void Update() {

	}

	/// <summary>
	/// The tag is mapped to a terrain type once, and that type picks both the landing sound and the
	/// landing effect.
	/// </summary>
	public void PlayerJumpEnd(Vector3 pos, string terrain_tag) {
		var terrain_type = Terrain.GetTerrainType(terrain_tag);
		Singleton<AudioManager>.Instance.PlayerJumpEnd(pos, terrain_type);

		switch (terrain_type) {
			case TERRAINTYPE.GRASS:
				var g = Instantiate(fxJumpLandLeaves);
				g.transform.position = pos;
				break;
			case TERRAINTYPE.WATER:
				break;
			case TERRAINTYPE.TRAMPOLINE:
				break;
			case TERRAINTYPE.TUBE:
				break;
			default:
				var d = Instantiate(fxJumpLandSmoke);
				d.transform.position = pos;
				break;
		}
	}

	public void PlayerDie(Vector3 pos) {
		Singleton<AudioManager>.Instance.PlayDie(pos);
		Instantiate(fxDie, pos, new Quaternion());
	}

	public void PlayerRespawn(Vector3 pos) {
		Instantiate(fxRespawn, pos, new Quaternion());
	}
}
