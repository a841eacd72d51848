/*
 * Draws the object's path as red debug lines, one per physics step, each lasting two seconds.
 */
using UnityEngine;

public class PlayerMovementVisualizer : MonoBehaviour {

	Vector3 oldPos = Vector3.zero;
	Vector3 newPos = Vector3.zero;

	private Color color = new Color(1f,0f,0f,1f);
	void Start () {
		oldPos = transform.position;
	}
	
	void FixedUpdate () {
		newPos = this.transform.position;
		Debug.DrawLine(oldPos, newPos, color, 2f);
		oldPos = newPos;
	}
}
