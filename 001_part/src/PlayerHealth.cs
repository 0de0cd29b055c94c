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
        // Returns whenever the controller exists, whether or not invincibility is active.
        PlayerBuffController buffController = GetComponent<PlayerBuffController>();

        // 🔥 无敌状态不扣血
        if (buffController != null)
        {
            return;
        }

        // 正常扣血
        if (healthSlider != null)
        {
            // The slider is reduced by raw damage points, so its max must use HP units.
            healthSlider.value -= damage;
        }
    }
}
