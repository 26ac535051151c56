using UnityEngine;

public class AudioLoopController : MonoBehaviour
{
    // Reference to the AudioSource
    public AudioSource audioSource;

    // Method to play the sound with looping enabled
    public void PlaySoundWithLoop()
    {
        if (audioSource == null)
        {
            Debug.LogError("AudioSource is not assigned in the Inspector!");
            return;
        }

        // Set the AudioSource to loop
        audioSource.loop = true;

        // Play the sound
        if (!audioSource.isPlaying)  // Only play if it's not already playing
        {
            audioSource.Play();
        }
    }

    // Method to stop the loop and sound
    public void StopSound()
    {
        if (audioSource == null)
        {
            Debug.LogError("AudioSource is not assigned in the Inspector!");
            return;
        }

        // Stop the sound and disable looping
        audioSource.loop = false;

        // Stop the sound if it's playing
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }
}
