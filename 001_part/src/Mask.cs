/*
 * Base for masks, with a name, damage and an overridable attack that does nothing by default.
 */
using UnityEngine;

public class Mask : MonoBehaviour
{
    public string maskName;
    public float attackDamage;

    public virtual void PerformAttack()
    {

    }
}
