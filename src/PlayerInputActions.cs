using UnityEngine.InputSystem;
using ActionType = UnityEngine.InputSystem.InputActionType;

/// <summary>
/// The project's input actions: map Player (Jump, Use, Menu buttons and MoveHorizontal, a Vector2
/// whose x moves and y looks) and map UI.
/// </summary>
public class PlayerInputActions
{
    public readonly PlayerActions Player = new PlayerActions();
    public readonly UIActions UI = new UIActions();

    public class PlayerActions
    {
        private readonly InputActionMap map = new InputActionMap("Player");
        public readonly InputAction Jump, Use, Menu, MoveHorizontal;

        public PlayerActions()
        {
            Jump = map.AddAction("Jump", ActionType.Button);
            Use = map.AddAction("Use", ActionType.Button);
            Menu = map.AddAction("Menu", ActionType.Button);
            MoveHorizontal = map.AddAction("MoveHorizontal", ActionType.Value);
        }

        public void Enable() { map.Enable(); }
        public void Disable() { map.Disable(); }
    }

    public class UIActions
    {
        private readonly InputActionMap map = new InputActionMap("UI");

        public void Enable() { map.Enable(); }
        public void Disable() { map.Disable(); }
    }
}
