/*
 * Switches between the main menu and an audio settings panel, and ties a volume slider to the
 * global AudioListener volume saved under the musicVolume preference. Start loads the saved value
 * into the slider. ChangeVolume applies and saves it. Cancel while the audio panel is shown
 * returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class OpenAudioMenu : MonoBehaviour
{
    public GameObject audioMenuUI;
    [SerializeField] public GameObject mainMenuUI;

    [SerializeField] private Slider VolumeSlider;
    [SerializeField] private Selectable firstAudioButton;

    public InputSystem_Actions.PlayerActions playerActions;

    public InputSystem_Actions.UIActions uiActions;
    public void OnEnable()
    {
        uiActions = InputManager.Instance.Actions.UI;
    }

    public void OnDisable()
    {
    }

    public void Start()
    {
        if (!PlayerPrefs.HasKey("musicVolume"))
        {
            // The first run defaults to full volume, 1 on AudioListener's 0 to 1 scale.
            PlayerPrefs.SetFloat("musicVolume", 1);
        }
        Load();
    }

    public void Update()
    {
        // Cancel only acts while the audio panel itself is active.
        if (uiActions.Cancel.triggered && audioMenuUI.activeSelf)
        {
            Resume();
        }
    }

    public void Resume()
    {
        audioMenuUI.SetActive(false);
        mainMenuUI.SetActive(true);
        // Selection is cleared on return, and nothing here picks a new one in the main menu.
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void Pause()
    {
        mainMenuUI.SetActive(false);
        audioMenuUI.SetActive(true);

        EventSystem.current.SetSelectedGameObject(null);
        // Focus moves to the audio panel's first control so navigation starts there.
        EventSystem.current.SetSelectedGameObject(firstAudioButton.gameObject);
    }

    public void ChangeVolume()
    {
        AudioListener.volume = VolumeSlider.value;
        Save();
    }

    private void Load()
    {
        float vol = PlayerPrefs.GetFloat("musicVolume");
        // Load sets only the slider. AudioListener.volume is set in ChangeVolume, not here.
        VolumeSlider.value = vol;
    }
    public void Save()
    {
        PlayerPrefs.SetFloat("musicVolume", VolumeSlider.value);
    }
}
