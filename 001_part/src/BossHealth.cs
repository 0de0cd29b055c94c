/*
 * Tracks boss HP and mirrors it onto a slider as a 0–1 fraction.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BossHealth : MonoBehaviour
{
    [Header("HP")]
    public int maxHP = 100;
    public int currentHP = 100;

    [Header("UI")]
    public Slider hpBar;

    public void TakeDamage(int damage)
    {
        currentHP -= damage;
        if (currentHP < 0) currentHP = 0;

        if (hpBar != null)
        {
            // The float cast avoids integer division; for example, 75 of 100 gives 0.75 instead of
            // 0.
            hpBar.value = (float)currentHP / maxHP;
        }
    }
}
