/*
 * An inspector list of mask objects and a switch interval; it has no behaviour.
 */
using UnityEngine;

public class RandomMaskSwitcher : MonoBehaviour
{
    [Header("Masks")]
    public GameObject[] masks;

    [Header("Timing")]
    public float switchInterval = 3f;
}
