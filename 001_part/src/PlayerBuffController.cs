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

    public void Heal(int amount)
    {
        currentHP += amount;

        if (currentHP > maxHP)
            currentHP = maxHP;

        Debug.Log("Healed! Current HP: " + currentHP);
    }

    public void GiveInvincible()
    {
        StartCoroutine(InvincibleCoroutine());
    }

    public void GiveAttackBuff()
    {
        StartCoroutine(AttackBuffCoroutine());
    }

    /// <summary>
    /// At zero HP the game pauses with timeScale 0, so WaitForSeconds-based coroutines stall until
    /// it is reset.
    /// </summary>
    public void TakeDamage(int dmg)
    {
        currentHP -= dmg;
        Debug.Log("Player took damage! HP: " + currentHP);

        if (currentHP <= 0)
        {
            Time.timeScale = 0;

            GameResultController resultController = FindObjectOfType<GameResultController>();

            if (resultController != null)
            {
                resultController.ShowResultPanel(false);
            }
        }
    }

    /// <summary>
    /// For example, base 1 with the buff gives 1.5.
    /// </summary>
    public float GetAttack()
    {
        return baseAttack * attackMultiplier;
    }

    /// <summary>
    /// Only logs at start and end; it changes no state.
    /// </summary>
    IEnumerator InvincibleCoroutine()
    {
        Debug.Log("Invincible Start!");

        yield return new WaitForSeconds(invincibleDuration);

        Debug.Log("Invincible End!");
    }

    /// <summary>
    /// Overlapping buffs each reset the multiplier when they end, so the first to finish ends the
    /// boost early.
    /// </summary>
    IEnumerator AttackBuffCoroutine()
    {
        Debug.Log("Attack Buff Start!");

        attackMultiplier = 1.5f; // 👈 攻击增加

        yield return new WaitForSeconds(attackBuffDuration);

        attackMultiplier = 1f; // 👈 恢复

        Debug.Log("Attack Buff End!");
    }
}
