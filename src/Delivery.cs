/*
 * Teleporter pad paired with another Delivery through deliveryTo. A Ball that enters is passed to
 * BallControl.Transport from this pad to the partner. A Missile has its Rigidbody2D position set
 * straight to the partner. Either way OnDeliverTrans is raised with GroupId, and every pad whose
 * GroupId matches plays its action animation.
 */
using UnityEngine;

public class Delivery : ItemBase
{
    public Delivery deliveryTo;
    public int GroupId = 1;

    private Animator mAnimator;

    protected override void Awake()
    {
        base.Awake();
        mAnimator = this.gameObject.GetComponent<Animator>();
        Singleton<GameManager>.Instance.OnDeliverTrans += TransAni;
    }

    protected override void OnDestroy()
    {
        if (!Singleton<GameManager>.applicationIsQuitting)
        {
            Singleton<GameManager>.Instance.OnDeliverTrans -= TransAni;
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Ball")
        {
            // Balls share one fixed "Trans" key, while missiles get a key from their collider's
            // hash, so each missile is gated separately.
            if (CandyUtils.CanClick("Trans", 0.2f))
            {
                collision.GetComponentInParent<BallControl>().Transport(this.transform, deliveryTo.transform);
                Singleton<GameManager>.Instance.OnDeliverTrans?.Invoke(GroupId);
            }
        }
        else if(collision.tag== "Missile")
        {
            if (CandyUtils.CanClick(collision.GetHashCode().ToString(), 0.2f))
            {
                Debug.Log("trans missile");
                collision.GetComponent<Rigidbody2D>().position = deliveryTo.transform.position;
                SampleSound2D.PlayEffect("Trans");
                Singleton<GameManager>.Instance.OnDeliverTrans?.Invoke(GroupId);
            }
        }
    }

    void TransAni(int groupId)
    {
        if(GroupId == groupId)
        {
            mAnimator.Play("Delivery@Action");
        }
    }
}
