/*
 * Hands totemSoul to GameController's release method when releaseTotemSoul runs.
 */
using UnityEngine;

public class TotemAnimatorHelper : MonoBehaviour {
	public GameObject totemSoul;
	private void releaseTotemSoul(){
		GameController.Instance.GetTotemReleaseSoul (totemSoul);
	}



}
