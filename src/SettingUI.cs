/*
 * Builds a pop-out settings menu: Awake creates one button for each entry in m_buttonNameList
 * under this object, dropping Restore when not running on iOS and dropping NoAds when ads are
 * disabled or purchasing is unavailable. Clicking the "settingBtn" child slides the kept buttons
 * down into a column with DOTween, fades in a click-catching mask and rotates the icon, and
 * clicking the icon or the mask reverses it. Show and Hide tag their tweens "Show" and "Hide" and
 * each kills the other's, so a quick second click interrupts the running animation. Toggle
 * handlers flip a mute flag or a PlayerPrefs key, swap the button's sprite to match, and report
 * the new state to analytics. Purchase and restore callbacks remove the NoAds button and re-lay
 * out the column.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
public class SettingUI : MonoBehaviour
{
    /// <summary>
    /// Each member's name is also the GameObject name of its button, which the click handlers and
    /// RemoveBtn use to find that button again, so renaming a member changes those lookups.
    /// </summary>
    public enum SettingBtnEnum
    {
        Rate,
        Music,
        Sound,
        Share,
        Restore,
        NoAds,
        Vibrate,
        GameCenter,
        Aim,
    }
    /// <summary>
    /// Sprite names such as "music_on" are appended directly to this Resources prefix, so it must
    /// keep its trailing slash.
    /// </summary>
    public string btnSpritePath = "GameTexture/home/setting/";
    /// <summary>
    /// Vertical gap between buttons in anchored units: the button at index i opens to y =
    /// -(i+1)*offset, so the third one sits at -270 with the default 90.
    /// </summary>
    public float offset = 90;
    /// <summary>
    /// Duration in seconds of each button's slide, used by both Show and Hide.
    /// </summary>
    public float openTime = 0.2f;
    /// <summary>
    /// The order here sets the top-to-bottom order of the opened column, less any entries AddButton
    /// drops.
    /// </summary>
    public List<SettingBtnEnum> m_buttonNameList = new List<SettingBtnEnum>();

    /// <summary>
    /// Holds only the buttons kept by AddButton, in layout order; Show, Hide and RemoveBtn position
    /// each button by its index here.
    /// </summary>
    private List<Image> mImageList = new List<Image>();
    private GameObject mSettingGo;
    private GameObject mSettingMaskGo;
    private Image mSettingMaskImage;
    /// <summary>
    /// Alpha the mask fades to when open; 10/255 is about 0.04, so it is only a faint tint.
    /// </summary>
    public float maskAlpha = 10f / 255;

    /// <summary>
    /// Set true at the start of Show and cleared only when Hide's mask fade completes, so it is
    /// still true while the menu is closing.
    /// </summary>
    private bool isSettingShow = false;
    void Awake()
    {
        // The buttons are created before the mask is found, so the mask's SetAsFirstSibling call
        // at the end places it behind every generated button.
        for (int i = 0; i < m_buttonNameList.Count; i++)
        {
            SettingBtnEnum settingBtnEnum = m_buttonNameList[i];
            AddButton(settingBtnEnum);
        }

        mSettingGo = CandyUtils.FindGameObject(gameObject, "settingBtn");
        mSettingGo.GetComponent<Button>().onClick.AddListener(OnSettingClick);
        mSettingGo.AddComponent<CustomButton>();

        mSettingMaskGo = CandyUtils.FindGameObject(gameObject, "settingMask");
        // The mask starts hidden; Show activates it, and the completion of Hide's fade deactivates
        // it.
        mSettingMaskGo.SetActive(false);
        mSettingMaskGo.GetComponent<Button>().onClick.AddListener(OnMaskClick);
        mSettingMaskImage = mSettingMaskGo.GetComponent<Image>();

        mSettingMaskImage.rectTransform.SetAsFirstSibling();
    }

    void AddButton(SettingBtnEnum settingBtn)
    {
        // The object is named after the enum member so that later FindGameObject calls using
        // ToString() can locate it.
        GameObject go = new GameObject(settingBtn.ToString());
        Image image = go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        go.AddComponent<CustomButton>();
        go.transform.SetParent(gameObject.transform);
        go.transform.localPosition = Vector3.zero;
        // Every button starts at the parent's origin at 90% scale; Show moves each one out from
        // there.
        go.transform.localScale = Vector3.one * 0.9f;

        switch (settingBtn)
        {
            case SettingBtnEnum.Rate:
                image.sprite = Resources.Load<Sprite>(btnSpritePath + "rate");
                button.onClick.AddListener(OnRateClick);
                break;
            case SettingBtnEnum.Music:
                // The starting sprite follows the current mute state, so the icon is correct
                // before any click.
                if (SampleSound2D.IsBackgroundMute)
                    image.sprite = Resources.Load<Sprite>(btnSpritePath + "music_off");
                else
                    image.sprite = Resources.Load<Sprite>(btnSpritePath + "music_on");

                button.onClick.AddListener(OnMusicClick);
                break;
            case SettingBtnEnum.Sound:
                if (SampleSound2D.IsSoundEffectMute)
                    image.sprite = Resources.Load<Sprite>(btnSpritePath + "sound_off");
                else
                    image.sprite = Resources.Load<Sprite>(btnSpritePath + "sound_on");
                button.onClick.AddListener(OnSoundClick);
                break;
            case SettingBtnEnum.Share:
                image.sprite = Resources.Load<Sprite>(btnSpritePath + "share");
                button.onClick.AddListener(OnShareClick);
                break;
            case SettingBtnEnum.Restore:
                // On platforms other than iOS the object is destroyed, and the early return keeps
                // it out of mImageList, so it takes no slot in the column.
                if (Application.platform != RuntimePlatform.IPhonePlayer)
                {
                    Destroy(go);
                    return;
                }
                image.sprite = Resources.Load<Sprite>(btnSpritePath + "restore");
                button.onClick.AddListener(OnRestoreClick);
                break;
            case SettingBtnEnum.NoAds:
                // Dropped the same way when ads are already disabled or purchasing is unavailable.
                if (GameApplication.Instance.AdsDisable || !GameApplication.Instance.IapCanBuy())
                {
                    Destroy(go);
                    return;
                }
                image.sprite = Resources.Load<Sprite>(btnSpritePath + "noads");
                button.onClick.AddListener(OnNoadsClick);
                break;
            case SettingBtnEnum.Vibrate:
                // Vibration counts as on (1) when the key has never been written, while aim below
                // counts as off (0); OnVibrateClick and OnAimClick read the keys with the same
                // defaults.
                if (PlayerPrefs.GetInt("is_vibrate_on", 1) == 1)
                    image.sprite = Resources.Load<Sprite>(btnSpritePath + "vibrate_on");
                else
                    image.sprite = Resources.Load<Sprite>(btnSpritePath + "vibrate_off");
                button.onClick.AddListener(OnVibrateClick);
                break;
            case SettingBtnEnum.GameCenter:
                image.sprite = Resources.Load<Sprite>(btnSpritePath + "gamecenter");
                button.onClick.AddListener(OnGameCenterClick);
                break;
            case SettingBtnEnum.Aim:
                if (PlayerPrefs.GetInt("is_aim_on", 0) == 1)
                    image.sprite = Resources.Load<Sprite>(btnSpritePath + "aim_on");
                else
                    image.sprite = Resources.Load<Sprite>(btnSpritePath + "aim_off");
                button.onClick.AddListener(OnAimClick);
                break;
            default:
                return;
        }

        // Buttons stay inactive until Show; SetAsFirstSibling places each new button beneath those
        // created before it.
        go.SetActive(false);
        image.rectTransform.SetAsFirstSibling();
        // Sizes the rect to the first sprite; the later sprite swaps in the toggle handlers do not
        // resize it.
        image.SetNativeSize();
        mImageList.Add(image);
    }

    void OnSettingClick()
    {
        if (isSettingShow)
        {
            Hide();
        }
        else
        {
            Show();
        }

    }

    void OnMaskClick()
    {
        Hide();
    }

    void Show()
    {
        // Killing without completing stops any Hide tweens where they are and skips their
        // OnComplete callbacks, which would otherwise deactivate the buttons and mask and clear
        // isSettingShow after this Show.
        DOTween.Kill("Hide", false);

        isSettingShow = true;
        // posY accumulates downward: with offset 90 the buttons target -90, -180, -270 and so on.
        float posY = 0;
        for (int i = 0; i < mImageList.Count; i++)
        {
            posY -= offset;
            mImageList[i].gameObject.SetActive(true);

            // OutBack overshoots the target slightly before settling on it.
            mImageList[i].rectTransform
                .DOAnchorPosY(posY, openTime)
                .SetEase(Ease.OutBack).SetId("Show");
        }

        mSettingMaskGo.SetActive(true);
        // Alpha is reset to zero each time, so the fade starts from transparent even if a Hide
        // fade was cut off partway.
        mSettingMaskImage.color = new Color(0, 0, 0, 0);
        DOTween.ToAlpha(() => mSettingMaskImage.color, x => mSettingMaskImage.color = x, maskAlpha, 0.2f).SetId("Show");

        // A quarter turn with negative z marks the open state; Hide rotates the icon back to 0.
        mSettingGo.transform.DOLocalRotate(new Vector3(0, 0, -90), 0.2f).SetEase(Ease.OutBack).SetId("Show");
    }

    void Hide()
    {
        // Stops Show's tweens so each button slides back from wherever it currently is.
        DOTween.Kill("Show", false);

        for (int i = 0; i < mImageList.Count; i++)
        {
            GameObject go = mImageList[i].gameObject;

            // Each button stays active while it slides back to 0 and is deactivated by its own
            // OnComplete; go is declared inside the loop, so each callback refers to its own
            // button.
            go.SetActive(true);
            mImageList[i].rectTransform
                .DOAnchorPosY(0, openTime)
                .OnComplete(() => go.SetActive(false)).SetId("Hide");
        }

        mSettingGo.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f).SetId("Hide");

        // This fade's completion is what hides the mask and clears isSettingShow, so the menu
        // counts as open until this 0.2 s fade ends.
        DOTween.ToAlpha(() => mSettingMaskImage.color, x => mSettingMaskImage.color = x, 0, 0.2f)
            .OnComplete(() =>
            {
                mSettingMaskGo.SetActive(false);
                isSettingShow = false;
            }).SetId("Hide");
    }

    void OnRateClick()
    {
        // Both the rate action and its analytics event run only when CandyUtils.CanClick returns
        // true for the "rate" key with 0.5; otherwise the click does nothing.
        if (CandyUtils.CanClick("rate", 0.5f))
        {
            GameApplication.Instance.RateByUrl();

            GameApplication.Instance.UnityAnalyticsCustom("rate", new Dictionary<string, object>
            {
                {"from", SceneManager.GetActiveScene().name }
            });
        }
    }

    void OnShareClick()
    {
        if (CandyUtils.CanClick("share", 0.5f))
        {
            CandyUtils.DoSnapshot();
            GameApplication.Instance.Share(StringTemplate.Tem("Share:Text1").text, CandyUtils.s_lastCSTexture);

            GameApplication.Instance.UnityAnalyticsCustom("share", new Dictionary<string, object>
            {
                {"from", SceneManager.GetActiveScene().name }
            });
        }
    }

    void OnMusicClick()
    {
        // The flag is flipped first, and both the sprite and the analytics "isopen" value follow
        // its new state, so isopen is true when music is now unmuted.
        var btn = CandyUtils.FindGameObject(gameObject, SettingBtnEnum.Music.ToString()).GetComponent<Image>();
        SampleSound2D.IsBackgroundMute = !SampleSound2D.IsBackgroundMute;
        if (SampleSound2D.IsBackgroundMute)
        {
            btn.sprite = Resources.Load<Sprite>(btnSpritePath + "music_off");
            GameApplication.Instance.UnityAnalyticsCustom("setting", new Dictionary<string, object>
            {
                {"type", SettingBtnEnum.Music.ToString() },
                {"isopen", false }
            });
        }
        else
        {
            btn.sprite = Resources.Load<Sprite>(btnSpritePath + "music_on");
            GameApplication.Instance.UnityAnalyticsCustom("setting", new Dictionary<string, object>
            {
                {"type", SettingBtnEnum.Music.ToString() },
                {"isopen", true }
            });

        }
    }
    void OnSoundClick()
    {
        // Same pattern as OnMusicClick, applied to the sound-effect mute flag.
        var btn = CandyUtils.FindGameObject(gameObject, SettingBtnEnum.Sound.ToString()).GetComponent<Image>();
        SampleSound2D.IsSoundEffectMute = !SampleSound2D.IsSoundEffectMute;
        if (SampleSound2D.IsSoundEffectMute)
        {
            btn.sprite = Resources.Load<Sprite>(btnSpritePath + "sound_off");
            GameApplication.Instance.UnityAnalyticsCustom("setting", new Dictionary<string, object>
            {
                {"type", SettingBtnEnum.Sound.ToString() },
                {"isopen", false }
            });
        }
        else
        {
            btn.sprite = Resources.Load<Sprite>(btnSpritePath + "sound_on");
            GameApplication.Instance.UnityAnalyticsCustom("setting", new Dictionary<string, object>
            {
                {"type", SettingBtnEnum.Sound.ToString() },
                {"isopen", true }
            });
        }
    }

    void OnNoadsClick()
    {
        Debug.Log("Purchase=> noads");
        // Only a successful result (b true) logs analytics, disables ads and removes the NoAds
        // button; a failed purchase leaves the menu unchanged.
        GameApplication.Instance.IapBuy("com.drabenex.pinball.noads", (b, id, receipt) =>
        {
            if (b)
            {
                GameApplication.Instance.UnityAnalyticsCustom("iap", new Dictionary<string, object>
                {
                    {"key",id }
                });
                Debug.Log(string.Format("Purchase=> successed:{0}  id:{1} receipt:{2}", b, id, receipt));
                GameApplication.Instance.DisableAds();
                RemoveBtn(SettingBtnEnum.NoAds);
            }
        });
    }

    /// <summary>
    /// The Image is taken out of mImageList before the object is destroyed, so index-based layout
    /// skips it; if the menu is open, the remaining buttons move through zero-duration tweens to
    /// their recomputed slots, e.g. removing the first of three moves the others from -180 and -270
    /// to -90 and -180.
    /// </summary>
    void RemoveBtn(SettingBtnEnum btnType)
    {
        var go = CandyUtils.FindGameObject(gameObject, btnType.ToString());
        // Unity's bool test on the object skips removal when it is missing or destroyed.
        if (go)
        {
            var image = go.GetComponent<Image>();
            if (image)
            {
                mImageList.Remove(image);
            }
            Destroy(go);
        }

        // When the menu is closed, no move is needed, because Show recomputes every position from
        // the updated list the next time it opens.
        if (isSettingShow)
        {
            float posY = 0;
            for (int i = 0; i < mImageList.Count; i++)
            {
                posY -= offset;
                mImageList[i].gameObject.SetActive(true);

                mImageList[i].rectTransform
                    .DOAnchorPosY(posY, 0);
            }
        }
    }
    void OnRestoreClick()
    {
        Debug.Log("Restore...");
        // A null list is treated as nothing restored, and "Restored!!!" is logged in every case;
        // each returned ID is sent to analytics, and only the no-ads ID also disables ads and
        // removes the button.
        GameApplication.Instance.IapRestore((list) =>
        {
            if (list != null)
            {
                foreach (var id in list)
                {
                    Debug.Log(string.Format("Restore => id:{0}", id));
                    if (id == "com.drabenex.pinball.noads")
                    {
                        GameApplication.Instance.DisableAds();
                        RemoveBtn(SettingBtnEnum.NoAds);
                    }

                    GameApplication.Instance.UnityAnalyticsCustom("iaprestore", new Dictionary<string, object>
                    {
                        {"key",id }
                    });
                }
            }
            Debug.Log("Restored!!! ");
        });
    }

    void OnVibrateClick()
    {
        var btn = CandyUtils.FindGameObject(gameObject, SettingBtnEnum.Vibrate.ToString()).GetComponent<Image>();
        // The stored value is read and its opposite written; with the default of 1, the first
        // click ever turns vibration off.
        if (PlayerPrefs.GetInt("is_vibrate_on", 1) == 1)
        {
            PlayerPrefs.SetInt("is_vibrate_on", 0);
            btn.sprite = Resources.Load<Sprite>(btnSpritePath + "vibrate_off");
            GameApplication.Instance.UnityAnalyticsCustom("setting", new Dictionary<string, object>
            {
                {"type", SettingBtnEnum.Vibrate.ToString() },
                {"isopen", false }
            });
        }
        else
        {
            PlayerPrefs.SetInt("is_vibrate_on", 1);
            btn.sprite = Resources.Load<Sprite>(btnSpritePath + "vibrate_on");
            GameApplication.Instance.UnityAnalyticsCustom("setting", new Dictionary<string, object>
            {
                {"type", SettingBtnEnum.Vibrate.ToString() },
                {"isopen", true }
            });
        }
    }

    void OnGameCenterClick()
    {
        GameApplication.Instance.ShowAchievements();
        // Unlike the toggle handlers, this event carries only a type and no isopen field.
        GameApplication.Instance.UnityAnalyticsCustom("setting", new Dictionary<string, object>
        {
            {"type", SettingBtnEnum.GameCenter.ToString() }
        });
    }

    void OnAimClick()
    {
        var btn = CandyUtils.FindGameObject(gameObject, SettingBtnEnum.Aim.ToString()).GetComponent<Image>();

        // Each branch writes the PlayerPrefs key and sets HandlePanel.IsInvertAim to the same new
        // state; this class sets IsInvertAim only here, not in Awake.
        if (PlayerPrefs.GetInt("is_aim_on", 0) == 1)
        {
            PlayerPrefs.SetInt("is_aim_on", 0);

            HandlePanel.IsInvertAim = false;
            btn.sprite = Resources.Load<Sprite>(btnSpritePath + "aim_off");
            GameApplication.Instance.UnityAnalyticsCustom("setting", new Dictionary<string, object>
            {
                {"type", SettingBtnEnum.Aim.ToString() },
                {"isopen", false }
            });
        }
        else
        {

            PlayerPrefs.SetInt("is_aim_on", 1);

            HandlePanel.IsInvertAim = true;
            btn.sprite = Resources.Load<Sprite>(btnSpritePath + "aim_on");
            GameApplication.Instance.UnityAnalyticsCustom("setting", new Dictionary<string, object>
            {
                {"type", SettingBtnEnum.Aim.ToString() },
                {"isopen", true }
            });
        }
    }
}
