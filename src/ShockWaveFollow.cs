/*
 * Activates the shock wave object once the ShockWave skill is held. Touch handling and level
 * tracking come unchanged from SkillFollowBase.
 */
using UnityEngine;

public class ShockWaveFollow : SkillFollowBase
{
  
    public override void SkillChange()
    {
        base.SkillChange();
        if (haveTheSkill)
        {
            gameObject.SetActive(true);
        }

    }

    public override void Touch()
    {
        base.Touch();
    }

    public override void UnTouch()
    {
        base.UnTouch();
    }

    public override SkillManager.SkillType GetSkillType()
    {
        return SkillManager.SkillType.ShockWave;
    }
}
