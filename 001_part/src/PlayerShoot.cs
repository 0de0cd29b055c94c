/*
 * Inspector data for player shooting; it has no behaviour.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour
{
    public GameObject bulletPrefab;
    public Transform firePoint;
    public Transform bossShootPoint; 
    public float fireRate = 0.5f;
    public AudioClip shootSound;
}
