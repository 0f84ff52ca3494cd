/*
 * Follows the ball and forwards touch and skill-change events to every SkillFollowBase in its
 * list. It subscribes to SkillManager.OnSkillChange in Awake and calls SkillChange once there, so
 * each child starts with the current levels. Update does nothing until SetFollowObject has
 * supplied the followed object and its ballSprite child.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillFollow : MonoBehaviour
{
    private GameObject followGo;
    private GameObject ballSpriteGo;
    public List<SkillFollowBase> skillFollowBaseList = new List<SkillFollowBase>();
    
    void Awake()
    {
        Singleton<SkillManager>.Instance.OnSkillChange += SkillChange;
        SkillChange();
    }

    private void OnDestroy()
    {
        if (!Singleton<SkillManager>.applicationIsQuitting)
        {
            Singleton<SkillManager>.Instance.OnSkillChange -= SkillChange;
        }
    }

    void Start()
    {
      
    }

    public void SetFollowObject(GameObject go)
    {
        followGo = go;
        ballSpriteGo = CandyUtils.FindGameObject(followGo, "ballSprite");
    }
    
    public void Touch()
    {
        foreach (var item in skillFollowBaseList)
        {
            item.Touch();
        }
    }

    public void UnTouch()
    {
        foreach (var item in skillFollowBaseList)
        {
            item.UnTouch();
        }
    }

    public void SkillChange()
    {
        foreach (var item in skillFollowBaseList)
        {
            item.SkillChange();
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        if (followGo)
        {
            transform.position = followGo.transform.position;
            // Scale is twice the sprite's: a sprite scale of 0.5 gives 1.
            transform.localScale = ballSpriteGo.transform.localScale * 2;
        }
    }
}
