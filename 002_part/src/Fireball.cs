using UnityEngine;

/// <summary>
/// Boss projectile. BossAttack sets its speed, size and damage right after spawning it.
/// </summary>
public class Fireball : MonoBehaviour
{
    public float speed = 5f; // Default speed
    public float size = 1f;  // Default size
    public int damage = 10;

    private Vector2 direction; // Direction of the fireball
    private SpriteRenderer spriteRenderer;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // SetSize runs after Awake; both write the same scale from the size field.
        transform.localScale = new Vector3(size, size, 1);
    }

    /// <summary>
    /// Translate defaults to Space.Self; spawned with identity rotation, it moves along world axes.
    /// </summary>
    void Update()
    {
        // Move the fireball in the chosen direction
        transform.Translate(direction * speed * Time.deltaTime);
    }

    public void SetDirection(Vector2 dir)
    {
        direction = dir; // Set the direction when shooting the fireball
    }

    public void SetSpeed(float newSpeed)
    {
        speed = newSpeed; // Set the speed for this fireball
    }

    public void SetSize(float newSize)
    {
        size = newSize; // Set the size for this fireball
        transform.localScale = new Vector3(size, size, 1);
    }

    public void SetColor(Color color)
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.color = color;
        }
    }

    public void SetDamage(int newDamage)
    {
        damage = newDamage;
    }
    public int GetDamage()
    {
        return damage;
    }
    /// <summary>
    /// Bullets are ignored, a Player hit deals damage, and anything else just destroys the
    /// fireball.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Ignore collision with Bullet
        if (collision.gameObject.CompareTag("Bullet"))
            return;

        if (collision.gameObject.CompareTag("Player"))
        {
            PlayerHealth playerHealth = collision.gameObject.GetComponent<PlayerHealth>();
            if (playerHealth != null)
            {
                playerHealth.TakeDamage(damage);
            }
            Destroy(gameObject);
            return;
        }

        Destroy(gameObject);
    }
}
