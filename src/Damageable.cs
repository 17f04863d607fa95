using UnityEngine;

/// <summary>
/// What Enemy and Boss share: health that damage takes off, death at 0, and a push that knocks back to the right.
/// </summary>
public abstract class Damageable : MonoBehaviour
{
    public int health = 100;
    public float knockback = 3f;

    public void TakeDmg(int damage)
    {
        health -= damage;
        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Takes the damage and knocks it back to the right.
    /// </summary>
    public void PushDmg(int damage)
    {
        TakeDmg(damage);
        transform.position += Vector3.right * knockback;
    }
}
