/*
 * Holds the one InputSystem_Actions that every script reads through InputManager.Instance. The
 * actions are made and enabled in Awake, so this stands first in each scene. SwitchToUI leaves
 * only Pause of the Player map enabled, beside the UI map; SwitchToPlayer gives the Player map
 * back.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public static InputManager Instance { get; private set; }

    public InputSystem_Actions Actions { get; private set; }

    void Awake()
    {
        Instance = this;
        Actions = new InputSystem_Actions();
        Actions.Enable();
    }

    public void SwitchToUI()
    {
        Actions.Player.Disable();
        // PauseMenu unpauses on Pause while paused
        Actions.Player.Pause.Enable();
        Actions.UI.Enable();
    }

    public void SwitchToPlayer()
    {
        Actions.UI.Disable();
        Actions.Player.Enable();
    }
}
