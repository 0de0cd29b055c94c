/*
 * Every maskChangeInterval seconds, picks a random mask and hands it to the assigned MaskManager.
 * The loop runs for as long as the coroutine runs.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic; 

public class BossStateController : MonoBehaviour
{
    public MaskManager maskManager; 
    public float maskChangeInterval = 5f; 
    public GameObject cardGameRoot;

    void Start()
    {
        if (maskManager == null)
        {
            Debug.LogError("MaskManager not assigned!");
            return;
        }

        StartCoroutine(MaskCycle());
    }

    IEnumerator MaskCycle()
    {
        while (true)
        {
            yield return new WaitForSeconds(maskChangeInterval);
            // Range(0, 5) returns 0 to 4, cast to a MaskType, so the current mask can be picked
            // again.
            MaskType newMask = (MaskType)UnityEngine.Random.Range(0, 5); 
            maskManager.SwitchMask(newMask);
        }
    }
}
