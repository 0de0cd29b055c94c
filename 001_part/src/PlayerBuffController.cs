/*
 * Holds the player's HP, attack stat and two timed buffs. Heal clamps to maxHP. TakeDamage ignores
 * invincibility and, at zero HP or below, pauses time and shows the loss panel. GiveInvincible
 * sets isInvincible for invincibleDuration, which PlayerHealth reads. GiveAttackBuff sets the
 * multiplier to 1.5 for attackBuffDuration.
 */
using UnityEngine;
using System.Collections;

public class PlayerBuffController : MonoBehaviour
{
    [Header("HP")]
    public int maxHP = 100;
    public int currentHP = 100;

    [Header("Attack")]
    public float baseAttack = 1f;

    [Header("Buff Settings")]
    public float invincibleDuration = 10f;
    public float attackBuffDuration = 10f;
    public float attackMultiplier = 1f;
    public bool isInvincible = false;
    private Coroutine attackBuffCoroutine;

    public void Heal(int amount)
    {
        currentHP += amount;

        if (currentHP > maxHP)
            currentHP = maxHP;

        Debug.Log("Healed! Current HP: " + currentHP);
    }

    public void GiveInvincible()
    {
        // Ignored while already invincible, so a second pickup does not extend the duration.
        if (!isInvincible)
            StartCoroutine(InvincibleCoroutine());
    }

    public void GiveAttackBuff()
    {
        // A new buff replaces the running one, so its full duration counts.
        if (attackBuffCoroutine != null)
            StopCoroutine(attackBuffCoroutine);
        attackBuffCoroutine = StartCoroutine(AttackBuffCoroutine());
    }

    public void TakeDamage(int dmg)
    {
        currentHP -= dmg;
        Debug.Log("Player took damage! HP: " + currentHP);

        // Any hit that leaves HP at or below zero triggers this, later hits included.
        if (currentHP <= 0)
        {
            // A time scale of 0 also halts WaitForSeconds in running buff coroutines.
            Time.timeScale = 0;

            GameResultController resultController = FindObjectOfType<GameResultController>();

            if (resultController != null)
            {
                resultController.ShowResultPanel(false);
            }
        }
    }

    public float GetAttack()
    {
        // For example, 1 × 1.5 = 1.5 while the buff runs.
        return baseAttack * attackMultiplier;
    }

    /// <summary>
    /// PlayerHealth takes no damage while this runs.
    /// </summary>
    IEnumerator InvincibleCoroutine()
    {
        isInvincible = true;
        Debug.Log("Invincible Start!");

        yield return new WaitForSeconds(invincibleDuration);

        isInvincible = false;
        Debug.Log("Invincible End!");
    }

    IEnumerator AttackBuffCoroutine()
    {
        Debug.Log("Attack Buff Start!");

        attackMultiplier = 1.5f; // 👈 攻击增加

        yield return new WaitForSeconds(attackBuffDuration);

        // Skipped if a newer buff stopped this coroutine; that buff has already set 1.5 again.
        attackMultiplier = 1f; // 👈 恢复

        Debug.Log("Attack Buff End!");
    }
}
