/*
 * Applies damage to a slider's value, except while the same object's PlayerBuffController is
 * invincible.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
    [Header("Health")]
    public int maxHP = 100;

    [Header("UI")]
    public Slider healthSlider;

    public void TakeDamage(int damage)
    {
        PlayerBuffController buffController = GetComponent<PlayerBuffController>();

        // 🔥 无敌状态不扣血
        if (buffController != null && buffController.isInvincible)
        {
            return;
        }

        // 正常扣血
        if (healthSlider != null)
        {
            // HP lives only in the slider, so damage is subtracted in the slider's units and
            // clamped to its minimum.
            healthSlider.value -= damage;
        }
    }
}
