/*
 * Inspector-only data for a boss fireball attack; it has no methods.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class BossAttack : MonoBehaviour
{
    public GameObject fireballPrefab;
    public Transform firePoint;
    public Transform player;

    public MaskManager maskManager;

    public float attackCooldown = 2f;
}
