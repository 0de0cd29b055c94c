/*
 * Keeps the player's HP and attack value and applies the three buffs the card game grants: a
 * capped heal, a timed invincibility that blocks TakeDamage, and a timed attack multiplier. The
 * two timed buffs run as coroutines.
 */
using UnityEngine;
using System.Collections;

public class PlayerBuffController : MonoBehaviour
{
    [Header("HP")]
    public int maxHP = 100;
    public int currentHP = 100;

    [Header("Attack")]
    public float baseAttack = 10f;
    private float currentAttack;

    [Header("Buff Settings")]
    public float invincibleDuration = 3f;

    public float attackBuffDuration = 5f;
    public float attackMultiplier = 1.5f;

    private bool isInvincible = false;
    private Coroutine attackBuffRoutine;

    void Start()
    {
        // The attack value is set here, so GetAttack returns 0 if it is called before Start.
        currentAttack = baseAttack;
    }

    public void Heal(int amount)
    {
        // HP is capped at maxHP; 90 HP healed by 20 gives 100, not 110.
        currentHP = Mathf.Min(currentHP + amount, maxHP);
        Debug.Log("Heal +" + amount + " | HP: " + currentHP);
    }

    public void GiveInvincible()
    {
        // A second invincibility while one is active is ignored, so it does not extend the time.
        if (!isInvincible)
            StartCoroutine(InvincibleRoutine());
    }

    public void GiveAttackBuff()
    {
        // A new buff replaces the running one's timer. The value stays baseAttack × attackMultiplier
        // (10 × 1.5 = 15) until the last buff ends.
        if (attackBuffRoutine != null)
            StopCoroutine(attackBuffRoutine);
        attackBuffRoutine = StartCoroutine(AttackBuffRoutine());
    }

    IEnumerator InvincibleRoutine()
    {
        isInvincible = true;
        Debug.Log("Invincible ON");

        yield return new WaitForSeconds(invincibleDuration);

        isInvincible = false;
        Debug.Log("Invincible OFF");
    }

    IEnumerator AttackBuffRoutine()
    {
        currentAttack = baseAttack * attackMultiplier;
        Debug.Log("Attack UP");

        yield return new WaitForSeconds(attackBuffDuration);

        currentAttack = baseAttack;
        Debug.Log("Attack BACK TO NORMAL");
    }

    public void TakeDamage(int dmg)
    {
        if (isInvincible)
        {
            Debug.Log("No damage (Invincible)");
            return;
        }

        // There is no lower bound here, so HP can go below zero.
        currentHP -= dmg;
        Debug.Log("Take Damage: " + dmg + " | HP: " + currentHP);
    }

    public float GetAttack()
    {
        return currentAttack;
    }
}
