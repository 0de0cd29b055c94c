/*
 * Runs one round of pair matching. CardFlipped fills up to two slots with face-up cards, and the
 * second card starts CheckMatch. CheckMatch locks input for one second, keeps or flips back the
 * pair, clears both slots and unlocks. After each check it raises OnAllMatched if every child card
 * is face up. ResetGame clears the slots and the lock, and resets every child card, including
 * inactive ones.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class CardGameManager : MonoBehaviour
{
    public event Action OnAllMatched;
    public void ResetGame()
    {
        Debug.Log("ResetGame执行，重置数据");

        firstCard = null;      // 🔥 必须清空
        secondCard = null;     // 🔥 必须清空
        canFlip = true;        // 🔥 防止锁死

        foreach (Card card in GetComponentsInChildren<Card>(true))
        {
            card.ResetCard();
        }
    }

    public bool CanFlip()
    {
        return canFlip;
    }

    private Card firstCard;
    private Card secondCard;

    private bool canFlip = true;

    public void CardFlipped(Card card)
    {
        if (!canFlip)
        {
            Debug.Log("当前不能操作");
            return;
        }

        Debug.Log("玩家点击了卡牌: " + card.name);

        // Face-up cards are ignored here, which blocks clicking a matched card or the already-open
        // first card.
        if (card.IsMatched())
        {
            Debug.Log("当前卡牌已经匹配成功，无法重复点击");
            return;
        }

        Debug.Log("当前firstCard=" + (firstCard != null ? firstCard.name : "null"));
        Debug.Log("当前secondCard=" + (secondCard != null ? secondCard.name : "null"));

        if (firstCard == null)
        {
            firstCard = card;
            firstCard.FlipFront();
            Debug.Log("翻开第一张牌: " + firstCard.name);
            return;
        }

        // Once both slots are full, further clicks do nothing; the lock is already set by then.
        if (secondCard == null)
        {
            if (firstCard == card)
            {
                Debug.Log("该牌已翻开");
                return;
            }

            secondCard = card;
            secondCard.FlipFront();
            Debug.Log("翻开第二张牌: " + secondCard.name);

            StartCoroutine(CheckMatch());
        }
    }

    IEnumerator CheckMatch()
    {
        // This line runs synchronously inside StartCoroutine, so input is locked before
        // CardFlipped returns.
        canFlip = false;
        yield return new WaitForSeconds(1f); // 玩家看清

        // Cards form a pair when their cardID values are equal.
        bool isMatch = firstCard.cardID == secondCard.cardID;

        if (isMatch)
        {
            Debug.Log("匹配成功");

            firstCard.SetMatched();
            secondCard.SetMatched();
        }
        else
        {
            Debug.Log("匹配失败");

            firstCard.FlipBack();
            secondCard.FlipBack();
        }

        // The slots are cleared after either outcome so the next click starts a new pair.
        firstCard = null;
        secondCard = null;
        canFlip = true; // 这里只解锁 ✅

        MaskManager manager = FindObjectOfType<MaskManager>();

        // The completion check is gated on the CanFlip of the CardGameManager that MaskManager
        // references.
        if (manager != null && manager.cardGameManager.CanFlip())
        {
            // Fires only once every card, hidden ones too, is matched.
            if (Array.TrueForAll(GetComponentsInChildren<Card>(true), c => c.IsMatched()))
            {
                Debug.Log("全部匹配成功，准备切换带刀面具");

                if (OnAllMatched != null)
                OnAllMatched();
            }
        }
    }
}
