/*
 * Moves a player shot along its local right at speed and destroys it after lifeTime seconds or on
 * hitting an Enemy or Boss, which takes its damage.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public int damage = 20;
    public float speed;
    public float lifeTime;
    public Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("DestroyProjectile", lifeTime);
        rb.velocity = transform.right * speed;
        // Adds the saved Damage upgrade at spawn, and a missing key adds 0.
        damage += PlayerPrefs.GetInt("Damage");

    }
 
     void OnTriggerEnter2D(Collider2D collision)
    {
        Enemy enemy = collision.GetComponent<Enemy>();
        Boss boss = collision.GetComponent<Boss>();
        // Other colliders are passed through. Destroy waits until the end of the frame, so an
        // object holding both components is damaged twice.
        if (enemy != null)
        {
            enemy.TakeDmg(damage);
            Destroy(gameObject);
        }
        if (boss != null)
        {
            boss.TakeDmg(damage);
            Destroy(gameObject);
        }
    }
    void DestroyProjectile()
    {
        Destroy(gameObject);
    }
}
