/*
 * Mask subclass that adds a second log line after the base attack log.
 */
using UnityEngine;

public class Mask1 : Mask
{
    public override void PerformAttack()
    {
        base.PerformAttack(); 
        Debug.Log("Mask 1 performs its unique fireball attack!");
        
    }
}
