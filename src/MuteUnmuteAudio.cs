using UnityEngine;
using UnityEngine.UI;

public class MuteUnmuteAudio : MonoBehaviour
{
    [SerializeField] private Image soundOnIcon;
    [SerializeField] private Image soundOffIcon;

    private bool muted = false;

    private void Start()
    {
        if (!PlayerPrefs.HasKey("muted"))
        {
            PlayerPrefs.SetInt("muted", 0);
        }
        Load(); // loads saved value

        UpdateButtonIcon();
        AudioListener.pause = muted;
    }

    public void OnButtonPress()
    {
        muted = !muted; // toggle; no change to music levels
        AudioListener.pause = muted;
        Save();
        UpdateButtonIcon();
    }

    private void UpdateButtonIcon()
    {
        soundOnIcon.enabled = !muted;   // if not muted, show “sound on” icon
        soundOffIcon.enabled = muted;   // if muted, show “sound off” icon
    }

    private void Load()
    {
        muted = PlayerPrefs.GetInt("muted") == 1; // true if 1, false otherwise
    }

    private void Save()
    {
        PlayerPrefs.SetInt("muted", muted ? 1 : 0);
    }
}
