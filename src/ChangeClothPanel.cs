/*
 * Skin-selection panel. On awake it fills the Content list with fourteen ball entries, wires the
 * Mask and Close buttons to one close handler and plays the UIIn sound. Closing plays the panel's
 * out animation and fires GameManager's OnCoinHide, so the coin layer hides along with it.
 * RefreshUI first notifies local OnUIRefresh listeners, then GameManager's skin-change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeClothPanel : EffectWidget
{

    public ED_Void OnUIRefresh;
    private Animator mAnimator;
    
    protected override void SuperOnAwake()
    {
        LoadBallElements();
        
        
        
        //添加事件
        GameObject maskGo = CandyUtils.FindGameObject(gameObject, "Mask");
        GameObject closeGo = CandyUtils.FindGameObject(gameObject, "Close");
        maskGo.GetComponent<Button>().onClick.AddListener(OnCloseClick);
        closeGo.GetComponent<Button>().onClick.AddListener(OnCloseClick);
        maskGo.AddComponent<CustomButton>();
        closeGo.AddComponent<CustomButton>();

        mAnimator = gameObject.GetComponent<Animator>();




        //原声
        SampleSound2D.PlayEffect("UIIn");
    }

    protected override void SuperOnStart()
    {
        
    }

    private void LoadBallElements()
    {
        GameObject content = CandyUtils.FindGameObject(gameObject, "Content");
        // Keys run from ball:1 to ball:14, and each instantiated BallElement's LockItem loads its
        // own entry.
        for (int i = 1; i <= 14; i++)
        {
            var ballGo = CandyUtils.InstantiatePrefab("UI/Prefabs/BallElement", content);
            LockItem lockItem =  ballGo.GetComponent<LockItem>();
            
            lockItem.LoadItem("ball:" + i);
        }
    }

    void OnCloseClick()
    {
        if (CandyUtils.CanClick("close", 0.5f))
        {
            mAnimator.Play("ChangeCloth@Out");
            Singleton<GameManager>.Instance.OnCoinHide?.Invoke();
        }
        
        //关闭原声
        SampleSound2D.PlayEffect("UIOut");
    }

    public void RefreshUI()
    {
        OnUIRefresh?.Invoke();
        
        //关于皮肤更换的刷新处理
        Singleton<GameManager>.Instance.OnBallSkinChange?.Invoke();
    }
    
}
