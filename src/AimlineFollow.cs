/*
 * Follow-side piece of the Aimline skill: it runs its Animator on unscaled time, deactivates its
 * own GameObject when touched while haveTheSkill is true, and hands the other overrides to
 * SkillFollowBase.
 */
using UnityEngine;

public class AimlineFollow : SkillFollowBase
{
    private Animator mAnimator;


    private void Awake()
    {
        mAnimator = this.gameObject.GetComponent<Animator>();
        // Unscaled time keeps this animation at normal speed when Time.timeScale is lowered.
        mAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
    }

    private void Start()
    {
    }

    public override void Touch()
    {
        base.Touch();
        if (haveTheSkill)
        {
            this.gameObject.SetActive(false);
        }
    }

    public override void UnTouch()
    {
        base.UnTouch();
    }

    public override void SkillChange()
    {
        base.SkillChange();
    }

    public void Hide()
    {
    }

    void HideEnd()
    {
    }

    public override SkillManager.SkillType GetSkillType()
    {
        return SkillManager.SkillType.Aimline;
    }
}
