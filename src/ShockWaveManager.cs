/*
 * Plays the scan's shockwave on this object's renderer material: setting shockWaveTime moves the
 * wave's distance from the centre from startDistance to endDistance over the given seconds of
 * scaled time, starting again on each set.
 */
using System.Collections;
using UnityEngine;

public class ShockWaveManager : MonoBehaviour
{
    [SerializeField] private float startDistance = -0.1f;
    [SerializeField] private float endDistance = 1f;

    private static readonly string waveDistance = "_WaveDistanceFromCenter";
    private Material material;
    private Coroutine shockWaveRoutine;

    void Awake()
    {
        material = GetComponent<Renderer>().material;
    }

    public float shockWaveTime
    {
        set
        {
            if (shockWaveRoutine != null)
            {
                StopCoroutine(shockWaveRoutine);
            }
            shockWaveRoutine = StartCoroutine(ShockWave(value));
        }
    }

    private IEnumerator ShockWave(float time)
    {
        float elapsed = 0f;
        material.SetFloat(waveDistance, startDistance);

        while (elapsed < time)
        {
            elapsed += Time.deltaTime;
            material.SetFloat(waveDistance, Mathf.Lerp(startDistance, endDistance, elapsed / time));
            yield return null;
        }
    }
}
