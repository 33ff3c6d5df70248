// Stand-in for Unity's Input System package: action maps and actions with bindings, whose
// started/performed/canceled fire from the key, mouse and wheel state the host sets through
// UnityStandIn.HostInput, once per frame before Update, as the package does. Not the package.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public static class InputSystem
    {
        internal static readonly List<InputAction> s_Enabled = new List<InputAction>();

        internal static void Dispatch()
        {
            foreach (InputAction action in s_Enabled.ToArray())
                if (action.enabled) action.Update();
        }

        internal static void ResetState() => s_Enabled.Clear();

        /// <summary>Key names of binding paths as the package spells them.</summary>
        internal static KeyCode KeyOf(string control)
        {
            switch (control)
            {
                case "enter": return KeyCode.Return;
                case "numpadEnter": return KeyCode.KeypadEnter;
                case "backspace": return KeyCode.Backspace;
                case "escape": return KeyCode.Escape;
                case "space": return KeyCode.Space;
                case "tab": return KeyCode.Tab;
                case "delete": return KeyCode.Delete;
                case "leftShift": return KeyCode.LeftShift;
                case "rightShift": return KeyCode.RightShift;
                case "leftCtrl": return KeyCode.LeftControl;
                case "numpadPlus": return KeyCode.KeypadPlus;
                case "numpadMinus": return KeyCode.KeypadMinus;
                case "numpadMultiply": return KeyCode.KeypadMultiply;
                case "leftArrow": return KeyCode.LeftArrow;
                case "rightArrow": return KeyCode.RightArrow;
                case "upArrow": return KeyCode.UpArrow;
                case "downArrow": return KeyCode.DownArrow;
                case "leftButton": return KeyCode.Mouse0;
                case "rightButton": return KeyCode.Mouse1;
                case "middleButton": return KeyCode.Mouse2;
            }
            if (control.Length == 1 && char.IsLetter(control[0])) return KeyCode.A + (char.ToLowerInvariant(control[0]) - 'a');
            if (control.Length == 1 && char.IsDigit(control[0])) return KeyCode.Alpha0 + (control[0] - '0');
            if (control.StartsWith("numpad") && control.Length == 7 && char.IsDigit(control[6])) return KeyCode.Keypad0 + (control[6] - '0');
            if (control.Length >= 2 && control[0] == 'f' && int.TryParse(control.Substring(1), out int f)) return KeyCode.F1 + f - 1;
            return KeyCode.None;
        }
    }

    public class InputBinding
    {
        public string path;
        public InputBinding(string path) { this.path = path; }

        internal float Read(out bool down, out bool up)
        {
            down = up = false;
            int slash = path.IndexOf('/');
            string device = path.Substring(0, slash), control = path.Substring(slash + 1);
            if (device == "<Mouse>" && control == "scroll/y") return Input.s_Scroll;
            // Mouse position always reads 0 in this stub. In the package, a binding to it gives
            // the pointer's position as a Vector2.
            if (device == "<Mouse>" && control == "position") return 0f;
            // Bindings to any device other than keyboard and mouse read 0 here, whereas the
            // package reads gamepads and other devices too.
            if (device != "<Keyboard>" && device != "<Mouse>") return 0f;
            KeyCode key = InputSystem.KeyOf(control);
            if (key == KeyCode.None) return 0f;
            down = Input.GetKeyDown(key);
            up = Input.GetKeyUp(key);
            return Input.GetKey(key) ? 1f : 0f;
        }
    }

    public sealed class InputAction
    {
        public readonly string name;
        public readonly InputActionType type;
        internal readonly List<InputBinding> m_Bindings = new List<InputBinding>();
        internal InputActionMap m_Map;
        float m_Value;
        int m_PerformedFrame = -1, m_StartedFrame = -1, m_CanceledFrame = -1;
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name; this.type = type;
            if (binding != null) m_Bindings.Add(new InputBinding(binding));
        }

        public IReadOnlyList<InputBinding> bindings => m_Bindings;
        public InputActionMap actionMap => m_Map;
        public bool enabled { get; private set; }
        public bool triggered => m_PerformedFrame == Time.frameCount;
        public bool WasPressedThisFrame() => m_StartedFrame == Time.frameCount;
        public bool WasReleasedThisFrame() => m_CanceledFrame == Time.frameCount;
        public bool WasPerformedThisFrame() => triggered;
        public bool IsPressed() => m_Value != 0;
        /// <summary>
        /// Returns an empty BindingSyntax, so nothing can be chained onto the new binding as the
        /// package allows.
        /// </summary>
        public InputActionSetupExtensions.BindingSyntax AddBinding(string path) { m_Bindings.Add(new InputBinding(path)); return default; }

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            phase = InputActionPhase.Waiting;
            InputSystem.s_Enabled.Add(this);
        }
        public void Disable()
        {
            if (!enabled) return;
            if (m_Value != 0) { m_Value = 0; canceled?.Invoke(new CallbackContext(this, InputActionPhase.Canceled)); }
            enabled = false;
            phase = InputActionPhase.Disabled;
            InputSystem.s_Enabled.Remove(this);
        }

        public TValue ReadValue<TValue>() where TValue : struct => Convert<TValue>(m_Value);
        internal static TValue Convert<TValue>(float v) where TValue : struct
        {
            // This stub converts only float, bool, int and Vector2, giving Vector2 as (0, value)
            // and any other type its default. The package instead returns the control's own value
            // and throws when the requested type does not match it.
            object o = typeof(TValue) == typeof(float) ? v : typeof(TValue) == typeof(bool) ? v != 0 : typeof(TValue) == typeof(int) ? (int)v
                : typeof(TValue) == typeof(Vector2) ? new Vector2(0, v) : (object)default(TValue);
            return (TValue)o;
        }

        internal void Update()
        {
            float value = 0f;
            bool anyDown = false, anyUp = false;
            foreach (InputBinding b in m_Bindings)
            {
                float v = b.Read(out bool down, out bool up);
                if (Math.Abs(v) > Math.Abs(value)) value = v;
                anyDown |= down; anyUp |= up;
            }
            float old = m_Value;
            m_Value = value;
            if (type == InputActionType.Button)
            {
                if (anyDown) { Start(); Perform(); }
                else if (anyUp && value == 0) Cancel();
            }
            else if (value != 0)
            {
                if (old == 0) Start();
                Perform();
            }
            else if (old != 0) Cancel();
        }

        void Start() { m_StartedFrame = Time.frameCount; phase = InputActionPhase.Started; Raise(started); }
        void Perform() { m_PerformedFrame = Time.frameCount; phase = InputActionPhase.Performed; Raise(performed); }
        void Cancel() { m_CanceledFrame = Time.frameCount; phase = InputActionPhase.Canceled; Raise(canceled); phase = InputActionPhase.Waiting; }

        // As the package does, an exception in a callback is logged and the other callbacks still run.
        void Raise(Action<CallbackContext> callbacks)
        {
            if (callbacks == null) return;
            foreach (Action<CallbackContext> callback in callbacks.GetInvocationList())
            {
                try { callback(new CallbackContext(this, phase)); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal float value => m_Value;

        public struct CallbackContext
        {
            readonly InputAction m_Action;
            readonly InputActionPhase m_Phase;
            internal CallbackContext(InputAction action, InputActionPhase phase) { m_Action = action; m_Phase = phase; }
            public InputAction action => m_Action;
            public InputActionPhase phase => m_Phase;
            public bool started => m_Phase == InputActionPhase.Started;
            public bool performed => m_Phase == InputActionPhase.Performed;
            public bool canceled => m_Phase == InputActionPhase.Canceled;
            public TValue ReadValue<TValue>() where TValue : struct => m_Action.ReadValue<TValue>();
            public bool ReadValueAsButton() => m_Action.value != 0;
        }
    }

    public static class InputActionSetupExtensions
    {
        public struct BindingSyntax { }
    }

    public sealed class InputActionMap : IDisposable
    {
        public readonly string name;
        readonly List<InputAction> m_Actions = new List<InputAction>();
        public InputActionMap(string name = null) { this.name = name; }
        public IReadOnlyList<InputAction> actions => m_Actions;
        public bool enabled => m_Actions.Count > 0 && m_Actions.All(a => a.enabled);
        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction(name, type, binding);
            action.m_Map = this;
            m_Actions.Add(action);
            return action;
        }
        public InputAction FindAction(string actionName, bool throwIfNotFound = false)
        {
            InputAction a = m_Actions.FirstOrDefault(x => x.name == actionName);
            if (a == null && throwIfNotFound) throw new ArgumentException("No action '" + actionName + "' in map '" + name + "'");
            return a;
        }
        public void Enable() { foreach (InputAction a in m_Actions) a.Enable(); }
        public void Disable() { foreach (InputAction a in m_Actions) a.Disable(); }
        public void Dispose() => Disable();
    }

    public abstract class InputControl
    {
        public bool isPressed => ReadFloat() != 0;
        internal abstract float ReadFloat();
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        public abstract TValue ReadValue();
    }

    public abstract class InputDevice { }

    public sealed class Mouse : InputDevice
    {
        public static Mouse current { get; } = new Mouse();
        public Controls.Vector2Control position { get; } = new Controls.Vector2Control(() => Input.mousePosition);
        public Controls.Vector2Control scroll { get; } = new Controls.Vector2Control(() => new Vector2(0, Input.s_Scroll));
        public Controls.ButtonControl leftButton { get; } = new Controls.ButtonControl(KeyCode.Mouse0);
        public Controls.ButtonControl rightButton { get; } = new Controls.ButtonControl(KeyCode.Mouse1);
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public sealed class ButtonControl : InputControl<float>
    {
        readonly KeyCode m_Key;
        internal ButtonControl(KeyCode key) { m_Key = key; }
        public override float ReadValue() => Input.GetKey(m_Key) ? 1f : 0f;
        internal override float ReadFloat() => ReadValue();
        public bool wasPressedThisFrame => Input.GetKeyDown(m_Key);
        public bool wasReleasedThisFrame => Input.GetKeyUp(m_Key);
    }

    public sealed class Vector2Control : InputControl<Vector2>
    {
        readonly Func<Vector2> m_Read;
        internal Vector2Control(Func<Vector2> read) { m_Read = read; }
        public override Vector2 ReadValue() => m_Read();
        internal override float ReadFloat() => m_Read().magnitude;
    }
}

namespace UnityEngine.InputSystem.UI
{
    /// <summary>
    /// Empty in this stub. The package's module feeds pointer, navigation and submit input from its
    /// actions to the EventSystem.
    /// </summary>
    public class InputSystemUIInputModule : EventSystems.BaseInputModule { }
}
