/*
 * Repeatedly flashes a post-processing vignette: Start finds the Vignette in the volume's profile,
 * zeroes it and starts an endless loop that waits interval seconds, then runs one flash (oscillate
 * for duration, then fade to zero) to completion.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Rendering.PostProcessing;

public class VignetteController : MonoBehaviour
{
    public PostProcessVolume volume;
    private Vignette vignette;

    [Header("Timing")]
    public float interval = 10f;   // seconds between each flash
    public float duration = 3f;    // seconds to hold the flash before fading

    [Header("Flash Settings")]
    public float maxIntensity = 0.5f;
    public float flashSpeed = 4f;

    void Start()
    {
        if (volume == null)
        {
            Debug.LogError("PostProcessVolume not assigned!");
            return;
        }

        // attempt to grab the Vignette settings
        if (!volume.profile.TryGetSettings(out vignette))
        {
            Debug.LogError("Vignette not found in profile!");
            return;
        }

        // make sure it's off at start
        vignette.intensity.value = 0f;

        StartCoroutine(FlashCycle());
    }

    IEnumerator FlashCycle()
    {
        while (true)
        {
            yield return new WaitForSeconds(interval);
            // Waiting on the nested coroutine means interval is counted from the end of each fade,
            // not from its start.
            yield return StartCoroutine(FlashVignette());
        }
    }

    IEnumerator FlashVignette()
    {
        float t = 0f;

        while (t < duration)
        {
            t += Time.deltaTime;
            // The phase follows global Time.time, so a flash can begin mid-oscillation; with
            // flashSpeed 4 and maxIntensity 0.5, one rise takes 0.125 seconds.
            float val = Mathf.PingPong(Time.time * flashSpeed, maxIntensity);
            vignette.intensity.value = val;
            yield return null;
        }

        // fade out
        float i = vignette.intensity.value;
        while (i > 0f)
        {
            i -= Time.deltaTime;
            vignette.intensity.value = i;
            yield return null;
        }

        // The last fade step can drop below zero, so intensity is reset exactly.
        vignette.intensity.value = 0f;
    }
}
