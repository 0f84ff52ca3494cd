/*
 * Holds skill state: the level of each type, a shuffled pool of skill boxes still to hand out, and
 * tuning values for the aim line and time scale. AddSkill raises a level, attaches the matching
 * SkillBase component for types that have one, and then raises OnSkillChange, which the follow and
 * UI components listen to. Levels are saved to PlayerPrefs as one digit per type on destroy and
 * read back in Awake. On load, the pool loses one copy per loaded level.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Random = System.Random;

public class SkillManager : Singleton<SkillManager>
{
    /// <summary>
    /// Values from 1 to EndCount - 1 are the real skills. EndCount bounds every loop below and
    /// fixes the saved string at seven digits.
    /// </summary>
    public enum SkillType
    {
        None = 0, 
        ShockWave, // 1 震荡波
        TimeSlow, // 2 子弹时间
        Missile, // 3 导弹(右下方小球位置向外射出雷达导弹)
        Shield, // 4 光盾
        Flower, // 5 喷壶
        Bullet, // 6 子弹(右下方小球位置向外射出n个子弹,自动寻找方式来消灭目标对象)
        Aimline, // 7
        EndCount // 8
    }

    /// <summary>
    /// Level per type; a missing key reads as 0.
    /// </summary>
    public Dictionary<SkillType, int> currentSkillDict = new Dictionary<SkillType, int>();
    /// <summary>
    /// Four copies of each type, shuffled. The front entry is handed out next.
    /// </summary>
    private List<SkillType> mLeftSkillList = new List<SkillType>();
    /// <summary>
    /// Raised after every add, remove and reset.
    /// </summary>
    public ED_Void OnSkillChange;
    public float CurrentTimeScaleRatio = 0.05f;
    /// <summary>
    /// Shared list that FlowerFollow appends to and caps.
    /// </summary>
    public List<FlowerObject> flowerObjectList = new List<FlowerObject>();
    public int aimReflectTime = 2;
    public int aimLineMaxLength = 5;
    /// <summary>
    /// Aim rotation read by MissileFollow and MissileObject.
    /// </summary>
    public Quaternion AimToAngle;
    private void Awake()
    {
        LoadSkill();
    }

    public override void OnDestroy()
    {
        SaveSkill();
        base.OnDestroy();
    }

    /// <summary>
    /// The cap of 4 applies only to types already present: adding 1 to level 3 gives 4, and adding
    /// 2 to level 4 stays at 4. A first add stores skillValue as given.
    /// </summary>
    public void AddSkill(SkillType skillType,int skillValue = 1)
    {
        if (skillType == SkillType.None)
        {
            return;
        }
        
        int value;
        if (currentSkillDict.TryGetValue(skillType, out value))
        {
            value += skillValue;
            if (value > 4)
            {
                value = 4;
            }
            currentSkillDict[skillType] = value;
        }
        else
        {
            value = skillValue;
            currentSkillDict.Add(skillType, value);
        }

        // Only four types get a component. Shield, Flower and Bullet act through follow objects
        // that react to the event.
        SkillBase skillBase = null;
        
        switch (skillType)
        {
            case SkillType.ShockWave:
                skillBase = gameObject.GetComponent<ShockWaveSkill>();
                if (!skillBase)
                {
                    skillBase = gameObject.AddComponent<ShockWaveSkill>();
                }
                break;
            case SkillType.TimeSlow:
                skillBase = gameObject.GetComponent<TimeSlowSkill>();
                if (!skillBase)
                {
                    skillBase = gameObject.AddComponent<TimeSlowSkill>();
                }
                break;
            case SkillType.Missile:
                skillBase = gameObject.GetComponent<MissileSkill>();
                if (!skillBase)
                {
                    skillBase = gameObject.AddComponent<MissileSkill>();
                }
                break;
            case SkillType.Aimline:
                skillBase = gameObject.GetComponent<AimlineSkill>();
                if (!skillBase)
                {
                    skillBase = gameObject.AddComponent<AimlineSkill>();
                }
                break;
        }

        if (skillBase != null)
        {
            // Passes the new, capped level to the skill component.
            skillBase.SkillChange(value);
        }

        OnSkillChange?.Invoke();
        Debug.Log(skillType + ":" + value);
    }
    public void RemoveSkill(SkillType skillType)
    {
        // Only TimeSlow has an effect here, and currentSkillDict is left unchanged.
        switch (skillType)
        {
            
            case SkillType.TimeSlow:
                Destroy(gameObject.GetComponent<TimeSlowSkill>());
                break;
            case SkillType.ShockWave:
                break;
            case SkillType.Missile:
                break;
            case SkillType.Shield:
                break;
            case SkillType.Flower:
                break;
            case SkillType.Bullet:
                break;
        }

        OnSkillChange?.Invoke();
    }

    public int GetSkillLevel(SkillType skillType)
    {
        int value;
        if (currentSkillDict.TryGetValue(skillType, out value))
        {
            return value;
        }

        return 0;
    }

    public void ResetSkill()
    {
        // Restores defaults and raises the event once the dictionary is empty, so listeners see no
        // skills before the pool is refilled.
        aimReflectTime = 2;
        aimLineMaxLength = 5;
        CurrentTimeScaleRatio = 0.05f;
        currentSkillDict.Clear();
        OnSkillChange?.Invoke();
        mLeftSkillList.Clear();
        // Seven types times four gives 28 entries, one per possible level.
        for (int i = 1; i < (int)SkillType.EndCount; i++)
        {
            mLeftSkillList.Add((SkillType)i);
            mLeftSkillList.Add((SkillType)i);
            mLeftSkillList.Add((SkillType)i);
            mLeftSkillList.Add((SkillType)i);
        }

        CandyUtils.Reshuffle(mLeftSkillList);
    }

    public SkillType NextSkillBox()
    {
        if (mLeftSkillList.Count > 0)
        {
            // The first call ever (key missing, default 1) hands out Missile whatever the shuffle
            // order, removing one Missile copy from anywhere in the list. The saved flag makes
            // later calls take the front entry.
            if(PlayerPrefs.GetInt("IsFirstSkill",1) == 1)
            {
                
                PlayerPrefs.SetInt("IsFirstSkill",0);
                mLeftSkillList.Remove(SkillType.Missile);
                return SkillType.Missile;
            }
            SkillType result = mLeftSkillList[0];
            mLeftSkillList.RemoveAt(0);
            return result;
        }

        // Returns None once the pool is empty; AddSkill ignores None.
        return SkillType.None;
    }

    public bool IsEmpty()
    {
        return currentSkillDict.Count == 0;
    }

    public bool HaveSkill(SkillType skillType)
    {
        int value;
        if (currentSkillDict.TryGetValue(skillType, out value) && value > 0)
        {
            return true;
        }

        return false;
    }
    
    void Update()
    {
        // F4 adds the next box from the pool.
        if (Input.GetKeyDown(KeyCode.F4))
        {
            AddSkill(NextSkillBox());
        }
    }

    /// <summary>
    /// Missile at 2 and Bullet at 1 gives "0020010".
    /// </summary>
    public string CurrentSkillToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 1; i < (int) SkillType.EndCount; i++)
        {
            SkillType skillType = (SkillType) i;
            int value = 0;
            if (currentSkillDict.TryGetValue(skillType, out value))
            {
                stringBuilder.Append(value);
            }
            else
            {
                stringBuilder.Append(0);
            }
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Sum of all levels: levels 2 and 1 give 3.
    /// </summary>
    public int CurrentSkillCount()
    {
        int result = 0;
        foreach (var item in currentSkillDict)
        {
            result += item.Value;
        }

        return result;
    }

 

    public void SaveSkill()
    {
        // After a failure, skills are reset first, so "0000000" is saved.
        if(GameManager.mIsFail)
            ResetSkill();
        StringBuilder stringBuilder = new StringBuilder();

        for (int i = 1; i < (int) SkillType.EndCount; i++)
        {
            SkillType skillType = (SkillType) i;
            int value ;

            if (currentSkillDict.TryGetValue(skillType, out value))
            {
                stringBuilder.Append(value);
            }
            else
            {
                stringBuilder.Append(0);
            }
        }

        PlayerPrefs.SetString("skill", stringBuilder.ToString());
    }


    public void LoadSkill()
    {
        // Resets first so the pool is full and the dictionary empty before saved levels are
        // applied.
        ResetSkill();
        string skillStr = PlayerPrefs.GetString("skill", "");
        // With no saved string, the fresh reset state is kept.
        if (skillStr == "")
        {
            return;
        }

        int index = 0;
        for (int i = 1; i < (int) SkillType.EndCount; i++)
        {
            SkillType skillType = (SkillType) i;
            int value;
            // One character per type, in enum order. A non-digit or 0 is skipped, but index still
            // advances to the next position.
            if (int.TryParse(skillStr[index].ToString(), out value) && value > 0)
            {
                for (int j = 0; j < value; j++)
                {
                    // Each Remove takes out one copy, so level 3 removes three of the four.
                    mLeftSkillList.Remove(skillType);
                }

                // Going through AddSkill raises the event and attaches components, so loaded
                // skills act like newly earned ones.
                AddSkill(skillType, value);
            }

            index++;
        }
    }
}
