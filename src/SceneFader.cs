/*
 * Fades a full-screen Image from black when the scene starts and to black before loading another
 * scene. Both fades use unscaled time, so they run at normal speed while time is slowed;
 * changingSceneNow is raised when a fade-out begins.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneFader : MonoBehaviour
{
    public Image fadeImage;
    public float fadeDuration = 1f;
    public bool changingSceneNow = false;
    public bool isFirstSceneFirstTime = false;
    void Start()
    {
        // Fade in when the scene starts
        if (!isFirstSceneFirstTime)
        {
            StartCoroutine(FadeFromBlack());
        }
        else
        {
            isFirstSceneFirstTime = false;
        }
    }

    public void FadeToScene(string sceneName)
    {
        StartCoroutine(FadeToBlack(sceneName));
    }

    private IEnumerator FadeFromBlack()
    {
        float timer = fadeDuration;

        while (timer > 0f)
        {
            timer -= Time.unscaledDeltaTime;

            // Alpha falls linearly: with fadeDuration 1, it is 0.75 after 0.25 s.
            fadeImage.color = new Color(0f, 0f, 0f, timer / fadeDuration);
            yield return null;
        }

        // The last step can leave a slightly negative alpha, so it is set to exactly 0.
        fadeImage.color = new Color(0f, 0f, 0f, 0f);
    }

    private IEnumerator FadeToBlack(string sceneName)
    {
        changingSceneNow = true;
        float timer = 0f;

        while (timer < fadeDuration)
        {
            timer += Time.unscaledDeltaTime;

            fadeImage.color = new Color(0f, 0f, 0f, timer / fadeDuration);
            yield return null;
        }

        // Fully opaque black before the load, since the loop can end just below alpha 1.
        fadeImage.color = new Color(0f, 0f, 0f);

        // Change the scene
        SceneManager.LoadScene(sceneName);
    }
}
