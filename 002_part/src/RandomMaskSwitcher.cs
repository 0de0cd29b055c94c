using UnityEngine;
using UnityEngine.UI;
public class RandomMaskSwitcher : MonoBehaviour
{
    [Header("Timing")]
    public float switchInterval = 3f; // Time in seconds between switches

    [Header("Masks")]
    public GameObject[] masks; // Array of all masks

    private int currentIndex = -1;

    /// <summary>
    /// switchInterval is read once here, and the first switch runs immediately.
    /// </summary>
    void Start()
    {
        // Deactivate all masks at the beginning
        foreach (GameObject mask in masks)
        {
            mask.SetActive(false);
        }

        // Start switching at regular intervals
        InvokeRepeating(nameof(SwitchMask), 0f, switchInterval);
    }

    void SwitchMask()
    {
        // Disable current mask
        if (currentIndex >= 0)
        {
            masks[currentIndex].SetActive(false);
        }

        // Get a random new mask (avoid repeating the same one)
        int newIndex;
        // Needs at least one mask. With only one, the repeat check is skipped so the loop ends.
        do
        {
            newIndex = Random.Range(0, masks.Length);
        }
        while (newIndex == currentIndex && masks.Length > 1);

        // Activate the new mask
        currentIndex = newIndex;
        masks[currentIndex].SetActive(true);
    }
}
