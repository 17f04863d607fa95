/*
 * Moves along its local left, damages the first PlayerScript it touches, and destroys itself on
 * that hit or after lifeTime seconds.
 */
using UnityEngine;

public class EnemyProjectile : MonoBehaviour
{
	public float speed;
    public float lifeTime;

    [SerializeField]
    private Rigidbody2D rb;
    public int damage = 40;

    void Start()
    {
        Invoke("DestroyProjectile", lifeTime);
        // Negated speed sends it opposite the object's right axis.
        rb.velocity = transform.right * -speed;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        PlayerScript player = collision.GetComponent<PlayerScript>();
        // Colliders without PlayerScript are ignored, so the projectile continues through them.
        if (player != null)
        {
            player.TakeDmg(damage);
            Destroy(gameObject);
        }
    }

    void DestroyProjectile()
    {
        Destroy(gameObject);
    }
}
