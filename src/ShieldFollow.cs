/*
 * Activates the Shield skill object and one child shield per level (shield1 to shieldN) whenever
 * skills change. Touch and UnTouch add nothing beyond the base touch flag.
 */
using UnityEngine;

public class ShieldFollow : SkillFollowBase
{

    public override SkillManager.SkillType GetSkillType()
    {
        return SkillManager.SkillType.Shield;
    }


    public override void Touch()
    {
        base.Touch();
    }

    public override void UnTouch()
    {
        base.UnTouch();
    }

    public override void SkillChange()
    {
        base.SkillChange();
        if (haveTheSkill)
        {
            gameObject.SetActive(true);
        }
        //加载护盾
        for (int i = 1; i <= skillLevel; i++)
        {
            CandyUtils.FindGameObject(gameObject, "shield"+i).SetActive(true);
        }
        
    }
}
