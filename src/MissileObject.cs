/*
 * Flies a missile in the aim direction and destroys it when it hits a wall, target or cannon, or
 * after three seconds. Start takes the velocity from AimToAngle at that moment, not from the spawn
 * rotation. AutoDestroy registers a DOTween sequence whose id is this component's hash code, and
 * DestroySelf kills the sequence by that same id before spawning hit particles, detaching the
 * trail and destroying the object.
 */
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class MissileObject : MonoBehaviour
{
    private Rigidbody2D rigid;
    public ParticleSystem hitparticle;
    void Awake()
    {
        rigid = gameObject.GetComponent<Rigidbody2D>();

    }

    void Start()
    {
        // 90 minus z turns the rotation into an angle measured from +x: z = 0 gives (0, 1),
        // straight up, and z = 90 gives (1, 0).
        float angle = 90f - Singleton<SkillManager>.Instance.AimToAngle.eulerAngles.z;
        Vector2 direction = new Vector2(Mathf.Cos(Mathf.Deg2Rad * angle), Mathf.Sin(Mathf.Deg2Rad * angle)).normalized;
        rigid.velocity = direction * 40;

        AutoDestroy();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
      
        // Collisions with any other tag leave the missile flying.
        if (collision.gameObject.tag == "Wall")
        {
            DestroySelf();
        }
        else if (collision.gameObject.tag == "Target")
        {
            DestroySelf();
        }
        else if (collision.gameObject.tag == "BulletCannon")
        {
            DestroySelf();
        }
    }

    public void DestroySelf()
    {
        // Uses Unity's destroyed-object check, so a call that arrives after destruction does
        // nothing.
        if (this != null)
        {
            // Stops the three-second timer so it cannot call DestroySelf a second time.
            DOTween.Kill(this.GetHashCode().ToString());
            ParticleSystem particleSystem = Instantiate(hitparticle);
            particleSystem.transform.position = transform.position;
            particleSystem.Play();
            //清空拖尾
            Transform trialTrans = transform.Find("trial");
            if (trialTrans)
            {
                ParticleSystem trialPs = trialTrans.GetComponent<ParticleSystem>();
                trialPs.Stop();
                trialPs.transform.SetParent(null);
            }

            Destroy(gameObject);
        }
    }

    public void AutoDestroy()
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(3);
        seq.AppendCallback((() => { DestroySelf(); }));
        seq.SetId(this.GetHashCode().ToString());
    }
}
