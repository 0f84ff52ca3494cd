/*
 * Plays the show and hide animations for the TimeSlow skill. Touch restarts the object and plays
 * SkillTime@Show from its first frame. UnTouch and Hide play SkillTime@Out, and HideEnd
 * deactivates the object. The Animator runs on unscaled time so the animations keep normal speed
 * while time is slowed.
 */
using Cinemachine;
using UnityEngine;

public class TimeSlowFollow : SkillFollowBase
{
    private Animator mAnimator;
    /// <summary>
    /// This replaces the base Awake, so haveTheSkill and skillLevel stay at their defaults until
    /// SkillChange is called from elsewhere, such as SkillFollow.
    /// </summary>
    private void Awake()
    {
        mAnimator = gameObject.GetComponent<Animator>();
        mAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
    }


    
    // Start is called before the first frame update
    void Start()
    {

    }

    public override void Touch()
    {
        base.Touch();
        if (haveTheSkill)
        {
            // Turning the object off and on resets the Animator, so Show plays even after Out has
            // hidden it.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            mAnimator.Play("SkillTime@Show",0,0);
        }
    }

    public override void UnTouch()
    {
        base.UnTouch();
        // Plays Out only while the object is active and the Animator is set.
        if (haveTheSkill && gameObject.activeSelf && mAnimator!=null)
        {
            mAnimator.Play("SkillTime@Out");
        }
    }

    public override void SkillChange()
    {
        base.SkillChange();
    }

    public void Hide()
    {
        mAnimator.Play("SkillTime@Out");
    }

    void HideEnd()
    {
        gameObject.SetActive(false);
    }

    public override SkillManager.SkillType GetSkillType()
    {
        return SkillManager.SkillType.TimeSlow;
    }
}
