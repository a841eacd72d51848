/*
 * Records the object's starting x position in Awake and passes it to its own renderer's material
 * as _WindXPosition in Start.
 */
using UnityEngine;

namespace InteractiveWind2D{
	public class WindParallax : MonoBehaviour {
		
		private float originalXPosition;
		
		
		
		#region Standard MonoBehaviour Functions
		
		// Awake
		void Awake () {
			// Record original position.
			originalXPosition = transform.position.x;
		}
		
		
		// Start
		void Start () {
			// Set original position.
			GetComponent<Renderer>().material.SetFloat("_WindXPosition", this.originalXPosition);
		}
		#endregion

	}
}
