/*
 * Builds the main menu in code, with an EventSystem, a main and an audio panel, buttons, a volume
 * slider and listeners wired as in the scene. Engine.Set fills the named fields of the menu
 * scripts. The tests cover the audio menu, keyboard navigation, muting kept in PlayerPrefs, the
 * pause menu in Level 1, and the cursor timer. The statics are reassigned on every MainMenu call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static GameObject mainPanel, audioPanel;
    static Button playButton, backButton, muteButton;
    static Slider volume;
    static OpenAudioMenu audioMenu;
    static MuteUnmuteAudio mute;

    // The main menu as its scene wires it.
    static void MainMenu()
    {
        Game.Load("MainMenu", () =>
        {
            Game.Make("EventSystem").AddComponent<EventSystem>();
            mainPanel = Game.Make("MainPanel");
            playButton = Game.Make("PlayButton").AddComponent<Button>();
            Button audioButton = Game.Make("AudioButton").AddComponent<Button>();
            playButton.transform.SetParent(mainPanel.transform);
            audioButton.transform.SetParent(mainPanel.transform);
            audioPanel = Game.Make("AudioPanel");
            volume = Game.Make("VolumeSlider").AddComponent<Slider>();
            muteButton = Game.Make("MuteButton").AddComponent<Button>();
            backButton = Game.Make("BackButton").AddComponent<Button>();
            foreach (Component c in new Component[] { volume, muteButton, backButton }) c.transform.SetParent(audioPanel.transform);
            // The audio panel starts hidden, so the main panel is the open one.
            audioPanel.SetActive(false);

            GameObject menus = Game.Make("Menus");
            audioMenu = menus.AddComponent<OpenAudioMenu>();
            audioMenu.audioMenuUI = audioPanel;
            audioMenu.mainMenuUI = mainPanel;
            Engine.Set(audioMenu, "VolumeSlider", volume);
            // The slider is the audio panel's first item, so opening that panel selects it.
            Engine.Set(audioMenu, "firstAudioButton", volume);
            audioButton.onClick.AddListener(audioMenu.Pause);
            backButton.onClick.AddListener(audioMenu.Resume);
            // ChangeVolume takes no argument, so the float passed by the event is dropped.
            volume.onValueChanged.AddListener(v => audioMenu.ChangeVolume());

            mute = menus.AddComponent<MuteUnmuteAudio>();
            Engine.Set(mute, "soundOnIcon", Game.Make("SoundOn").AddComponent<Image>());
            Engine.Set(mute, "soundOffIcon", Game.Make("SoundOff").AddComponent<Image>());
            muteButton.onClick.AddListener(mute.OnButtonPress);

            var navigator = menus.AddComponent<MenuNavigator>();
            Engine.Set(navigator, "mainMenuPanel", mainPanel);
            Engine.Set(navigator, "audioMenuPanel", audioPanel);
            Engine.Set(navigator, "firstMainSelectable", playButton);
            Engine.Set(navigator, "firstAudioSelectable", volume);
        });
        // Two frames let the components start before the test reads anything.
        Engine.Frames(2);
    }

    [Fact]
    public void AudioMenuOpensWithTheSliderSelectedAppliesAndSavesTheVolumeAndLoadsItAtStart()
    {
        // Clears saved values so volume and mute choices from other tests do not carry over.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("musicVolume", 0.4f);
        MainMenu();
        // The saved 0.4 is read at start into both the slider and the listener volume.
        Assert.Equal(0.4f, volume.value);
        Assert.Equal(0.4f, AudioListener.volume);

        audioMenu.Pause();
        Assert.True(audioPanel.activeSelf);
        Assert.False(mainPanel.activeSelf);
        Assert.Same(volume.gameObject, EventSystem.current.currentSelectedGameObject);

        // The stub slider fires onValueChanged only when the clamped value changes, and 0.4 to 0.7
        // does.
        volume.value = 0.7f;
        Assert.Equal(0.7f, AudioListener.volume);
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("musicVolume"));

        // Escape while the audio panel is open goes back to the main panel.
        Game.Hold("escape");
        Assert.False(audioPanel.activeSelf);
        Assert.True(mainPanel.activeSelf);
    }

    [Fact]
    public void WithNothingSelectedAKeySelectsTheOpenPanelsFirstItemEnterClicksAndArrowsMoveASlider()
    {
        PlayerPrefs.DeleteAll();
        MainMenu();
        int clicks = 0;
        playButton.onClick.AddListener(() => clicks++);
        // Clearing the selection makes the next navigation key pick the open panel's first item.
        EventSystem.current.SetSelectedGameObject(null);
        Game.Hold("s");
        Assert.Same(playButton.gameObject, EventSystem.current.currentSelectedGameObject);
        Game.Hold("enter");
        Assert.Equal(1, clicks);

        audioMenu.Pause();
        EventSystem.current.SetSelectedGameObject(null);
        Game.Hold("downArrow");
        Assert.Same(volume.gameObject, EventSystem.current.currentSelectedGameObject);
        // Six frames at 60 a second is 0.1 s, so the slider falls from 1, its value when nothing
        // is saved, by 5 times 0.1 to 0.5.
        Game.Hold("leftArrow", 6);
        Assert.Equal(0.5f, volume.value, 2); // 5 per second, for 0.1 s
    }

    [Fact]
    public void MuteButtonTogglesAllSoundAndItsIconsAndTheChoiceIsKept()
    {
        PlayerPrefs.DeleteAll();
        MainMenu();
        // Invokes the click directly, as a pointer press would.
        muteButton.onClick.Invoke();
        Assert.True(AudioListener.pause);
        Assert.False(GameObject.Find("SoundOn").GetComponent<Image>().enabled);
        Assert.True(GameObject.Find("SoundOff").GetComponent<Image>().enabled);

        // Unpaused by hand and reloaded, so a paused listener afterwards can only come from the
        // saved "muted" choice.
        AudioListener.pause = false;
        MainMenu();
        Assert.True(AudioListener.pause);
        Assert.True(GameObject.Find("SoundOff").GetComponent<Image>().enabled);
        muteButton.onClick.Invoke();
        Assert.False(AudioListener.pause);
        // Unmuting saves 0 under "muted".
        Assert.Equal(0, PlayerPrefs.GetInt("muted"));
    }

    [Fact]
    public void PauseKeyStopsTimeShowsThePanelInUIContextAndResumesRestartsOrGoesHome()
    {
        PauseMenu pause = null;
        Button resume = null;
        Game.Load("Level 1", () =>
        {
            Game.Make("EventSystem").AddComponent<EventSystem>();
            GameObject panel = Game.Make("PausePanel");
            pause = Game.Make("PauseMenu").AddComponent<PauseMenu>();
            pause.pauseMenuUI = panel;
            pause.firstPauseSelectable = resume = Game.Make("ResumeButton").AddComponent<Button>();
            resume.transform.SetParent(panel.transform);
            panel.SetActive(false);
        });
        // Home loads MainMenu, so a scene of that name must be registered; an empty one is enough.
        Engine.RegisterScene("MainMenu", () => { });
        // Game.Load created the InputManager, whose actions are read here to see which map is on.
        InputSystem_Actions actions = InputManager.Instance.Actions;

        Game.Hold("escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.pauseMenuUI.activeSelf);
        Assert.Same(resume.gameObject, EventSystem.current.currentSelectedGameObject);
        Assert.True(Cursor.visible && Cursor.lockState == CursorLockMode.None);
        // While paused the Player map is off and the UI map is on.
        Assert.False(actions.Player.Jump.enabled);
        Assert.True(actions.UI.Submit.enabled);

        Game.Hold("escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.pauseMenuUI.activeSelf);
        Assert.True(actions.Player.Jump.enabled);

        PauseMenu before = pause;
        // Restart is called while paused, and timeScale reads 1 again after the reload.
        pause.DoPause();
        pause.Restart();
        Engine.Frame();
        // The old component is destroyed by the reload, while the builder reran and pointed pause
        // at the new one, on which Home is called.
        Assert.True(before == null);
        Assert.Equal(1f, Time.timeScale);
        pause.Home();
        Engine.Frame();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CursorIsShownAndUnlockedAtStartAndAgainFiveSecondsLater()
    {
        Cursor.visible = false;
        Game.Load("MainMenu", () => Game.Make("Cursor").AddComponent<unlockMouse>());
        Engine.Frame();
        Assert.True(Cursor.visible);
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        // After 296 frames the cursor stays hidden; by 301 frames, about five seconds at 60 a
        // second, it is shown and unlocked again.
        Engine.Frames(295);
        Assert.False(Cursor.visible);
        Engine.Frames(5);
        Assert.True(Cursor.visible && Cursor.lockState == CursorLockMode.None);
    }
}
