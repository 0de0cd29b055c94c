/*
 * Launches a fireball from firePoint toward the player every attackCooldown seconds. It then tunes
 * the fireball's speed, size, color and damage by the mask that MaskManager reports. A timer adds
 * each frame's deltaTime and resets to zero on each shot. With the default of 2, a shot fires on
 * the first frame where the total reaches 2 seconds, and any overshoot is dropped.
 */
using UnityEngine;

public class BossAttack : MonoBehaviour
{
    public GameObject fireballPrefab; 
    public Transform firePoint; 
    public float attackCooldown = 2f; 
    public Transform player; 
    public MaskManager maskManager;

    private float timer;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= attackCooldown)
        {
            timer = 0f;
            ShootFireball();
        }
    }
    void ShootFireball()
    {
        GameObject fireball = Instantiate(fireballPrefab, firePoint.position, Quaternion.identity);
        Fireball fireballScript = fireball.GetComponent<Fireball>();

        // Aim is fixed at spawn: the direction is normalized from the player's position at that
        // moment, so the fireball does not follow later movement.
        Vector2 direction = (player.position - firePoint.position).normalized;
        fireballScript.SetDirection(direction);

        // Cases that do not call SetSize keep the size the Fireball had at spawn. Love sets damage
        // to 0, so its fireball hits without harm.
        switch (maskManager.GetCurrentMask())
        {
            case MaskType.Joy:
                fireballScript.SetSpeed(10f);
                fireballScript.SetColor(Color.yellow);
                fireballScript.SetDamage(10);
                break;
            case MaskType.Anger:
                fireballScript.SetSpeed(5f);
                fireballScript.SetSize(2f);
                fireballScript.SetColor(Color.red);
                fireballScript.SetDamage(20);
                break;
            case MaskType.Sorrow:
                fireballScript.SetSpeed(3f);
                fireballScript.SetSize(1.5f);
                fireballScript.SetColor(Color.blue);
                fireballScript.SetDamage(8);
                break;
            case MaskType.Love:
                fireballScript.SetSpeed(8f);
                fireballScript.SetColor(Color.magenta);
                fireballScript.SetSize(1.2f);
                fireballScript.SetDamage(0);
                break;
            case MaskType.Fear:
                fireballScript.SetSpeed(6f);
                fireballScript.SetColor(Color.green);
                fireballScript.SetDamage(15);
                break;
            // Reached for any MaskType value not listed above.
            default:
                fireballScript.SetSpeed(5f);
                fireballScript.SetColor(Color.white);
                fireballScript.SetDamage(10);
                break;
        }
    }
}
