/*
 * Sets SkillManager's aimReflectTime and aimLineMaxLength from the skill level, and puts both back
 * to 2 and 5 when the skill object is destroyed. SkillBase calls OnExit from OnDestroy, so the
 * reset runs whenever this component goes away.
 */
using UnityEngine;

public class AimlineSkill : SkillBase
{
    public static float defaultAimLineMaxLength = 5;
    public static float defaultAimReflectTime = 2;

    public override void SkillChange(int skillLevel)
    {
        base.SkillChange(skillLevel);
        // Each level adds 1 to aimReflectTime and 2 to aimLineMaxLength over the base pair: level
        // 3 gives 2+3=5 and 5+2×3=11. Any other level, such as 0 or 5, falls to the else branch.
        if (skillLevel == 1)
        {
            Singleton<SkillManager>.Instance.aimReflectTime = 3;
            Singleton<SkillManager>.Instance.aimLineMaxLength = 7;
        }
        else if (skillLevel == 2)
        {
            Singleton<SkillManager>.Instance.aimReflectTime = 4;
            Singleton<SkillManager>.Instance.aimLineMaxLength = 9;
        }
        else if (skillLevel == 3)
        {
            Singleton<SkillManager>.Instance.aimReflectTime = 5;
            Singleton<SkillManager>.Instance.aimLineMaxLength = 11;
        }
        else if (skillLevel == 4)
        {
            Singleton<SkillManager>.Instance.aimReflectTime = 6;
            Singleton<SkillManager>.Instance.aimLineMaxLength = 13;
        }
        else
        {
            Singleton<SkillManager>.Instance.aimReflectTime = 2;
            Singleton<SkillManager>.Instance.aimLineMaxLength = 5;
        }
    }

    protected override void OnEnter()
    {
        base.OnEnter();
    }

    protected override void OnExit()
    {
        base.OnExit();

        // The reset runs only while applicationIsQuitting is false, so teardown at quit doesn't
        // reach into SkillManager.
        if (!Singleton<SkillManager>.applicationIsQuitting)
        {
            Singleton<SkillManager>.Instance.aimReflectTime = 2;
            Singleton<SkillManager>.Instance.aimLineMaxLength = 5;
        }
        
    }
}
