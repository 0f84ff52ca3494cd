/*
 * Moves a spawned bullet in a straight line, at 30 units per second, toward where its target stood
 * at launch. On its first collision it records the hit object's tag on GameManager and removes
 * itself, detaching its trail first so the trail can fade out on its own.
 */
using UnityEngine;

public class BulletObject : MonoBehaviour
{
    private GameObject targetGameObject;
    private Rigidbody2D rigid2d;

    private float BulletFireSpeed = 30;

    void Awake()
    {
        rigid2d = gameObject.GetComponent<Rigidbody2D>();
    }


    public void SetTarget(GameObject targetGo)
    {
        targetGameObject = targetGo;

        // Velocity is set once here, so later movement of the target is not followed.
        Vector3 dir = (targetGo.transform.position - transform.position).normalized;

        // Vector2.Angle is unsigned (0 to 180). It is negated when the target is to the right so
        // the sprite's up axis points along dir: a target straight to the right gives -90.
        float angle = Vector2.Angle(dir, Vector3.up);
        if (targetGo.transform.position.x > transform.position.x)
        {
            angle = -angle;
        }

        rigid2d.velocity = dir * BulletFireSpeed;

        transform.localEulerAngles = new Vector3(0, 0, angle);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Singleton<GameManager>.Instance.mLastHitBoxTag = collision.gameObject.tag;

        DestroySelf();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
    }

    void DestroySelf()
    {
        //清空拖尾
        Transform trialTrans = transform.Find("trial");
        if (trialTrans)
        {
            ParticleSystem trialPs = trialTrans.GetComponent<ParticleSystem>();
            trialPs.Stop();
            // Unparenting lets the stopped trail finish its particles instead of being destroyed
            // with the bullet.
            trialPs.transform.SetParent(null);
        }

        Destroy(gameObject);
    }
}
