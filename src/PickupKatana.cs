/*
 * Lets the player pick up a katana by pressing Interact while inside its trigger. Possession is
 * recorded in the static hasKatana flag, which KatanaSwing checks before swinging. In any scene
 * not named Level 1, the katana is picked up automatically at Start. Picking up plays the player's
 * Pickup animation, hides this object and sets the objective text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem; // New Input System

public class PickupKatana : MonoBehaviour
{
    /// <summary>
    /// Being static, the flag survives this object being deactivated and is shared by every
    /// instance. Start resets it for each scene.
    /// </summary>
    public static bool hasKatana = false;

    private bool isInRange = false;
    private Animator playerAnimator;
    public ChangeObjective changeObjective;


    public InputSystem_Actions.PlayerActions playerActions;
    public void OnEnable()
    {
        playerActions = InputManager.Instance.Actions.Player;
        // Subscribed on enable and removed on disable, so deactivating the object after pickup
        // also stops any further Interact callbacks.
        playerActions.Interact.performed += OnInteract;
    }

    public void OnDisable()
    {
        playerActions.Interact.performed -= OnInteract;
    }

    private void OnInteract(InputAction.CallbackContext ctx)
    {
        Pickup();
    }

    void Start()
    {
        // Requires an object tagged Player, with an Animator, to be in the scene at Start.
        playerAnimator = GameObject.FindWithTag("Player").GetComponent<Animator>();

        if (SceneManager.GetActiveScene().name == "Level 1")
        {
            hasKatana = false;
        }
        else
        {
            hasKatana = true;
        }
        if (hasKatana)
        {
            // Range is forced true so that Pickup's range check passes without any trigger
            // contact.
            isInRange = true;
            Pickup();
        }
    }

    void Update()
    {
    }

    void Pickup()
    {
        // Interact presses made outside the trigger are ignored.
        if (!isInRange) return; // Do nothing if not in range

        hasKatana = true;
        playerAnimator.SetTrigger("Pickup");
        gameObject.SetActive(false);
        Debug.Log("Player picked up the katana!");
        changeObjective.setText("Explore...");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isInRange = true;
            Debug.Log("Player is near the katana. Press F to pick it up.");
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isInRange = false;
            Debug.Log("Player left the katana's range.");
        }
    }
}
