/*
 * A skill that sets SkillManager's shared time-scale ratio according to its level while active,
 * and restores the normal 0.05 on exit.
 */
using UnityEngine;

public class TimeSlowSkill : SkillBase
{
    private float NormalTimeScaleRatio = 0.05f;
    private float SlowerTimeScaleRatio = 0.025f;

    protected override void OnEnter() {
        base.OnEnter();
    }

    protected override void OnExit() {
        base.OnExit();
        // Skips the reset while the application is quitting, so the SkillManager singleton is not
        // touched during shutdown.
        if (Singleton<SkillManager>.applicationIsQuitting == false)
            Singleton<SkillManager>.Instance.CurrentTimeScaleRatio = NormalTimeScaleRatio;
    }

    public override void SkillChange(int skillLevel) {
        base.SkillChange(skillLevel);
        // Levels 1–4 give 0.025, 0.02, 0.015 and 0.01; any other level gives 0.05, the same as the
        // normal ratio.
        if (skillLevel == 1)
            SlowerTimeScaleRatio = 0.025f;
        else if (skillLevel == 2)
            SlowerTimeScaleRatio = 0.02f;
        else if (skillLevel == 3)
            SlowerTimeScaleRatio = 0.015f;
        else if (skillLevel == 4)
            SlowerTimeScaleRatio = 0.01f;
        else
            SlowerTimeScaleRatio = 0.05f;

        Singleton<SkillManager>.Instance.CurrentTimeScaleRatio = SlowerTimeScaleRatio;
        Debug.Log("CurrentTimeScaleRatio:" + Singleton<SkillManager>.Instance.CurrentTimeScaleRatio);
    }
}
