/*
 * Holds the boss's current mask and shows the matching GameObject. Switching to Love also opens
 * the card game and subscribes ExitLoveMode to OnAllMatched, so finishing the game or leaving Love
 * hides it again. BossAttack and BossMove read the mask here, and BossStateController sets it.
 */
using UnityEngine;

public class MaskManager : MonoBehaviour
{
    [Header("Masks")]
    public GameObject joyMask;
    public GameObject angerMask;
    public GameObject sorrowMask;
    public GameObject loveMask;
    public GameObject fearMask;
    [Header("Card Game")]
    public GameObject cardGameRoot;
    public CardGameManager cardGameManager;

    private MaskType currentMask;

    void Start()
    {
        SwitchMask(MaskType.Joy);
        // This runs after SwitchMask(Joy), so the card game starts hidden whatever its state in
        // the scene.
        cardGameRoot.SetActive(false);
    }

    public void SwitchMask(MaskType newMask)
    {
        joyMask.SetActive(false);
        angerMask.SetActive(false);
        sorrowMask.SetActive(false);
        loveMask.SetActive(false);
        fearMask.SetActive(false);

        // Leaving Love, or entering it again, ends the running card game first.
        if (currentMask == MaskType.Love) ExitLoveMode();
        currentMask = newMask;

        if (newMask == MaskType.Joy) joyMask.SetActive(true);
        if (newMask == MaskType.Anger) angerMask.SetActive(true);
        if (newMask == MaskType.Sorrow) sorrowMask.SetActive(true);
        if (newMask == MaskType.Love)
        {
            loveMask.SetActive(true);
            EnterLoveMode();
        }
        if (newMask == MaskType.Fear) fearMask.SetActive(true);
    }

    void EnterLoveMode()
    {
        cardGameRoot.SetActive(true);
        cardGameManager.ResetGame();
        cardGameManager.OnAllMatched += ExitLoveMode;
    }

    void ExitLoveMode()
    {
        // Unsubscribing here keeps ExitLoveMode from piling up as extra handlers across repeated
        // Love visits.
        cardGameManager.OnAllMatched -= ExitLoveMode;
        cardGameRoot.SetActive(false);
    }

    public MaskType GetCurrentMask()
    {
        return currentMask;
    }
}
