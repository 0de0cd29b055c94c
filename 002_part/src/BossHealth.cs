/*
 * Tracks the boss's hit points, mirrors them on an optional slider, and loads scene 5 when they
 * reach zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BossHealth : MonoBehaviour
{
    public int currentHP;

    [Header("UI")]
    public Slider hpBar;
    [Header("HP")]
    public int maxHP = 500;
    

    void Start()
    {
        currentHP = maxHP;
        UpdateHPUI();
    }

    public void TakeDamage(int damage)
    {
        currentHP -= damage;
        // Clamps at zero so the slider never shows a negative value; for example, 30 HP taking 50
        // becomes 0 and calls Die.
        currentHP = Mathf.Max(currentHP, 0);
        UpdateHPUI();

        if (currentHP <= 0)
        {
            Die();
        }
    }

    void UpdateHPUI()
    {
        if (hpBar != null)
        {
            hpBar.maxValue = maxHP;
            hpBar.value = currentHP;
        }
    }

    void Die()
    {
        Debug.Log("Boss is dead!");
        ChangeScene();
    }

    void ChangeScene() {
        SceneManager.LoadScene(5);
    }
}
