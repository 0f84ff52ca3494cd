/*
 * Base skill component: Start calls OnEnter and OnDestroy calls OnExit, giving subclasses enter
 * and exit hooks, and SkillChange records the level.
 */
using UnityEngine;

public class SkillBase : MonoBehaviour
{
    public int SkillLevel;
    public float IntervalTime = 1f;
    public float WaitTime = 1f;

    private void Start()
    {
        OnEnter();
    }

    private void OnDestroy()
    {
        OnExit();
    }

    protected virtual void OnEnter()
    { 
    
    }

    protected virtual void OnExit()
    { 
    
    }

    public virtual void SkillChange(int skillLevel)
    {
        this.SkillLevel = skillLevel;
    }
}
