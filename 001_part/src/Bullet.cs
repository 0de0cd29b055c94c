/*
 * Launches the bullet toward a world point at a fixed speed and removes it after three seconds.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed = 10f;
    public int damage = 10;

    public void SetDirection(Vector2 targetPosition)
    {
        // Normalizing makes the speed independent of distance; a target at the bullet's own
        // position gives a zero vector.
        Vector2 direction = (targetPosition - (Vector2)transform.position).normalized;

        GetComponent<Rigidbody2D>().velocity = direction * speed;

        Destroy(gameObject, 3f);
    }
}
