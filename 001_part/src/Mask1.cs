/*
 * A mask variant whose attack only writes a log line.
 */
using UnityEngine;

public class Mask1 : Mask
{
    public override void PerformAttack()
    {
        Debug.Log("Mask1 custom attack");
    }
}
