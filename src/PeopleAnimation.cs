/*
 * Drives a character Animator from BallControl. The ball's rolling, jump, dance and die events set
 * the matching triggers and bools, and are skipped while this component is inactive. Update feeds
 * the ball's speed to the Speed parameter.
 */
using UnityEngine;

public class PeopleAnimation : MonoBehaviour
{
    public BallControl ball;
    private Animator mAnimator;

    private void Awake()
    {
        mAnimator = this.gameObject.GetComponent<Animator>();

        ball.RollingEvent += () =>
        {
            if (this.isActiveAndEnabled)
            {
                mAnimator.SetTrigger("Touch");
            }
        };
        ball.JumpEvent += () =>
        {
            if (this.isActiveAndEnabled)
            {
                mAnimator.SetTrigger("Jump");
                // A jump clears Success, so a later DanceEvent is needed to set it again.
                mAnimator.SetBool("Success", false);
            }
        };
        ball.DanceEvent += () =>
        {
            if (this.isActiveAndEnabled)
            {
                mAnimator.SetBool("Success", true);
            }
        };
        ball.DieEvent += (bool isDie) =>
        {
            if (this.isActiveAndEnabled)
            {
                mAnimator.SetBool("Die", isDie);
            }
        };
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        
        // Speed reads 1 at a ball velocity of 5 units per second, and 2 at 10.
        mAnimator.SetFloat("Speed", ball.ballRigid.velocity.magnitude / 5);
    }
}
