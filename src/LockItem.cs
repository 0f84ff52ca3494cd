/*
 * Represents one ball skin in the change-cloth panel and handles its unlocking and selection.
 * LoadItem is the entry point: it wires the buttons and the panel's OnUIRefresh through Init,
 * reads the item template, loads the sprite and lock state, and draws the element. An item is
 * unlocked (select or in use), coin-locked (pay the template's coin price) or get-free (watch a
 * set number of rewarded ads, counted in PlayerPrefs). Purchases, ad rewards and selections end by
 * asking the panel to refresh. DoRefresh recomputes the state from GameManager each time rather
 * than using the cached field.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class LockItem : MonoBehaviour
{
    string itemKey = "";

    /// <summary>
    /// Found among the parents by Init; OnDestroy also uses it to drop the refresh subscription.
    /// </summary>
    ChangeClothPanel clothUI;
    GameManager.LockType lockState;

    Button elementBtn;
    Button coinButton;
    GameObject usingGo;
    Button selectButton;
    Button getFreeButton;
    Text btnText;
    GameObject newIconGo;

    /// <summary>
    /// Parsed from the part of the template key after the colon, and compared with GameManager's
    /// current ball number.
    /// </summary>
    int itemNo;

    GameObject itemGo;

    ItemTemplate itemTemplate;

    void Awake()
    {

    }

    /// <summary>
    /// Must run before the item is drawn or clicked, so LoadItem calls it first.
    /// </summary>
    void Init()
    {
        clothUI = gameObject.GetComponentInParent<ChangeClothPanel>();

        elementBtn = gameObject.GetComponent<Button>();
        elementBtn.onClick.AddListener(OnElementClick);

        coinButton = CandyUtils.FindGameObject(gameObject, "priceboard").GetComponent<Button>();

        usingGo = CandyUtils.FindGameObject(gameObject, "usingboard");
        selectButton = CandyUtils.FindGameObject(gameObject, "useboard").GetComponent<Button>();

        getFreeButton = CandyUtils.FindGameObject(gameObject, "getfreeboard").GetComponent<Button>();

        coinButton.onClick.AddListener(OnCoinBtnClick);
        selectButton.onClick.AddListener(OnSelectBtnClick);
        getFreeButton.onClick.AddListener(OnGetFreeBtnClick);

        clothUI.OnUIRefresh += DoRefresh;
    }

    void OnDestroy()
    {
        clothUI.OnUIRefresh -= DoRefresh;
    }

    public void LoadItem(string itemKeyStr)
    {
        Init();
        itemTemplate = ItemTemplate.Tem(itemKeyStr);

        var key = itemTemplate.key;
        // A key such as "a:3" gives itemNo 3. If the second part is not a number, TryParse leaves
        // itemNo at 0.
        string[] keysplit = key.Split(':');

        string category = keysplit[0];
        int.TryParse(keysplit[1], out itemNo);

        Image itemImage = CandyUtils.FindGameObject(gameObject, "Image").GetComponent<Image>();

        // The number is padded to two digits, so item 3 loads "ball_03" and item 12 loads
        // "ball_12".
        itemImage.sprite = Resources.Load<Sprite>(string.Format("Entities/Textures/ball/ball_{0:00}", itemNo));
        itemImage.SetNativeSize();

        itemKey = itemKeyStr;
        lockState = Singleton<GameManager>.Instance.GetItemLockState(itemKeyStr);

        // Items whose template lock type is 0 are recorded as unlocked in the manager on first
        // load.
        if(itemTemplate.LockType == 0 && lockState != GameManager.LockType.Unlock)
        {
            Singleton<GameManager>.Instance.UnlockItem(itemKeyStr);
            lockState = GameManager.LockType.Unlock;
        }

        DoRefresh();
    }

    void Start()
    {
    }

    void OnSelectBtnClick()
    {
        SampleSound2D.PlayEffect("Button1");

        Singleton<GameManager>.Instance.SetCurrentBallNo(itemNo);

        CallRefresh();
    }

    /// <summary>
    /// Unlocks through an in-app purchase of the template's purchaseKey; the item unlocks only when
    /// the callback reports success.
    /// </summary>
    void OnIapBtnClick()
    {
        SampleSound2D.PlayEffect("Button1");

        GameApplication.Instance.IapBuy(itemTemplate.purchaseKey, (result, productIdentifier, receipt) =>
        {
            if(result)
            {
                Singleton<GameManager>.Instance.UnlockItem(itemKey);

                CallRefresh();
            }
        });
    }

    void OnCoinBtnClick()
    {

        // Coins are spent only when the balance covers the price; a balance equal to the price is
        // enough.
        if(Singleton<GameManager>.Instance.GetCurrentCoin() >= itemTemplate.coin)
        {
            Singleton<GameManager>.Instance.UseCoin(itemTemplate.coin);

            Singleton<GameManager>.Instance.UnlockItem(itemKey);

            GameApplication.Instance.UnityAnalyticsCustom("usecoin", new Dictionary<string, object>(){
                { "coinnum", itemTemplate.coin },
                {"unlockitem", itemKey }
            });

            // Makes the newly bought ball the current one; OnSelectBtnClick also calls CallRefresh
            // on its own.
            OnSelectBtnClick();

            CallRefresh();

            CandyUtils.InstantiatePrefab("Effect/clothParticle").transform.position = transform.position;

            SampleSound2D.PlayEffect("Buy");
        }
        else
        {
            SampleSound2D.PlayEffect("Button1");

            PanelManager.Create<FlyTipPanel>("UI/Prefabs/FlyTextUI", GameObject.Find("Canvas"), (panel) =>
            {
                panel.SetText(StringTemplate.Tem("tip:nocoin").text);
            }, PanelManager.CloseType.None, 0.9f, Ease.InOutSine, null, 0);
        }
    }

    void OnGetFreeBtnClick()
    {
        SampleSound2D.PlayEffect("Button1");

        WatchGetFreeVideo();
    }

    /// <summary>
    /// Tapping the element does what the visible button would do for the current state.
    /// </summary>
    void OnElementClick()
    {
        if(lockState == GameManager.LockType.Unlock)
        {
            OnSelectBtnClick();
        }
        else if(lockState == GameManager.LockType.CoinLock)
        {
            OnCoinBtnClick();
        }
        else if(lockState == GameManager.LockType.GetFree)
        {
            OnGetFreeBtnClick();
        }
    }

    public void DoRefresh()
    {
        // Unless the manager reports the item unlocked, the state comes from the template's lock
        // type, so the cached lockState can't leave a wrong button showing.
        lockState = Singleton<GameManager>.Instance.GetItemLockState(itemKey);

        if(lockState != GameManager.LockType.Unlock)
            lockState = (GameManager.LockType)itemTemplate.LockType;

        // 选中当前状态
        usingGo.SetActive(false);

        // Together with usingGo above, every board is hidden first, so at most one shows after the
        // branches below.
        selectButton.gameObject.SetActive(false);
	    coinButton.gameObject.SetActive(false);
        getFreeButton.gameObject.SetActive(false);

        var elementAnimator = transform.GetComponent<Animator>();

        // Idle plays first so that an element which is no longer the current ball drops the Using
        // animation.
        elementAnimator.Play("BallElement@Idle");

        if(lockState == GameManager.LockType.Unlock)
        {
            if(Singleton<GameManager>.Instance.GetCurrentBallNo() == itemNo)
            {
                usingGo.SetActive(true);

                elementAnimator.Play("BallElement@Using");
            }
            else
            {
                selectButton.gameObject.SetActive(true);
            }
        }
        else if(lockState == GameManager.LockType.CoinLock)
        {
            coinButton.gameObject.SetActive(true);

            CandyUtils.FindGameObject(coinButton.gameObject, "num").GetComponent<Text>().text = itemTemplate.coin.ToString();
        }
        else if(lockState == GameManager.LockType.GetFree)
        {
            getFreeButton.gameObject.SetActive(true);

            int freetimes = itemTemplate.getfree;
            int currentGetFreeTimes = GetCurrentGetFreeTime();
            // Progress shows as watched over required, for example "1/3" after one rewarded ad for
            // an item that needs three.
            CandyUtils.FindGameObject(getFreeButton.gameObject, "num").GetComponent<Text>().text = string.Format("{0}/{1}",currentGetFreeTimes,freetimes);
        }
    }

    void CallRefresh()
    {
        clothUI.RefreshUI();
    }

    /// <summary>
    /// Called after each completed ad. The count stored under "GetFree:" plus the item key grows by
    /// one, and reaching the template's getfree count unlocks and selects the item. With getfree 3,
    /// the first two ads only refresh the counter and the third unlocks.
    /// </summary>
    void AddGetFreeTimes()
    {
        int currentGetFreeTimes = GetCurrentGetFreeTime();

        currentGetFreeTimes++;

        PlayerPrefs.SetInt("GetFree:"+itemKey, currentGetFreeTimes);

        if(CheckCanGetFreeUnlock())
        {
            Singleton<GameManager>.Instance.UnlockItem(itemKey);

            GameApplication.Instance.UnityAnalyticsCustom("getfreeunlock", new Dictionary<string, object>(){
                {"unlockitem", itemKey }
            });

            OnSelectBtnClick();

            CandyUtils.InstantiatePrefab("Effect/clothParticle").transform.position = transform.position;

            SampleSound2D.PlayEffect("Buy");
        }

        CallRefresh();
    }

    int GetCurrentGetFreeTime()
    {
        return PlayerPrefs.GetInt("GetFree:"+itemKey,0);
    }

    bool CheckCanGetFreeUnlock()
    {
        int freeUnlockTimes = itemTemplate.getfree;

        // A count at or above the required number unlocks, so a getfree of 0 or less is met even
        // with no ads watched.
        if(GetCurrentGetFreeTime() >= freeUnlockTimes)
            return true;

        return false;
    }

    /// <summary>
    /// Only a finished ad counts. A cancelled or unavailable ad is logged to analytics with its
    /// reason, and an unavailable ad also shows the "tips:noad" flying tip.
    /// </summary>
    void WatchGetFreeVideo()
    {
        if(GameApplication.Instance.IsIncentivizedAdAvailable() == true)
        {
            GameApplication.Instance.ShowIncentivizedAd((isFinish)=>{
                if(isFinish)
                {
                    GameApplication.Instance.UnityAnalyticsCustom("rewardedVideo", new Dictionary<string, object>(){
                        { "type","unlock:"+itemKey},
                        {"action","ok" }
                    });

                    AddGetFreeTimes();
                }
                else
                {
                    GameApplication.Instance.UnityAnalyticsCustom("rewardedVideo", new Dictionary<string, object>(){
                        { "type","unlock:"+itemKey},
                        {"action","fail" },
                        {"reason","cancel" }
                    });
                }
            });
        }
        else{

            GameApplication.Instance.UnityAnalyticsCustom("rewardedVideo", new Dictionary<string, object>(){
                { "type","unlock:"+itemKey},
                {"action","fail" },
                {"reason","notready" }
            });

            PanelManager.Create<FlyTipPanel>("UI/Prefabs/FlyTextUI", GameObject.Find("Canvas"), (panel) =>
            {
                panel.SetText(StringTemplate.Tem("tips:noad").text);
            }, PanelManager.CloseType.None, 0.9f, Ease.InOutSine, null, 0);
        }
    }
}
