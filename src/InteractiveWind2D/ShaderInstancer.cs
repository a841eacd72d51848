using UnityEngine;
using UnityEngine.UI;

namespace InteractiveWind2D{
	// Initializes materials for newly instantiated objects (otherwise it bricks all other objects.)
	public class ShaderInstancer : MonoBehaviour {

	
	#region Standard MonoBehaviour Functions
	
		// Awake
		void Awake () {
			// Initialize renderer materials (if there are any.)
			Renderer ownRend = GetComponent<Renderer>();
			if(ownRend != null){
				// Reading material makes a copy for this renderer. Assigning it back keeps
				// property changes off objects that share it.
				ownRend.material = ownRend.material;
			}
			// Else, new material for UI element.
			else{
				// With no Renderer present, a Graphic is assumed to exist.
				Graphic ownGraph = GetComponent<Graphic>();
				if(ownGraph.material != null){
					// A Graphic's material is shared, so it is copied explicitly.
					ownGraph.material = Instantiate(ownGraph.material);
				}
			}
		}

	#endregion
	
	}
}
