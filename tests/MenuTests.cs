using UnityEngine;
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
            audioPanel.SetActive(false);

            GameObject menus = Game.Make("Menus");
            audioMenu = menus.AddComponent<OpenAudioMenu>();
            audioMenu.audioMenuUI = audioPanel;
            audioMenu.mainMenuUI = mainPanel;
            Engine.Set(audioMenu, "VolumeSlider", volume);
            Engine.Set(audioMenu, "firstAudioButton", volume);
            audioButton.onClick.AddListener(audioMenu.Pause);
            backButton.onClick.AddListener(audioMenu.Resume);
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
        Engine.Frames(2);
    }

    [Fact]
    public void AudioMenuOpensWithTheSliderSelectedAppliesAndSavesTheVolumeAndLoadsItAtStart()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("musicVolume", 0.4f);
        MainMenu();
        Assert.Equal(0.4f, volume.value);
        Assert.Equal(0.4f, AudioListener.volume);

        audioMenu.Pause();
        Assert.True(audioPanel.activeSelf);
        Assert.False(mainPanel.activeSelf);
        Assert.Same(volume.gameObject, EventSystem.current.currentSelectedGameObject);

        volume.value = 0.7f;
        Assert.Equal(0.7f, AudioListener.volume);
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("musicVolume"));

        Game.Hold("escape");
        Assert.False(audioPanel.activeSelf);
        Assert.True(mainPanel.activeSelf);
    }
}
