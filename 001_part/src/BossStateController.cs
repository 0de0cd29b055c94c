/*
 * Loops the boss through a fixed mask cycle while the game state is InGame. Joy shows for one
 * second with the card board hidden. Love then shows a freshly reset card game and adds the
 * card_fllping state. Anger follows once flipping is locked, and the loop waits maskChangeInterval
 * before the next cycle. Each cycle first waits until GameStateManager exists and reports InGame.
 */
using UnityEngine;
using System.Collections;

public class BossStateController : MonoBehaviour
{
    public MaskManager maskManager;

    public float maskChangeInterval = 5f;

    public GameObject cardGameRoot;

    void Start()
    {
        StartCoroutine(BossStateCoroutine());
    }

    IEnumerator BossStateCoroutine()
    {
        yield return new WaitUntil(() => GameStateManager.Instance != null);

        Debug.Log("Boss started, CurrentState = " + GameStateManager.Instance.CurrentState);

        while (true)
        {
            yield return new WaitUntil(() =>
                GameStateManager.Instance != null &&
                GameStateManager.Instance.CurrentState == GameState.InGame
            );

            // 🔥 第一步：换回普通面具（没卡片）
            maskManager.SwitchMask(MaskType.Joy);
            Debug.Log("普通面具（1秒）");

            if (cardGameRoot != null)
            {
                cardGameRoot.SetActive(false); // 没卡片
            }

            // ⏱ 等1秒
            yield return new WaitForSeconds(1f);

            // 🔥 第二步：切换卡片面具
            maskManager.SwitchMask(MaskType.Love);

            CardGameManager cardManager = FindObjectOfType<CardGameManager>();
			if (cardManager != null)
			{
				// Clears leftover pair slots and turns every card face down before the board is
				// shown.
				cardManager.ResetGame();
			}

            Debug.Log("切换为卡片面具");

            if (cardGameRoot != null)
            {
                cardGameRoot.SetActive(true); // 有卡片
            }
            // AddState marks the card phase, which VignetteController reads to switch to the
            // purple tint.
            GameStateManager.Instance.AddState(GameState.card_fllping);

            // 🎴 关键：等翻卡结束
            var manager = FindObjectOfType<MaskManager>();
            if (manager != null)
            {
                // 等卡牌翻完
                yield return new WaitUntil(() =>
                    !manager.cardGameManager.CanFlip()
                );
            }

            // ⚔️ 翻完后马上变刀
            maskManager.SwitchMask(MaskType.Anger);
            Debug.Log("卡片结束 → 狂暴模式");

            if (cardGameRoot != null)
            {
                cardGameRoot.SetActive(false); // 卡片消失
            }
            // Returning to InGame lets the next cycle's wait pass at once after the interval.
            GameStateManager.Instance.SetState(GameState.InGame);

            // ⏱ 再等5秒
            yield return new WaitForSeconds(maskChangeInterval);
        }
    }
}
