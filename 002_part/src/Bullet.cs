/*
 * Moves a projectile toward a target point fixed at SetDirection time and damages the Boss on
 * contact.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed = 10f; 
    public int damage = 10; 
    private Vector2 direction;

    public void SetDirection(Vector2 targetPosition)
    {
        // This takes a world position, not a direction, and turns it into a unit vector from the
        // bullet's current position.
        direction = (targetPosition - (Vector2)transform.position).normalized;
    }

    void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Fireball"))
        {
            return; 
        }

        if (collision.gameObject.CompareTag("Boss"))
        {
            BossHealth bossHealth = collision.gameObject.GetComponent<BossHealth>();
            if (bossHealth != null)
            {
                bossHealth.TakeDamage(damage);
            }
            // Only a Boss hit destroys the bullet here; other contacts leave it moving.
            Destroy(gameObject); 
        }
    }
}
