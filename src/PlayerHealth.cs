/*
 * Tracks the player's health, counting down from maxHealth. Each accepted hit triggers a vignette
 * pulse on a URP post-process volume, a sprite flash and one second of invincibility. Health
 * changes go to an animator float and to HealthUI. When health reaches zero, a SceneFader on the
 * same object is asked to fade to the current scene. Update fades the vignette back to zero and
 * also checks health each frame.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;

public class PlayerHealth : MonoBehaviour
{
    [Header("Health Settings")]
    public int maxHealth = 5;
    private int currentHealth;
    private bool isInvincible = false;
    private SpriteRenderer spriteRenderer;

    [Header("Visual Feedback")]
    public float flashDuration = 0.1f;
    public int flashCount = 3;

    [Header("Animator")]
    public Animator healthAnimator;
    public HealthUI healthUI;

    public Volume postProcessVolume;
    public float hitVignetteIntensity = 0.4f;
    public float fadeSpeed = 1f;

    private Vignette vignette;
    private float currentIntensity = 0f;

    void Start()
    {
        currentHealth = maxHealth;
        spriteRenderer = GetComponent<SpriteRenderer>();
        UpdateHealthAnimator();

        // The vignette is found only if the profile contains that override. When it is found, it
        // starts at zero intensity.
        if (postProcessVolume.profile.TryGet(out vignette))
        {
            currentIntensity = 0f; // Ensure vignette is off at start
            vignette.intensity.Override(currentIntensity);
        }
    }

    public int getCurrentHealth()
    {
        return currentHealth;
    }
    void Update()
    {
        if (currentHealth <= 0) Die();
        // Smoothly reduce vignette over time
        if (vignette != null && currentIntensity > 0)
        {
            // The fade is linear. With the default 0.4 hit intensity and fadeSpeed 1, the vignette
            // is gone 0.4 s after a hit.
            currentIntensity = Mathf.MoveTowards(currentIntensity, 0f, fadeSpeed * Time.deltaTime);
            vignette.intensity.Override(currentIntensity);
        }
    }

    public void TakeDamage(int damage)
    {
        // A hit during the invincibility window is dropped entirely, including its vignette pulse.
        if (isInvincible) return;

        // Instantly apply vignette effect
        currentIntensity = hitVignetteIntensity;
        vignette.intensity.Override(currentIntensity);

        currentHealth -= damage;
        Debug.Log("Player Health: " + currentHealth);

        UpdateHealthAnimator();
        // With maxHealth 5, five 1-damage hits spaced more than a second apart bring health to 0
        // and reach Die here.
        if (currentHealth <= 0)
        {
            Die();
        }
        else
        {
            StartCoroutine(DamageFlash());
            // The flash and the invincibility run as separate coroutines. With the defaults, the
            // flash lasts 3 × 2 × 0.1 = 0.6 s, inside the one-second window.
            StartCoroutine(InvincibilityTimer(1.0f));
        }
    }

    private System.Collections.IEnumerator DamageFlash()
    {
        for (int i = 0; i < flashCount; i++)
        {
            spriteRenderer.color = new Color(1f, 1f, 1f, 0.5f);
            // WaitForSeconds uses scaled time, so the flash halts while Time.timeScale is 0.
            yield return new WaitForSeconds(flashDuration);
            spriteRenderer.color = Color.white;
            yield return new WaitForSeconds(flashDuration);
        }
    }

    private System.Collections.IEnumerator InvincibilityTimer(float duration)
    {
        isInvincible = true;
        yield return new WaitForSeconds(duration);
        isInvincible = false;
    }

    void Die()
    {
        string currentSceneName = SceneManager.GetActiveScene().name;

        SceneFader fader = GetComponent<SceneFader>();

        // SceneFader must be on this same GameObject.
        fader.FadeToScene(currentSceneName);
    }

    void UpdateHealthAnimator()
    {
        // The animator receives health as a float. HealthUI is optional and is skipped when
        // unassigned.
        healthAnimator.SetFloat("Health", currentHealth);
        if (healthUI != null)
        {
            healthUI.UpdateHealthUI(currentHealth);
        }
    }
}
