/*
 * Spawns a copy of the bullet or the push-bullet prefab at its own position, unrotated, one per
 * call.
 */
using UnityEngine;

public class FirePoint : MonoBehaviour
{
    public GameObject bullet;
    public GameObject pushBullet;

    public void Shoot()
    {
        Instantiate(bullet, transform.position, Quaternion.identity);
    }

    public void PushShoot()
    {
        Instantiate(pushBullet, transform.position, Quaternion.identity);
    }
}
