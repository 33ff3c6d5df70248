/*
 * Builds both action maps in code, each action with its default keyboard or mouse binding, and
 * exposes them through PlayerActions and UIActions. The maps start disabled, so nothing is read
 * until a caller enables a map with Enable. Disable turns every action of that map off again. The
 * two maps share some keys, so which actions answer a key depends on which maps are enabled.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The wrapper for the PlayerControls input actions asset: a "Player" map for the desk (rotation,
/// mouse wheel, address keypad) and a "UI" map for menus and game speed. Each instance owns its own
/// actions, so every script enables and disables only the maps it created.
/// </summary>
public class PlayerControls
{
    public PlayerActions Player { get; }
    public UIActions UI { get; }

    public PlayerControls()
    {
        Player = new PlayerActions(new InputActionMap("Player"));
        UI = new UIActions(new InputActionMap("UI"));
    }

    public class PlayerActions
    {
        readonly InputActionMap map;
        public InputAction Rotate { get; }
        public InputAction ReverseRotate { get; }
        public InputAction ResetRotation { get; }
        public InputAction MouseWheel { get; }
        public InputAction Num0 { get; }
        public InputAction Num1 { get; }
        public InputAction Num2 { get; }
        public InputAction Num3 { get; }
        public InputAction Num4 { get; }
        public InputAction Num5 { get; }
        public InputAction Num6 { get; }
        public InputAction Num7 { get; }
        public InputAction Num8 { get; }
        public InputAction Num9 { get; }
        public InputAction AssignAddres { get; }
        public InputAction DeleteAddressNumber { get; }

        public PlayerActions(InputActionMap map)
        {
            this.map = map;
            // E and Q also drive the UI map's TabRight and TabLeft. With both maps enabled, one
            // press fires an action in each.
            Rotate = map.AddAction("Rotate", InputActionType.Button, "<Keyboard>/e");
            ReverseRotate = map.AddAction("ReverseRotate", InputActionType.Button, "<Keyboard>/q");
            ResetRotation = map.AddAction("ResetRotation", InputActionType.Button, "<Keyboard>/r");
            // A Value action on the wheel's vertical axis: ReadValue<float> gives the signed
            // scroll amount.
            MouseWheel = map.AddAction("MouseWheel", InputActionType.Value, "<Mouse>/scroll/y");
            Num0 = Digit(0);
            Num1 = Digit(1);
            Num2 = Digit(2);
            Num3 = Digit(3);
            Num4 = Digit(4);
            Num5 = Digit(5);
            Num6 = Digit(6);
            Num7 = Digit(7);
            Num8 = Digit(8);
            Num9 = Digit(9);
            // Enter is also bound to the UI map's Submit. The numpad Enter is added as a second
            // binding, so either key triggers the action.
            AssignAddres = map.AddAction("AssignAddres", InputActionType.Button, "<Keyboard>/enter");
            AssignAddres.AddBinding("<Keyboard>/numpadEnter");
            DeleteAddressNumber = map.AddAction("DeleteAddressNumber", InputActionType.Button, "<Keyboard>/backspace");
        }

        // Each digit answers to the number row and to the numpad.
        InputAction Digit(int digit)
        {
            // For example, Digit(3) makes the action "Num3" bound to "<Keyboard>/3" and
            // "<Keyboard>/numpad3".
            InputAction action = map.AddAction("Num" + digit, InputActionType.Button, "<Keyboard>/" + digit);
            action.AddBinding("<Keyboard>/numpad" + digit);
            return action;
        }

        /// <summary>
        /// Enables or disables every action of this map only, leaving the UI map as it is.
        /// </summary>
        public void Enable() => map.Enable();
        public void Disable() => map.Disable();
    }

    public class UIActions
    {
        readonly InputActionMap map;
        public InputAction Submit { get; }
        public InputAction Cancel { get; }
        public InputAction Test { get; }
        public InputAction Start { get; }
        public InputAction TabLeft { get; }
        public InputAction TabRight { get; }
        public InputAction HideUI { get; }
        public InputAction SpeedUp { get; }
        public InputAction SpeedDown { get; }
        public InputAction SpeedZero { get; }

        public UIActions(InputActionMap map)
        {
            this.map = map;
            Submit = map.AddAction("Submit", InputActionType.Button, "<Keyboard>/enter");
            Cancel = map.AddAction("Cancel", InputActionType.Button, "<Keyboard>/escape");
            Test = map.AddAction("Test", InputActionType.Button, "<Keyboard>/f12");
            Start = map.AddAction("Start", InputActionType.Button, "<Keyboard>/space");
            TabLeft = map.AddAction("TabLeft", InputActionType.Button, "<Keyboard>/q");
            TabRight = map.AddAction("TabRight", InputActionType.Button, "<Keyboard>/e");
            HideUI = map.AddAction("HideUI", InputActionType.Button, "<Keyboard>/h");
            // The speed keys exist only on the numpad: plus, minus and multiply.
            SpeedUp = map.AddAction("SpeedUp", InputActionType.Button, "<Keyboard>/numpadPlus");
            SpeedDown = map.AddAction("SpeedDown", InputActionType.Button, "<Keyboard>/numpadMinus");
            SpeedZero = map.AddAction("SpeedZero", InputActionType.Button, "<Keyboard>/numpadMultiply");
        }

        public void Enable() => map.Enable();
        public void Disable() => map.Disable();
    }
}
