/*
 * Keeps a shield object's child shields in step with the Shield skill level and copies its
 * rotation from a followed object each frame. It subscribes to SkillManager's change event in
 * Awake and unsubscribes on destroy unless the application is quitting. Start applies the current
 * level once.
 */
using UnityEngine;

public class ShieldObject : MonoBehaviour
{
    private GameObject followGo;
    private void Awake()
    {
        Singleton<SkillManager>.Instance.OnSkillChange += SkillChange;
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
        SkillChange();
    }

    public void SetFollowObject(GameObject go)
    {
        followGo = go;
    }

    private void SkillChange()
    {
        int level = Singleton<SkillManager>.Instance.GetSkillLevel(SkillManager.SkillType.Shield);
        //加载护盾
        for (int i = 1; i <= level; i++)
        {
            CandyUtils.FindGameObject(gameObject, "shield" + i).SetActive(true);
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        if (followGo)
        {
            // Only rotation is copied here; position is left alone.
            transform.rotation = followGo.transform.rotation;
        }
    }
}
