/*
 * Fires a bullet at bossShootPoint when J is pressed and the player may attack. The key press
 * triggers the animation and sound at once, while the bullet itself waits until nextFireTime, so
 * at most one fires every fireRate seconds.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour
{
    public GameObject bulletPrefab;  
    public Transform firePoint;  
    public Transform bossShootPoint;  
    public float fireRate = 0.5f;
    private Animator animator;  
    private PlayerMovement playerMovement;
    private float nextFireTime = 0f;
    private bool isFiring = false;
    private AudioSource audioSource;
    public AudioClip shootSound;

    void Start()
    {
        animator = GetComponent<Animator>();  
        playerMovement = GetComponent<PlayerMovement>();
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (playerMovement.canAttack && Input.GetKeyDown(KeyCode.J))
        {
            animator.SetTrigger("Shoot");
            isFiring = true;
            PlayShootSound();
        }
        // A press during the wait is held in isFiring and fires when the wait ends; pressing 0.2 s
        // after a shot fires the bullet 0.5 s after that shot.
        if (isFiring && Time.time >= nextFireTime)
        {
            Shoot();
            nextFireTime = Time.time + fireRate;
            isFiring = false; 
        }
    }

    void Shoot()
    {
        // The target is read from the boss point at this moment, so the bullet does not follow it
        // later.
        Vector2 targetPosition = bossShootPoint.position;

        GameObject bullet = Instantiate(bulletPrefab, firePoint.position, Quaternion.identity);

        Bullet bulletScript = bullet.GetComponent<Bullet>();

        bulletScript.SetDirection(targetPosition);
    }

    void PlayShootSound()
    {
        if (audioSource != null && shootSound != null)
        {
            audioSource.PlayOneShot(shootSound);
        }
    }
}
