/*
 * Shows health as a row of images, one per point: the first currentHealth images are drawn opaque
 * and the rest are dimmed.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthUI : MonoBehaviour
{
    public RawImage[] healthImages;

    public void UpdateHealthUI(int currentHealth)
    {
        for (int i = 0; i < healthImages.Length; i++)
        {
            Color c = healthImages[i].color;

            // With currentHealth 3 and five images, indexes 0 to 2 stay at alpha 1 and indexes 3
            // and 4 drop to 0.3. Zero or negative health dims every image.
            if (i < currentHealth)
            {
                c.a = 1f; // fully visible
            }
            else
            {
                c.a = 0.3f;
            }

            healthImages[i].color = c;
        }
    }
}
