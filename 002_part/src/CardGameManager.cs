/*
 * Runs the pair-matching game over the Card children of this object. Cards report flips through
 * CardFlipped; after a second card, the manager blocks flips, waits one second, then either keeps
 * the pair matched and grants a random buff or turns both cards back. When matchedCount reaches
 * the card count, it raises OnAllMatched. ResetGame, also called on disable, clears the state,
 * resets each card and reshuffles their positions.
 */
using UnityEngine;
using System;

public class CardGameManager : MonoBehaviour
{
    Card firstCard;
    Card secondCard;
    Card[] allCards;

    private bool canFlip = true;
    private int matchedCount;

    public event Action OnAllMatched;

    void Awake()
    {
        // Passing true includes inactive children, so cards are collected even while the game root
        // is hidden.
        allCards = GetComponentsInChildren<Card>(true);
    }

    void OnDisable()
    {
        ResetGame();
    }

    public void ResetGame()
    {
        matchedCount = 0;
        canFlip = true;
        firstCard = null;
        secondCard = null;

        foreach (var card in allCards)
        {
            card.ResetCard();
        }
        ShuffleCards();
        Debug.Log("Game has been reset for the next round.");
    }

    void ShuffleCards()
    {
        for (int i = 0; i < allCards.Length; i++)
        {
            Card temp = allCards[i];
            // Picks from i up to the last index, a Fisher–Yates shuffle that gives each order an
            // equal chance.
            int randomIndex = UnityEngine.Random.Range(i, allCards.Length);

            // Swap the cards
            allCards[i] = allCards[randomIndex];
            allCards[randomIndex] = temp;
        }

        for (int i = 0; i < allCards.Length; i++)
        {
            allCards[i].transform.position = GetCardPosition(i);
        }
    }

    Vector3 GetCardPosition(int index)
    {
        // Lays cards in rows of four, 2 units apart in world space from the origin; index 5 goes
        // to x 2, y 2.
        float y = (index / 4) * 2.0f;
        float x = (index % 4) * 2.0f;
        return new Vector3(x, y, 0);
    }

    public bool CanFlip()
    {
        return canFlip;
    }

    public void CardFlipped(Card card)
    {
        if (firstCard == null)
        {
            firstCard = card;
        }
        else
        {
            secondCard = card;
            // This blocks further clicks until CheckMatch finishes.
            canFlip = false;

            StartCoroutine(CheckMatch());
        }
    }

    System.Collections.IEnumerator CheckMatch()
    {
        yield return new WaitForSeconds(1f);

        if (firstCard.cardID == secondCard.cardID)
        {
            firstCard.SetMatched();
            secondCard.SetMatched();
            // This counts cards, not pairs, so it is compared with allCards.Length.
            matchedCount += 2;
            GiveRandomBuff();
            if (matchedCount >= allCards.Length)
            {
                OnAllMatched?.Invoke();
            }
        }
        else
        {
            firstCard.FlipBack();
            secondCard.FlipBack();
        }

        firstCard = null;
        secondCard = null;
        canFlip = true;
    }

    void GiveRandomBuff()
    {
        PlayerBuffController player =
            FindObjectOfType<PlayerBuffController>();

        if (player == null)
        {
            Debug.LogWarning("No PlayerBuffController found!");
            return;
        }
        // Range(0, 3) gives 0, 1 or 2, one per case.
        int randomBuff = UnityEngine.Random.Range(0, 3);
        switch (randomBuff)
        {
            case 0:
                player.Heal(20);
                Debug.Log("Buff: Heal");
                break;

            case 1:
                player.GiveInvincible();
                Debug.Log("Buff: Invincible");
                break;

            case 2:
                player.GiveAttackBuff();
                Debug.Log("Buff: Attack Up");
                break;
        }
    }
}
