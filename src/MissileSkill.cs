/*
 * Skill with no behaviour of its own: each override only forwards to SkillBase.
 */
using UnityEngine;

public class MissileSkill : SkillBase
{
    public override void SkillChange(int skillLevel)
    {
        base.SkillChange(skillLevel);
    }

    protected override void OnEnter()
    {
        base.OnEnter();
    }

    protected override void OnExit()
    {
        base.OnExit();
    }
}
