/*
 * Button that opens the skin panel and keeps its dot badge in step with coins. The badge is
 * re-checked on every GameManager coin change and once in Start, and shows only when
 * CheckCanBuyItemByIcon returns true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClothBtn : MonoBehaviour
{
    private GameObject mDotGo;
    private void Awake()
    {
        // RefreshDot uses mDotGo, which is only assigned in Start. OnDestroy removes this handler
        // unless the application is quitting.
        Singleton<GameManager>.Instance.OnCoinChange += RefreshDot;
    }

    private void OnDestroy()
    {
        if (!Singleton<GameManager>.applicationIsQuitting)
        {
            Singleton<GameManager>.Instance.OnCoinChange -= RefreshDot;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        mDotGo = CandyUtils.FindGameObject(gameObject, "dot");
        
        var button = gameObject.GetComponent<Button>();
        button.onClick.AddListener(OnClothClick);
        
        RefreshDot();

    }

    private void RefreshDot()
    {
        if (Singleton<GameManager>.Instance.CheckCanBuyItemByIcon())
        {
            mDotGo.SetActive(true);
        }
        else
        {
            mDotGo.SetActive(false);
        }
    }

    void OnClothClick()
    {
        if (CandyUtils.CanClick("cloth", 0.5f))
        {
            // The panel prefab is parented under the scene object named Canvas, and a setting
            // event with type cloth is then sent.
            GameObject go = CandyUtils.InstantiatePrefab("UI/Prefabs/ChangeClothPanel",
                GameObject.Find("Canvas"));

            //统计选择的换皮肤位置
            GameApplication.Instance.UnityAnalyticsCustom("setting", new Dictionary<string, object>()
            {
                { "type", "cloth" },
            });
        }
    }
}
