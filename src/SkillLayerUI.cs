/*
 * Keeps a row of skill icons matching SkillManager.currentSkillDict. In Awake it subscribes to the
 * change event and builds the row once. On each change it looks for a child named after each skill
 * type. If none exists, it creates one from the skillIconElement prefab and loads the matching
 * sprite from Resources. It then writes "X" plus the level into the icon's num child and hides
 * that label at level 1. Icons are only created or updated here, never destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillLayerUI : MonoBehaviour
{
    private void Awake()
    {
        Singleton<SkillManager>.Instance.OnSkillChange += OnSkillChange;
        OnSkillChange();
    }

    void OnDestroy()
    {
        if (!Singleton<SkillManager>.applicationIsQuitting)
        {
            Singleton<SkillManager>.Instance.OnSkillChange -= OnSkillChange;
        }
    }

    void OnSkillChange()
    {
        foreach (var item in Singleton<SkillManager>.Instance.currentSkillDict)
        {
            SkillManager.SkillType skillType = item.Key;
            int level = item.Value;

            // The child's name equals the enum name, such as "Missile", so later calls reuse the
            // same icon.
            GameObject go = CandyUtils.FindGameObject(gameObject, skillType.ToString());
            if (!go)
            {
                go = CandyUtils.InstantiatePrefab("UI/Prefabs/skillIconElement", gameObject);
                go.name = skillType.ToString();
                Image img = go.GetComponent<Image>();
                switch (skillType)
                {
                    case SkillManager.SkillType.ShockWave:
                        img.sprite = Resources.Load<Sprite>("UI/Textures/Tool/icon/icon_shock");
                        break;
                    case SkillManager.SkillType.TimeSlow:
                        img.sprite = Resources.Load<Sprite>("UI/Textures/Tool/icon/icon_time");
                        break;
                    case SkillManager.SkillType.Missile:
                        img.sprite = Resources.Load<Sprite>("UI/Textures/Tool/icon/icon_missile");
                        break;
                    case SkillManager.SkillType.Shield:
                        img.sprite = Resources.Load<Sprite>("UI/Textures/Tool/icon/icon_shield");
                        break;
                    case SkillManager.SkillType.Flower:
                        img.sprite = Resources.Load<Sprite>("UI/Textures/Tool/icon/icon_flower");
                        break;
                    case SkillManager.SkillType.Bullet:
                        img.sprite = Resources.Load<Sprite>("UI/Textures/Tool/icon/icon_bullet");
                        break;
                    case SkillManager.SkillType.Aimline:
                        img.sprite = Resources.Load<Sprite>("UI/Textures/Tool/icon/icon_aimline");
                        break;
                    // Types without a case keep the prefab's default sprite.
                    default:
                        break;
                }

                // Resizes the image to the size of the loaded sprite.
                img.SetNativeSize();
            }

            Text text = CandyUtils.FindGameObject(go, "num").GetComponent<Text>();
            text.text = "X" + level;
            // Level 3 shows "X3"; level 1 shows no number.
            if (level == 1)
            {
                text.gameObject.SetActive(false);
            }
            else
            {
                text.gameObject.SetActive(true);
            }
        }
    }
}
