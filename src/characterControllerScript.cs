using UnityEngine;

/// <summary>
/// Holds the inputs given for this step (live or replayed) and hands them to PlatformerCharacter2D.
/// </summary>
public class characterControllerScript : MonoBehaviour
{
    private PlatformerCharacter2D character;
    private playerInputStruct inputs;

    void Awake()
    {
        character = GetComponent<PlatformerCharacter2D>();
    }

    public void givenInputs(playerInputStruct _inputs)
    {
        inputs = _inputs;
    }

    public void move()
    {
        move(false);
    }

    public void move(bool pushing)
    {
        character.Move(inputs.horizontalInput, inputs.verticalInput, inputs.jumpPressed, inputs.usePressed, pushing);
    }

    public void Use(actorObject actor)
    {
        character.Use(actor);
    }

    public void reset()
    {
        inputs = new playerInputStruct();
    }

    /// <summary>
    /// A ghost whose record has run out gets no more input, so it stops where it stands.
    /// </summary>
    public void moveDeadGhost()
    {
        reset();
        move();
    }
}
