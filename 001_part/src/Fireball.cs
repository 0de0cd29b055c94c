/*
 * A configurable projectile. The setters store speed, size, colour and damage, and SetDirection
 * turns the direction into a velocity.
 */
using UnityEngine;

public class Fireball : MonoBehaviour
{
    public float speed = 7f;
    public float size = 1f;
    public int damage = 10;

    public void SetDirection(Vector2 dir)
    {
        // Uses the speed at call time, so SetSpeed only takes effect if it is called first. dir is
        // not normalized, so its length scales the velocity.
        GetComponent<Rigidbody2D>().velocity = dir * speed;
    }

    public void SetSpeed(float newSpeed)
    {
        speed = newSpeed;
    }

    public void SetSize(float newSize)
    {
        size = newSize;
        // Scales uniformly; for example, 2 doubles every axis.
        transform.localScale = new Vector3(size, size, size);
    }

    public void SetColor(Color color)
    {
        GetComponent<SpriteRenderer>().color = color;
    }

    public void SetDamage(int newDamage)
    {
        damage = newDamage;
    }

    public int GetDamage()
    {
        return damage;
    }
}
