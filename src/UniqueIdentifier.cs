using UnityEngine;

/// <summary>
/// It holds no data or logic. Its presence on an object is all it adds.
/// </summary>
public class UniqueIdentifier : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
