using UnityEngine;

/* Input steps:
 * CharacterController class instantiate a new playerInputStruct
 * Input structure is getting filled depending on the control type and the input received
 * both CharacterController classes receive the input from the InputController, and interprets it depending on the current control type
 * CharacterController sends the movement commands to the PlatformerCharacter2D
*/
public struct playerInputStruct
{
	public float verticalInput;
	public float horizontalInput;
	public bool jumpPressed;
	public bool usePressed;
	/// <summary>
	/// Set on the frame the use button is released, apart from the pressed flag.
	/// </summary>
	public bool useUnPressed;
	public bool action1Pressed;
	public bool action2Pressed;
	
	public playerInputStruct(float horizontalValue, float verticalValue, bool jumpValue, bool useValue, bool useUnPressedValue,bool action1Value,bool action2Value) {
		verticalInput = verticalValue;
		horizontalInput = horizontalValue;
		jumpPressed = jumpValue;
		usePressed = useValue;
		useUnPressed = useUnPressedValue;
		action1Pressed = action1Value;
		action2Pressed = action2Value;
	}
}
