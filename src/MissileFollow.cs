/*
 * Shows the missile launcher for the current level and fires missiles when the touch ends.
 * SkillChange activates one of the level1 to level4 children and keeps it in currentLevelGo. While
 * touching, Update turns the launcher to follow SkillManager.AimToAngle. Touch shows the launcher.
 * UnTouch hides it and spawns one Missile prefab per level at the Missile1 to MissileN slots of
 * the active group, copying each slot's rotation and scale. Each MissileObject then takes its
 * velocity from AimToAngle.
 */
using UnityEngine;

public class MissileFollow : SkillFollowBase
{
   private GameObject currentLevelGo;

   public override void SkillChange()
   {
      base.SkillChange();

      // A level outside 1 to 4 leaves the children's active states unchanged.
      if (skillLevel == 1)
      {
         CandyUtils.FindGameObject(gameObject, "level1").SetActive(true);
         CandyUtils.FindGameObject(gameObject, "level2").SetActive(false);
         CandyUtils.FindGameObject(gameObject, "level3").SetActive(false);
         CandyUtils.FindGameObject(gameObject, "level4").SetActive(false);
      }
      else if (skillLevel == 2)
      {
         CandyUtils.FindGameObject(gameObject, "level1").SetActive(false);
         CandyUtils.FindGameObject(gameObject, "level2").SetActive(true);
         CandyUtils.FindGameObject(gameObject, "level3").SetActive(false);
         CandyUtils.FindGameObject(gameObject, "level4").SetActive(false);
      }
      else if (skillLevel == 3)
      {
         CandyUtils.FindGameObject(gameObject, "level1").SetActive(false);
         CandyUtils.FindGameObject(gameObject, "level2").SetActive(false);
         CandyUtils.FindGameObject(gameObject, "level3").SetActive(true);
         CandyUtils.FindGameObject(gameObject, "level4").SetActive(false);
      }
      else if (skillLevel == 4)
      {
         CandyUtils.FindGameObject(gameObject, "level1").SetActive(false);
         CandyUtils.FindGameObject(gameObject, "level2").SetActive(false);
         CandyUtils.FindGameObject(gameObject, "level3").SetActive(false);
         CandyUtils.FindGameObject(gameObject, "level4").SetActive(true);
      }

      // FireMissile reads its spawn slots from this group, so it relies on SkillChange having run
      // first.
      currentLevelGo = CandyUtils.FindGameObject(gameObject, "level" + skillLevel);
   }

   public override void Touch()
   {
      base.Touch();
      if (haveTheSkill)
      {
         gameObject.SetActive(true);
      }
   }

   public override void UnTouch()
   {
      base.UnTouch();
      if (haveTheSkill)
      {
         gameObject.SetActive(false);
         // Slot transforms keep their world position and rotation while inactive, so missiles can
         // spawn from them right after the launcher is hidden.
         FireMissile();
      }
   }

   public override SkillManager.SkillType GetSkillType()
   {
      return SkillManager.SkillType.Missile;
   }

   // Update is called once per frame
   void Update()
   {
      if (isTouching)
      {
         // Uses the negated z angle of the shared aim rotation.
         float angle = -Singleton<SkillManager>.Instance.AimToAngle.eulerAngles.z;
         Vector2 direction = new Vector2(Mathf.Cos(Mathf.Deg2Rad * angle), Mathf.Sin(Mathf.Deg2Rad * angle)).normalized;
         gameObject.transform.eulerAngles = new Vector3(0, 0, angle);
      }
   }


   private void FireMissile()
   {
      var objectMap = CandyUtils.FindGameObject("Game", "ObjectMap");
      // Level 2, for example, fires from Missile1 and Missile2.
      for (int i = 0; i < skillLevel; i++)
      {
         GameObject levelAmmoGo = CandyUtils.FindGameObject(currentLevelGo, "Missile" + (i + 1));
         var missileGo = CandyUtils.InstantiatePrefab("Entities/Prefabs/object/tool/realObject/Missile", objectMap);
         missileGo.transform.position = levelAmmoGo.transform.position;
         missileGo.transform.rotation = levelAmmoGo.transform.rotation;
         missileGo.transform.localScale = levelAmmoGo.transform.localScale;
      }
   }
}
