/*
 * Toggles a pause state on the Player map's Pause action. Pausing stops scaled time, shows the
 * pause panel, calls InputManager's SwitchToUI, focuses the first button and frees the cursor.
 * Unpausing reverses each step, calls SwitchToPlayer and locks the cursor. Home and Restart both
 * unpause before loading a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    [Header("UI Panels & Focus")]
    public GameObject pauseMenuUI;
    public Selectable firstPauseSelectable; // assign your first button here

    private bool isPaused;

    private void Update()
    {
        // Handle the Pause action
        if (InputManager.Instance.Actions.Player.Pause.triggered)
        {
            if (isPaused)
            {
                Unpause();
            }
            else
            {
                DoPause();
            }
        }
    }

    public void DoPause()
    {
        isPaused = true;
        // A time scale of 0 freezes physics and anything driven by Time.deltaTime until Unpause
        // sets it back to 1.
        Time.timeScale = 0f;
        pauseMenuUI.SetActive(true);

        // Switch to UI context
        InputManager.Instance.SwitchToUI();

        // Focus the first button
        EventSystem.current.SetSelectedGameObject(null); // clear any old selection
        // firstPauseSelectable must be assigned, since its gameObject is read here.
        EventSystem.current.SetSelectedGameObject(firstPauseSelectable.gameObject);

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    public void Unpause()
    {
        isPaused = false;
        Time.timeScale = 1f;
        pauseMenuUI.SetActive(false);

        // Switch back to Player context
        InputManager.Instance.SwitchToPlayer();

        Cursor.visible = false;
        // A locked cursor is hidden and held in place during play.
        Cursor.lockState = CursorLockMode.Locked;
    }

    public void Resume()
    {
        Unpause();
    }

    public void Home()
    {
        Unpause();
        // Unpause has to come first because Time.timeScale is static and persists across scene
        // loads, so a loaded scene would otherwise start frozen.
        SceneManager.LoadScene("MainMenu");
    }

    public void Restart()
    {
        Unpause();
        // Reloads the current scene by its build index, with time and input already restored by
        // Unpause.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
