/*
 * Receives Animator events on the sprite object and forwards them to the PlatformerCharacter2D on
 * its parent, the GameController or the AudioManager.
 */
using UnityEngine;

public class PlayerAnimatorHelper : MonoBehaviour
{
	PlatformerCharacter2D playerController;

	public Transform step_pos;

	void Start()
	{
		// Needs a parent with the controller. Jump and Step skip when it is missing, but cut_idle
		// does not.
		playerController = gameObject.transform.parent.GetComponent<PlatformerCharacter2D>();
	}


	void Update()
	{

	}

	public void GetTotemPlayerReceivedSoul()
	{
		Singleton<GameController>.Instance.GetTotemReturnPosition();
	}

	public void PlaySoulReceivedSound()
	{
		Singleton<AudioManager>.Instance.PlayOneShot("event:/sfx/environment/sfx_explosion", transform.position);
	}
	
	public void Jump()
	{
		if (playerController != null)
		{
			playerController.PlayJumpStart();
		}
	}
	
	public void Step()
	{
		if (playerController != null)
		{
			playerController.PlayStep();
		}
	}

	public void cut_idle()
	{
		playerController.setAnim("cut_front_idle");
	}
}
