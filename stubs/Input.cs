// Stand-in for Unity's Input System package (UnityEngine.InputSystem): action assets, maps and
// actions built in code, read from a keyboard on which whoever runs the frames presses keys.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class Keyboard
    {
        public static Keyboard current = new Keyboard();
        readonly HashSet<string> held = new HashSet<string>();
        readonly HashSet<string> pressedSinceUpdate = new HashSet<string>();
        internal HashSet<string> wentDown = new HashSet<string>();

        /// <summary>Presses a key, named as in binding paths ("space" for "&lt;Keyboard&gt;/space"); the stand-in's own.</summary>
        public void Press(string key)
        {
            if (held.Add(key)) pressedSinceUpdate.Add(key);
        }

        /// <summary>Releases a key; the stand-in's own.</summary>
        public void Release(string key) => held.Remove(key);

        internal bool IsHeld(string key) => held.Contains(key);

        internal void Update()
        {
            wentDown = new HashSet<string>(pressedSinceUpdate);
            pressedSinceUpdate.Clear();
        }
    }

    public enum InputActionType { Value, Button, PassThrough }

    public static class InputSystem
    {
        internal static readonly List<InputAction> actions = new List<InputAction>();

        // The input update at the start of a frame.
        internal static void Update()
        {
            Keyboard.current.Update();
            foreach (InputAction a in actions.ToList())
            {
                a.isTriggered = a.enabled && a.keys.Any(Keyboard.current.wentDown.Contains);
                if (a.isTriggered) a.Perform();
            }
        }
    }

    public class InputActionAsset : ScriptableObject
    {
        readonly List<InputActionMap> maps = new List<InputActionMap>();

        public InputActionMap AddActionMap(string name)
        {
            var map = new InputActionMap(name);
            maps.Add(map);
            return map;
        }

        public void Enable() => maps.ForEach(m => m.Enable());
        public void Disable() => maps.ForEach(m => m.Disable());
    }

    public class InputActionMap
    {
        readonly List<InputAction> actions = new List<InputAction>();
        public string name { get; }
        public InputActionMap(string name) { this.name = name; }

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction(name);
            if (binding != null) action.AddBinding(binding);
            actions.Add(action);
            return action;
        }

        public InputAction FindAction(string actionNameOrId) => actions.First(a => a.name == actionNameOrId);
        public void Enable() => actions.ForEach(a => a.Enable());
        public void Disable() => actions.ForEach(a => a.Disable());
    }

    public class InputAction
    {
        internal readonly List<string> keys = new List<string>();
        readonly List<Dictionary<string, string>> composites = new List<Dictionary<string, string>>();
        internal bool isTriggered;
        public string name { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> performed;

        public InputAction(string name = null)
        {
            this.name = name;
            InputSystem.actions.Add(this);
        }

        public bool triggered => isTriggered && enabled;
        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        public void AddBinding(string path) => keys.Add(Key(path));

        public CompositeSyntax AddCompositeBinding(string composite)
        {
            var parts = new Dictionary<string, string>();
            composites.Add(parts);
            return new CompositeSyntax(this, parts);
        }

        static string Key(string path) => path.Substring(path.LastIndexOf('/') + 1);

        internal void Perform() => performed?.Invoke(new CallbackContext());

        // Only Vector2 is read: the strongest of the action's 2D composites, normalized.
        public TValue ReadValue<TValue>() where TValue : struct
        {
            Vector2 best = Vector2.zero;
            foreach (Dictionary<string, string> parts in composites)
            {
                Vector2 v = new Vector2(Part(parts, "Right") - Part(parts, "Left"), Part(parts, "Up") - Part(parts, "Down"));
                if (v.sqrMagnitude > best.sqrMagnitude) best = v;
            }
            return (TValue)(object)best.normalized;
        }

        float Part(Dictionary<string, string> parts, string part) =>
            enabled && parts.TryGetValue(part, out string key) && Keyboard.current.IsHeld(key) ? 1f : 0f;

        public struct CompositeSyntax
        {
            readonly InputAction action;
            readonly Dictionary<string, string> parts;
            internal CompositeSyntax(InputAction action, Dictionary<string, string> parts) { this.action = action; this.parts = parts; }

            public CompositeSyntax With(string name, string binding)
            {
                parts[name] = Key(binding);
                action.keys.Add(Key(binding));
                return this;
            }
        }

        public struct CallbackContext { }
    }
}
