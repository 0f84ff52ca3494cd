/*
 * Fires bullets from a ring of bullet icons at nearby objects. SkillChange runs from
 * SkillFollowBase and the SkillManager change event. It shows one icon per skill level and adds
 * the icon for a newly reached level to the free pool. Each frame during play, Update scans a
 * circle for colliders on the Wall, Target and BulletCannon layers and fires at the first non-wall
 * one in clear line of sight that has not been shot at before. Firing takes an icon out of the
 * pool for one second, after which a DOTween callback returns it, so the number of icons limits
 * how many shots fire within that second.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BulletFollow : SkillFollowBase
{
   /// <summary>
   /// Icons ready to fire. Index 0 is used first, and returned icons go to the end.
   /// </summary>
   private List<GameObject> freeBulletList = new List<GameObject>();
   private int radius = 5;
   /// <summary>
   /// Objects already fired at. Entries are only ever added, so each object is targeted at most
   /// once.
   /// </summary>
   private List<GameObject> usedTargetList = new List<GameObject>();
   /// <summary>
   /// Level whose icon was last added to the pool, so repeated SkillChange calls at the same level
   /// add nothing.
   /// </summary>
   private int currentLevel = 0;
   public override SkillManager.SkillType GetSkillType()
   {
      return SkillManager.SkillType.Bullet;
   }

   public override void SkillChange()
   {
      base.SkillChange();
      if (haveTheSkill)
      {
         gameObject.SetActive(true);
      }

      // Levels are 1-based: level 3 activates bullet1, bullet2 and bullet3.
      for (int i = 1; i <= skillLevel; i++)
      {
         CandyUtils.FindGameObject(gameObject, "bullet" + i).SetActive(true);
      }

      // Only the icon for the new level joins the pool. Going from level 1 to 2 adds bullet2,
      // while bullet1 is already in it.
      if (currentLevel != skillLevel)
      {
         freeBulletList.Add(CandyUtils.FindGameObject(gameObject, "bullet" + skillLevel));
         currentLevel = skillLevel;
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

   // Update is called once per frame
   void Update()
   {
      // Scans only while an icon is free and the level has started, has not finished and is not
      // paused.
      if (freeBulletList.Count > 0 && !Singleton<GameManager>.Instance.CheckLevelStartFinish() &&
         !Singleton<GameManager>.Instance.CheckLevelFinish() && !Singleton<GameManager>.Instance.IsPause())
      {
         CheckTarget();
      }
   }

   private void CheckTarget()
   {
      // Walls are in the mask so they can block the cast below, even though they are never fired
      // at.
      LayerMask layerMask = 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("Target") | 1 << LayerMask.NameToLayer("BulletCannon");
      foreach (var collider2D in Physics2D.OverlapCircleAll(gameObject.transform.position, radius,layerMask.value))
      {
         if (!usedTargetList.Contains(collider2D.gameObject))
         {
            Vector3 dir = (collider2D.transform.position - gameObject.transform.position).normalized;
            // Casts a 0.218-wide circle toward the candidate. If the first hit is a different
            // collider, such as a wall in between, the candidate is hidden and skipped.
            RaycastHit2D hit = Physics2D.CircleCast(gameObject.transform.position,0.218f, dir, radius, layerMask.value);
            if (hit.collider == collider2D)
            {
               if (collider2D.tag != "Wall")
               {
                  FireBullet(collider2D.gameObject);
                  usedTargetList.Add(collider2D.gameObject);
                  // At most one bullet is fired per frame.
                  break;
               }
            }
         }
      }
   }

   private void FireBullet(GameObject target)
   {
      GameObject bulletIconGo = freeBulletList[0];
      freeBulletList.RemoveAt(0);
      Sequence sequence = DOTween.Sequence();
      bulletIconGo.SetActive(false);
      // The icon stays hidden for one second, then returns to the end of the pool.
      sequence.AppendInterval(1);
      sequence.AppendCallback((() =>
      {
         freeBulletList.Add(bulletIconGo);
         bulletIconGo.SetActive(true);
      }));

      var objectMap = CandyUtils.FindGameObject("Game", "ObjectMap");
      // The bullet spawns at this object's position under Game/ObjectMap, and BulletObject sets
      // its aim and velocity.
      var bulletGo = CandyUtils.InstantiatePrefab("Entities/Prefabs/object/tool/realObject/Bullet", objectMap);
      bulletGo.transform.position = transform.position;
      
      bulletGo.GetComponent<BulletObject>().SetTarget(target);
   }
}
