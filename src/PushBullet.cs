/*
 * Fires a shot along its local right that calls PushDmg on any Enemy or Boss it touches, and
 * destroys it after lifeTime seconds.
 */
using UnityEngine;

public class PushBullet : MonoBehaviour
{
    public int damage = 10;
    public float speed;
    public float lifeTime;
    public Rigidbody2D rb;
  
    // Start is called before the first frame update
    void Start()
    {
        Invoke("DestroyProjectile", lifeTime);
        rb.velocity = transform.right * speed;
    }

    /// <summary>
    /// Unlike Projectile, this is destroyed on any trigger contact, enemy or not, and gets no saved
    /// Damage bonus.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log(collision.name);
        Enemy enemy = collision.GetComponent<Enemy>();
        Boss boss = collision.GetComponent<Boss>();
        if (enemy != null)
        {
            enemy.PushDmg(damage);
        }
        if(boss != null)
        {
            boss.PushDmg(damage);
        }
        Destroy(gameObject);
    }
    void DestroyProjectile()
    {
        Destroy(gameObject);
    }
}
