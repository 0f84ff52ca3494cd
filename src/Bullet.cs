/*
 * Enemy projectile that removes itself when it touches a Wall or Ball, or enters a Shield trigger,
 * and leaves a hit particle playing where it was.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public ParticleSystem hitparticle;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Wall")
        {
            DestroySelf();
        }
        else if (collision.tag == "Ball")
        {
            DestroySelf();
        }
        else if (collision.tag == "Shield")
        {
            DestroySelf();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Wall")
        {
            DestroySelf();
        }
        else if (collision.gameObject.tag == "Ball")
        {
            DestroySelf();
        }
    }

    public void DestroySelf()
    {
        // Unity's overloaded comparison makes this false once the object has been destroyed, so
        // late calls do nothing.
        if (this != null)
        {
            // The particle is its own object, so it keeps playing after the bullet's GameObject is
            // destroyed.
            var particle = Instantiate(hitparticle);
            particle.transform.position = this.transform.position;
            particle.Play();
            Destroy(this.gameObject);
        }
    }
}
