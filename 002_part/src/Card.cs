/*
 * Represents one card in the matching game. A click shows its front and reports it to the
 * CardGameManager, which decides whether it stays up or flips back. isFlipped and isMatched block
 * repeat clicks on a card that is face up or already matched.
 */
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour
{
    public int cardID;
    [Header("UI")]
    public Image backImage;
    public GameObject frontRoot;

    private bool isFlipped;
    private bool isMatched;

    private CardGameManager manager;

    void Start()
    {
        // Takes the first CardGameManager found in the scene; OnCardClicked uses it for every
        // click.
        manager = FindObjectOfType<CardGameManager>();
        ResetCard();
    }

    public void OnCardClicked()
    {
        if (isFlipped || isMatched)
            return;

        // This is false while the manager is waiting to check a pair.
        if (!manager.CanFlip())
            return;

        FlipFront();
        manager.CardFlipped(this);
    }

    public void FlipFront()
    {
        isFlipped = true;
        backImage.gameObject.SetActive(false);
        frontRoot.SetActive(true);
    }

    public void FlipBack()
    {
        isFlipped = false;
        backImage.gameObject.SetActive(true);
        frontRoot.SetActive(false);
    }

    public void SetMatched()
    {
        isMatched = true;
    }

    public bool IsMatched()
    {
        return isMatched;
    }

    public void ResetCard()
    {
        isFlipped = false;
        isMatched = false;

        backImage.gameObject.SetActive(true);
        frontRoot.SetActive(false);
    }
}
