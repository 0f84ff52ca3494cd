/*
 * Base class for skill visuals. It caches from SkillManager whether the skill is held and at what
 * level, and tracks touch state for subclasses.
 */
using UnityEngine;


public abstract class SkillFollowBase : MonoBehaviour
{
  protected bool haveTheSkill = false;
  protected int skillLevel = 0;
  protected bool isTouching = false;
  public abstract SkillManager.SkillType GetSkillType();
  /// <summary>
  /// This Awake is private, so a subclass that declares its own Awake, such as TimeSlowFollow,
  /// replaces it and skips this first call.
  /// </summary>
  void Awake()
  {
    SkillChange();
  }

  public virtual void Touch()
  {
    isTouching = true;
  }

  public virtual void UnTouch()
  {
    isTouching = false;
  }

  public virtual void SkillChange()
  {
    // Once set, haveTheSkill stays true even if the level later drops to 0.
    if (!haveTheSkill && Singleton<SkillManager>.Instance.HaveSkill(GetSkillType()))
    {
      haveTheSkill = true;
    }

    skillLevel = Singleton<SkillManager>.Instance.GetSkillLevel(GetSkillType());
  }

 
}
