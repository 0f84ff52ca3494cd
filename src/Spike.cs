/*
 * A spike trap that plays its shake animation when a ball enters its trigger, with a separate
 * method that plays the spike sound effect.
 */
using UnityEngine;

public class Spike : ItemBase
{
    private Animator animator;
    protected override void Awake() {
        base.Awake();
        animator=gameObject.GetComponent<Animator>();
    }

    protected override void Start() {
        base.Start();
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.tag == "Ball") {
            //从布满小钉子动画播放到钉子开始收缩的动画
            animator.Play("Spike@Shake");
        }
    }

    void PlaySpikeSound() {
        SampleSound2D.PlayEffect("Spike");
    }
}
