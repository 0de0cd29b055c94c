/*
 * Runs the big attack as a timed sequence against the first BossMove found in the scene. It
 * freezes the boss, damages the Player-tagged object's PlayerBuffController, starts the boss dash,
 * spawns a short-lived effect at the boss, and then nudges the boss once the dash is over. The
 * button is disabled when the sequence starts and re-enabled at its end.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BigAttack : MonoBehaviour
{
    public int attackDamage;

    public GameObject attackEffectPrefab;

    public Button bigAttackButton;

    /// <summary>
    /// Each call starts an independent sequence; disabling the button is what keeps clicks from
    /// stacking sequences.
    /// </summary>
    public void PerformBigAttack()
    {
        StartCoroutine(PerformAttackCoroutine());
    }

    IEnumerator PerformAttackCoroutine()
    {
        if (bigAttackButton != null)
            bigAttackButton.interactable = false;

        BossMove bossMove = FindObjectOfType<BossMove>();

        if (bossMove == null)
            yield break;

        // 🔥 1. 冻住
        bossMove.Freeze(2f);

        // The steps are spaced 0.2 s apart, so the dash starts 0.4 s after the freeze, while the
        // boss is still in its 2 s anger mode.
        yield return new WaitForSeconds(0.2f);

        // 🔥 2. 大招攻击包围（核心）
        var player = GameObject.FindWithTag("Player");
        if (player != null)
        {
            var controller = player.GetComponent<PlayerBuffController>();
            if (controller != null)
            {
                controller.TakeDamage(attackDamage);
            }
        }

        yield return new WaitForSeconds(0.2f);

        // 🔥 3. 触发大招动画
        bossMove.TriggerBigAttack();

        yield return new WaitForSeconds(0.2f);

        // 🔥 4. 加伤害特效
        if (attackEffectPrefab != null)
        {
            // The effect is placed where the boss is at this moment, which is mid-dash, and is
            // removed after one second.
            GameObject effect = Instantiate(attackEffectPrefab);
            effect.transform.position = bossMove.transform.position;
            Destroy(effect, 1f);
        }

        // The dash from step 3 lasts 1.3 s and sets the position each frame, so the rebound waits
        // for it to end.
        yield return new WaitForSeconds(1.2f);

        // 🔥 5. 回弹
        bossMove.transform.position += new Vector3(1f, 1.5f, 0);

        if (bigAttackButton != null)
            bigAttackButton.interactable = true;
    }
}
