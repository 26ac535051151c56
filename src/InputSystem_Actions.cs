/*
 * The game's input actions, as Unity's Input System generates them from the actions asset. The
 * Player map holds Move, Attack, Interact, Jump, Dash, Scan, SlowTime and Pause, the UI map holds
 * Navigate, Submit and Cancel; each map is handed out as a struct of its actions.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class InputSystem_Actions
{
    public InputActionAsset asset { get; }

    private readonly InputActionMap m_Player;
    private readonly InputActionMap m_UI;

    public InputSystem_Actions()
    {
        asset = ScriptableObject.CreateInstance<InputActionAsset>();

        m_Player = asset.AddActionMap("Player");
        AddDirections(m_Player.AddAction("Move", InputActionType.Value));
        m_Player.AddAction("Attack", InputActionType.Button, "<Keyboard>/j");
        m_Player.AddAction("Interact", InputActionType.Button, "<Keyboard>/f");
        m_Player.AddAction("Jump", InputActionType.Button, "<Keyboard>/space");
        m_Player.AddAction("Dash", InputActionType.Button, "<Keyboard>/leftShift");
        m_Player.AddAction("Scan", InputActionType.Button, "<Keyboard>/q");
        m_Player.AddAction("SlowTime", InputActionType.Button, "<Keyboard>/e");
        m_Player.AddAction("Pause", InputActionType.Button, "<Keyboard>/escape");

        m_UI = asset.AddActionMap("UI");
        AddDirections(m_UI.AddAction("Navigate", InputActionType.PassThrough));
        m_UI.AddAction("Submit", InputActionType.Button, "<Keyboard>/enter");
        m_UI.AddAction("Cancel", InputActionType.Button, "<Keyboard>/escape");
    }

    private static void AddDirections(InputAction action)
    {
        action.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w").With("Down", "<Keyboard>/s")
            .With("Left", "<Keyboard>/a").With("Right", "<Keyboard>/d");
        action.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/upArrow").With("Down", "<Keyboard>/downArrow")
            .With("Left", "<Keyboard>/leftArrow").With("Right", "<Keyboard>/rightArrow");
    }

    public PlayerActions Player => new PlayerActions(this);
    public UIActions UI => new UIActions(this);

    public void Enable()
    {
        asset.Enable();
    }

    public void Disable()
    {
        asset.Disable();
    }

    public struct PlayerActions
    {
        private readonly InputActionMap m_Map;

        public PlayerActions(InputSystem_Actions wrapper)
        {
            m_Map = wrapper.m_Player;
        }

        public InputAction Move => m_Map.FindAction("Move");
        public InputAction Attack => m_Map.FindAction("Attack");
        public InputAction Interact => m_Map.FindAction("Interact");
        public InputAction Jump => m_Map.FindAction("Jump");
        public InputAction Dash => m_Map.FindAction("Dash");
        public InputAction Scan => m_Map.FindAction("Scan");
        public InputAction SlowTime => m_Map.FindAction("SlowTime");
        public InputAction Pause => m_Map.FindAction("Pause");

        public void Enable()
        {
            m_Map.Enable();
        }

        public void Disable()
        {
            m_Map.Disable();
        }
    }

    public struct UIActions
    {
        private readonly InputActionMap m_Map;

        public UIActions(InputSystem_Actions wrapper)
        {
            m_Map = wrapper.m_UI;
        }

        public InputAction Navigate => m_Map.FindAction("Navigate");
        public InputAction Submit => m_Map.FindAction("Submit");
        public InputAction Cancel => m_Map.FindAction("Cancel");

        public void Enable()
        {
            m_Map.Enable();
        }

        public void Disable()
        {
            m_Map.Disable();
        }
    }
}
