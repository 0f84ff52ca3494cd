/*
 * Coin counter display. It takes its starting count from GameManager on awake, re-reads it on
 * every OnCoinChange and plays its hide animation on OnCoinHide. Both handlers are removed on
 * destroy unless the application is quitting.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinLayerUI : EffectWidget
{
    private Text mCoinNumText;
    private GameObject mCoinGo;

    private int currentCoin;
    
    private Animator mAnimator;
    protected override void SuperOnAwake()
    {
        mCoinNumText = CandyUtils.FindGameObject(gameObject, "num").GetComponent<Text>();
        mCoinGo = CandyUtils.FindGameObject(gameObject, "coin");

        currentCoin = Singleton<GameManager>.Instance.GetCurrentCoin();
        mAnimator = gameObject.GetComponent<Animator>();

        mCoinNumText.text = currentCoin.ToString();
        
        Singleton<GameManager>.Instance.OnCoinChange += RefreshCoinNum;
        Singleton<GameManager>.Instance.OnCoinHide += Hide;
    }

    private void OnDestroy()
    {
        if (!Singleton<GameManager>.applicationIsQuitting)
        {
            Singleton<GameManager>.Instance.OnCoinChange -= RefreshCoinNum;
            Singleton<GameManager>.Instance.OnCoinHide -= Hide;
        }
    }

    protected override void SuperOnStart()
    {
        
    }

    public void AddCoinAni(int addCoin)
    {
        // Adds to the local count only, without reading GameManager, so the label can differ from
        // the stored coins until RefreshCoinNum runs; e.g. 100 shown plus 20 shows 120.
        currentCoin += addCoin;

        mCoinNumText.text = currentCoin.ToString();
    }

    public void RefreshCoinNum()
    {
        currentCoin = Singleton<GameManager>.Instance.GetCurrentCoin();
        mCoinNumText.text = currentCoin.ToString();
    }

    private void Hide()
    {
        mAnimator.Play("CoinLayer@Hide");
    }

    public void DirectShow()
    {
        mAnimator.Play("CoinLayer@Idle");
    }
}
