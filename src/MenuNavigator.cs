/*
 * Drives gamepad or keyboard navigation over whichever of the main, pause or audio panels is
 * active. Each frame it stops early when none of them is shown. When nothing is selected and
 * navigation input arrives, it restores a first selection, checking panels in the order main,
 * pause, audio. It then moves a selected Slider along the horizontal Navigate axis, or on Submit
 * invokes the selected Button's onClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuNavigator : MonoBehaviour
{
    [Header("Paneli")]
    [Tooltip("Glavni menu (u MainMenu sceni)")]
    [SerializeField] private GameObject mainMenuPanel;

    [Tooltip("Pause menu (u level scenama)")]
    [SerializeField] private GameObject pauseMenuPanel;

    [Tooltip("Audio menu (može biti child pause ili main)")]
    [SerializeField] private GameObject audioMenuPanel;

    [Header("Prve selekcije")]
    [SerializeField] private Selectable firstMainSelectable;
    [SerializeField] private Selectable firstPauseSelectable;
    [SerializeField] private Selectable firstAudioSelectable;

    private bool upHeld;
    private bool downHeld;
    private bool lastPauseState;
    private bool leftHeld;
    private bool rightHeld;

    public InputSystem_Actions.UIActions uiActions;

    public void OnDisable()
    {
    }
    private void Start()
    {
        // The UI actions are fetched in Start, so Update depends on InputManager.Instance already
        // existing at that point.
        uiActions = InputManager.Instance.Actions.UI;
    }
    private void OnEnable()
    {
        // Only the main menu gets an initial selection on enable. The pause and audio panels get
        // theirs once navigation input arrives.
        if (mainMenuPanel != null && mainMenuPanel.activeInHierarchy)
        {
            EventSystem.current.SetSelectedGameObject(firstMainSelectable.gameObject);
        }
    }

    void Update()
    {
        if ((mainMenuPanel == null || !mainMenuPanel.activeInHierarchy) &&
            (pauseMenuPanel == null || !pauseMenuPanel.activeInHierarchy) &&
            (audioMenuPanel == null || !audioMenuPanel.activeInHierarchy))
        {
            return;
        }

        var eventSystem = EventSystem.current;
        var currentSelected = eventSystem.currentSelectedGameObject;

        // Stick deflection past 0.5 on either axis, or a fired Navigate, Submit or Cancel, counts
        // as navigation input.
        bool anyNavigationInput = Mathf.Abs(uiActions.Navigate.ReadValue<Vector2>().y) > 0.5f ||
                    Mathf.Abs(uiActions.Navigate.ReadValue<Vector2>().x) > 0.5f ||
                    uiActions.Navigate.triggered ||
                    uiActions.Submit.triggered ||
                    uiActions.Cancel.triggered;


        // When nothing is selected, input first restores the first selectable of the
        // highest-priority active panel. Processing then continues with that selection in the same
        // frame.
        if (currentSelected == null && anyNavigationInput)
        {
            if (mainMenuPanel != null && mainMenuPanel.activeInHierarchy)
            {
                eventSystem.SetSelectedGameObject(firstMainSelectable.gameObject);
            }
            else if (pauseMenuPanel != null && pauseMenuPanel.activeInHierarchy)
            {
                eventSystem.SetSelectedGameObject(firstPauseSelectable.gameObject);
            }
            else if (audioMenuPanel != null && audioMenuPanel.activeInHierarchy)
            {
                eventSystem.SetSelectedGameObject(firstAudioSelectable.gameObject);
            }

            currentSelected = eventSystem.currentSelectedGameObject;
            if (currentSelected == null) return;
        }


        try
        {
            if (currentSelected == null) return;

            var selectable = currentSelected.GetComponent<Selectable>();
            // A selected object without a Selectable is not navigated.
            if (selectable == null) return;
        }
        catch (System.Exception e)
        {
            Debug.LogError("Error accessing Selectable component: " + e.Message);
            return;
        }

        // A selected Slider consumes the frame: horizontal input changes its value, and Submit is
        // not checked.
        if (currentSelected.GetComponent<Slider>() != null)
        {
            float input = uiActions.Navigate.ReadValue<Vector2>().x;
            if (Mathf.Abs(input) > 0.5f)
            {
                Slider s = currentSelected.GetComponent<Slider>();
                // The value moves 5 units per second at full deflection, scaled by the input, and
                // is clamped to the slider's range. For example, an input of 0.8 at 60 fps adds
                // about 0.067 per frame.
                s.value = Mathf.Clamp(s.value + input * 5f * Time.deltaTime, s.minValue, s.maxValue);
            }
            return;
        }

        if (uiActions.Submit.triggered)
        {
            Button b = currentSelected.GetComponent<Button>();
            // onClick is invoked directly, and only for a Button that is active in the hierarchy.
            if (b != null && b.gameObject.activeInHierarchy)
                b.onClick.Invoke();
        }
    }
}
