/*
 * Tracks the player's hit points from fireball hits, mirrors them on an optional slider, and loads
 * scene 6 at zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerHealth : MonoBehaviour
{
    [Header("Health")]
    public int maxHP = 5;
    int currentHP;
    [Header("UI")]
    public Slider healthSlider;

    void Start()
    {
        currentHP = maxHP;
        if (healthSlider != null)
        {
            healthSlider.maxValue = maxHP;
            healthSlider.value = currentHP;
        }
    }

    public void TakeDamage(int damage)
    {
        currentHP -= damage;
        // Clamp keeps HP between 0 and maxHP; a negative damage value can heal, but never past
        // maxHP.
        currentHP = Mathf.Clamp(currentHP, 0, maxHP);

        Debug.Log("Player HP: " + currentHP);
        if (healthSlider != null)
        {
            healthSlider.value = currentHP;
        }
        if (currentHP <= 0)
        {
            Die();
            // LoadScene takes effect in a later frame, so the player is hidden until the new scene
            // appears.
            gameObject.SetActive(false);
        }

    }

    void Die()
    {
        Debug.Log("Player died (for now just log)");
        ChangeScene();
    }

    void ChangeScene()
    {
        SceneManager.LoadScene(6);
    }
}
