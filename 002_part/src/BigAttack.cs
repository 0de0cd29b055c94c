/*
 * Runs a special attack from a UI button or the K key. It spawns an effect at this object's
 * position, damages the object tagged Boss through its BossHealth, and freezes it through
 * BossMove. It then locks both inputs for five seconds. The isCooldown flag, set and cleared by
 * the ButtonCooldown coroutine, is the state both input paths check.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;  

public class BigAttack : MonoBehaviour
{
    public GameObject attackEffectPrefab; 
    public Button bigAttackButton;        
    public int attackDamage = 50;         
    private bool isCooldown = false;      

    void Start()
    {
        bigAttackButton.onClick.AddListener(PerformBigAttack);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K) && !isCooldown) 
        {
            PerformBigAttack();
        }
    }

    public void PerformBigAttack()
    {
        // Button clicks reach this method without the key check in Update, so this guard stops an
        // attack during cooldown whatever the caller.
        if (isCooldown)
        {
            return;  
        }
        Instantiate(attackEffectPrefab, transform.position, Quaternion.identity);  
        GameObject boss = GameObject.FindWithTag("Boss");
        if (boss != null)
        {
           
            BossHealth bossHealth = boss.GetComponent<BossHealth>();
            if (bossHealth != null)
            {
                bossHealth.TakeDamage(attackDamage);
            }
            BossMove bossMove = boss.GetComponent<BossMove>();
            if (bossMove != null)
            {
                bossMove.TriggerBigAttack();
            }
        }
        // This is started last, so the cooldown runs even when no Boss is found or it lacks the
        // components.
        StartCoroutine(ButtonCooldown());
    }

    IEnumerator ButtonCooldown()
    {
        isCooldown = true;
        bigAttackButton.interactable = false; 
        yield return new WaitForSeconds(5f);  
        bigAttackButton.interactable = true;  
        isCooldown = false;  
    }
}
