/*
 * Keeps at most one of the five mask objects active. SwitchMask turns on the one matching the
 * type, turns off the rest, shows the card game root only for Love, and records the type for
 * GetCurrentMask.
 */
using UnityEngine;

public class MaskManager : MonoBehaviour
{
    /// <summary>
    /// Starts as Joy even though no object is switched until the first SwitchMask call.
    /// </summary>
    private MaskType currentMask = MaskType.Joy;

    public void SwitchMask(MaskType newMask)
    {
        if (joyMask != null) joyMask.SetActive(newMask == MaskType.Joy);
        if (angerMask != null) angerMask.SetActive(newMask == MaskType.Anger);
        if (sorrowMask != null) sorrowMask.SetActive(newMask == MaskType.Sorrow);
        if (loveMask != null) loveMask.SetActive(newMask == MaskType.Love);
        if (fearMask != null) fearMask.SetActive(newMask == MaskType.Fear);

        if (newMask == MaskType.Love)
        {
            if (cardGameRoot != null)
                cardGameRoot.SetActive(true);
        }
        else
        {
            if (cardGameRoot != null)
                cardGameRoot.SetActive(false);
        }

        currentMask = newMask;
    }

    public MaskType GetCurrentMask()
    {
        return currentMask;
    }

    [Header("Masks")]
    public GameObject joyMask;
    public GameObject angerMask;
    public GameObject sorrowMask;
    public GameObject loveMask;
    public GameObject fearMask;

    [Header("Card Game")]
    public GameObject cardGameRoot;
    /// <summary>
    /// BossStateController and CardGameManager read this reference to check CanFlip.
    /// </summary>
    public CardGameManager cardGameManager;
}
