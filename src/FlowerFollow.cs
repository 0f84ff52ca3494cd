/*
 * Drops a flower trail object each time the owner has moved one unit while the Flower skill is
 * held. Update adds up the distance moved between frames. When the total reaches EVERY_DISTANCE,
 * it spawns a Flowertrail prefab at the current position and appends it to
 * SkillManager.flowerObjectList, a list shared with other code. The cap is five flowers per level,
 * and when the list is full the oldest entry's Hide is called before the new one is added.
 */
using UnityEngine;

public class FlowerFollow : SkillFollowBase
{
   private const int ONE_LEVEL_FLOWER_NUM = 5;
   private int MaxFlowerNum = ONE_LEVEL_FLOWER_NUM;
   private Vector3 lastPosition = Vector3.zero;
   private const float EVERY_DISTANCE = 1.0f;
   private float currentDistance = 0;

   public override SkillManager.SkillType GetSkillType()
   {
      return SkillManager.SkillType.Flower;
   }

   public override void SkillChange()
   {
      base.SkillChange();
      if (haveTheSkill)
      {
         gameObject.SetActive(true);
         CandyUtils.FindGameObject(gameObject, "flower1").SetActive(true);
      }

      // For example, level 3 allows 15 flowers.
      MaxFlowerNum = ONE_LEVEL_FLOWER_NUM * skillLevel;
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
      if (haveTheSkill)
      {
         // Vector3.zero means "no position yet", so the first frame starts from zero distance
         // instead of counting a jump from the origin.
         if (lastPosition == Vector3.zero)
         {
            lastPosition = gameObject.transform.position;
            currentDistance = 0;
         }

         currentDistance += (gameObject.transform.position - lastPosition).magnitude;

         lastPosition = gameObject.transform.position;

         if (currentDistance >= EVERY_DISTANCE)
         {
            // Hide is called on the oldest entry, and the new flower is added either way.
            if (Singleton<SkillManager>.Instance.flowerObjectList.Count >= MaxFlowerNum)
            {
               Singleton<SkillManager>.Instance.flowerObjectList[0].Hide();
            }

            //加载花的连线
            GameObject currentLevelGo = GameObject.Find("Game/currentLevel");
            var flowerTrialObj = CandyUtils.InstantiatePrefab(
               "Entities/Prefabs/object/tool/realObject/Flowertrail",
               currentLevelGo);

            flowerTrialObj.transform.position = lastPosition;

            Singleton<SkillManager>.Instance.flowerObjectList.Add(flowerTrialObj.GetComponent<FlowerObject>());

            // Any distance beyond one unit is dropped: a 1.4-unit jump in one frame yields a
            // single flower.
            currentDistance = 0;
         }
      }
   }
}
