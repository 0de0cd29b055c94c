/*
 * Base mask whose virtual PerformAttack only logs its name and damage.
 */
using UnityEngine;

public class Mask : MonoBehaviour
{
    public string maskName; 
    public float attackDamage = 50f;

    public virtual void PerformAttack()
    {
        Debug.Log($"{maskName} Mask is attacking with damage: {attackDamage}");
    }
}
