/*
 * Drives the in-level overlay: the home or resume intro, the current level and its three sub-level
 * markers, and the countdown text. Awake caches the child objects, picks the intro from static
 * flags so the home variant appears only for the first panel created in the run, and subscribes to
 * GameManager's reborn event. Start finds the scene's HandlePanel and treats a joystick press as
 * the continue tap that plays the out animation. isShow links these steps: SuperOnStart and
 * ShowPauseUI set it and OnContinueClick clears it, so a press closes the overlay once per show.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InLevelPanel : EffectWidget
{
	bool isShow = false;

    HandlePanel handelPanel;

	GameObject mLogoLayerGo;
	GameObject mHintLayerGo;
	GameObject mHintStartGo;
	GameObject mHintContinueGo;
	GameObject mTimeLayerGo;
	GameObject mTimeTextRootGo;
	Text mTimeText;

	Animator mAnimator;
	Animator mTimeTextRootAnimator;

	GameObject mLevelLayerGo;
	Text mNowLevelNumText;
	Text mNextLevelNumText;

	/// <summary>
	/// Static like the logo flag below, so only the first panel of the run starts with the home
	/// animation.
	/// </summary>
	static bool needShowHome = true;
	static bool needShowLogo = true;

	/// <summary>
	/// Records whether the home intro is the one showing, so OnContinueClick can play the matching
	/// out animation.
	/// </summary>
	bool isCurrentHomeShow = false;

    /// <summary>
    /// True while the timer is in its state of three seconds or less, so the timer animations play
    /// only when the time crosses that threshold.
    /// </summary>
    bool isHurryColor = false;

	protected override void SuperOnAwake()
	{
        isShow = false;

        CandyUtils.AutoSetLabel(gameObject);
		mAnimator = gameObject.GetComponent<Animator>();

		mLogoLayerGo = CandyUtils.FindGameObject(gameObject, "LogoLayer");
		
		mHintLayerGo = CandyUtils.FindGameObject(gameObject, "HintLayer");
		mHintStartGo = CandyUtils.FindGameObject(mHintLayerGo, "@Inlevel:Hintstart");
		mHintContinueGo = CandyUtils.FindGameObject(mHintLayerGo, "@Inlevel:HintContinue");

		mLevelLayerGo = CandyUtils.FindGameObject(gameObject, "LevelLayer");
		
		GameObject nowLevel = CandyUtils.FindGameObject(mLevelLayerGo, "NowLevel");
		mNowLevelNumText = CandyUtils.FindComponent<Text>(nowLevel, "num");

		GameObject nextLevel = CandyUtils.FindGameObject(mLevelLayerGo, "NextLevel");
		mNextLevelNumText = CandyUtils.FindComponent<Text>(nextLevel, "num");
		mTimeLayerGo = CandyUtils.FindGameObject(gameObject, "TimeLayer");
		mTimeText = CandyUtils.FindComponent<Text>(mTimeLayerGo, "Time");
		mTimeTextRootGo = CandyUtils.FindGameObject(gameObject, "TimeTextRoot");
		mTimeTextRootAnimator = mTimeTextRootGo.GetComponent<Animator>();

		if(needShowHome)
		{
			mLogoLayerGo.SetActive(true);

			mHintStartGo.SetActive(true);
			mHintContinueGo.SetActive(false);

			needShowHome = false;
			mAnimator.Play("InLevelPanel@HomeIn");

			isCurrentHomeShow = true;
		}
		else
		{
			mLogoLayerGo.SetActive(false);

			mHintStartGo.SetActive(false);
			mHintContinueGo.SetActive(true);

			mAnimator.Play("InLevelPanel@In");

			isCurrentHomeShow = false;
		}

		// This runs after the home branch above, so it decides the final LogoLayer state.
		if(needShowLogo)
		{
			mLogoLayerGo.SetActive(true);

			needShowLogo = false;
		}
		else
		{
			mLogoLayerGo.SetActive(false);
		}

		// Removed again in OnDestroy; without that, the manager's event would keep calling into a
		// destroyed panel.
		Singleton<GameManager>.Instance.OnLevelReborn += Reborn;
    }

    protected override void SuperOnStart ()
    {
        isShow = true;

        // Looked up by the "Canvas" then "HandlePanel" path. If it is absent, no joystick press
        // can close the overlay.
        GameObject handlePanelGo = CandyUtils.FindGameObject("Canvas","HandlePanel");
        if(handlePanelGo)
        {
            handelPanel = handlePanelGo.GetComponent<HandlePanel>();
            handelPanel.OnMoveStart += OnContinueClick;
        }

        SetLevelInfo();
    }

	void InitUI()
    {

    }

	void OnContinueClick()
	{
        if(isShow)
		{
			if(isCurrentHomeShow)
			{
				mAnimator.Play("InLevelPanel@HomeOut");

				// The hint layer appears only when leaving the home intro on big level 1,
				// sub-level 1.
				if(Singleton<GameManager>.Instance.GetCurrentShowBigLevel() == 1 &&
					Singleton<GameManager>.Instance.GetCurrentSubLevel() == 1)
				{
					mHintLayerGo.SetActive(true);
				}
			}
			else
			{
				mAnimator.Play("InLevelPanel@Out");
			}

			isCurrentHomeShow = false;
			// Once cleared, later presses do nothing until ShowPauseUI sets isShow again.
			isShow = false;
            GameApplication.Instance.TapticImpact(MTApplication.TapticImpactType.Light);

            SampleSound2D.PlayEffect("Button1");
		}
	}

	public void SetLevelInfo()
	{
		int bLevel = Singleton<GameManager>.Instance.GetCurrentShowBigLevel();
		int nextLevel = bLevel+1;

        mNowLevelNumText.text = bLevel.ToString();
		mNextLevelNumText.text = nextLevel.ToString();

		int sLevel = Singleton<GameManager>.Instance.GetCurrentSubLevel();

		// Sub-level markers are children named "1" to "3". With sLevel 2, marker 1 shows fill,
		// marker 2 shows now, and marker 3 shows neither.
		for(int i=1;i<=3;i++)
		{
			GameObject subLevelGo = CandyUtils.FindGameObject(mLevelLayerGo, (i.ToString()));

            GameObject subLevelNowGo = CandyUtils.FindGameObject(subLevelGo, "now");
            GameObject subLevelFillGo = CandyUtils.FindGameObject(subLevelGo, "fill");

            if(i == sLevel)
			{
				subLevelNowGo.SetActive(true);
				subLevelFillGo.SetActive(false);
			}
			else if(i < sLevel)
			{
				subLevelFillGo.SetActive(true);
				subLevelNowGo.SetActive(false);
			}
			else
			{
				subLevelFillGo.SetActive(false);
				subLevelNowGo.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Repeats Awake's choice of intro but leaves isCurrentHomeShow unchanged, so the next continue
	/// press picks its out animation from the earlier value.
	/// </summary>
	public void ShowPauseUI()
	{
		if(needShowHome)
		{
			mLogoLayerGo.SetActive(true);

			mHintStartGo.SetActive(true);
			mHintContinueGo.SetActive(false);

			needShowHome = false;
			mAnimator.Play("InLevelPanel@HomeIn");
		}
		else
		{
			mLogoLayerGo.SetActive(false);

			mHintStartGo.SetActive(false);
			mHintContinueGo.SetActive(true);

			mAnimator.Play("InLevelPanel@In");
		}

		isShow = true;
	}

	public void HidePauseUI()
	{
		mAnimator.Play("InLevelPanel@Out");
	}

	public void ShowTutorialUI()
    {
		mHintLayerGo.SetActive(false);
        CandyUtils.FindGameObject(gameObject, "cloth").SetActive(false);
		CandyUtils.FindGameObject(gameObject, "ranking").SetActive(false);
    }

	public void SetTimeText(float leftTime)
	{
		// A negative remaining time displays as zero.
		if(leftTime < 0)
            leftTime = 0;

        // Animations change only when the time crosses 3 seconds: at 3.0 or less the shake starts
        // once, and rising above 3 returns it to idle once.
        if(leftTime <= 3 && !isHurryColor)
        {
            isHurryColor = true;
            mTimeTextRootAnimator.Play("TimeTextRoot@ShakeIn");
        }
        else if(leftTime > 3 && isHurryColor)
        {
            isHurryColor = false;
            mTimeTextRootAnimator.Play("TimeTextRoot@Idle");
        }

		// Two digits on each side, with the point turned into a colon; for example 2.5 gives
		// "02.50" and then "02:50".
		mTimeText.text = string.Format("{0:00.00}", leftTime).Replace('.',':');;
	}

	public void SetText(string text)
	{
		mTimeText.text = text;
	}

	public void HideTime()
	{
		// Replaces the countdown with the localized "BonusLevel" text; any later SetTimeText call
		// writes over it.
		mTimeTextRootAnimator.Play("TimeTextRoot@SpecialIn");

		SetText(StringTemplate.Tem("BonusLevel").text);
	}

	void OnDestroy()
	{
        // While the application is quitting, the unsubscribing below is skipped rather than
        // touching the manager singleton.
        if(Singleton<GameManager>.applicationIsQuitting)
            return;

        if(handelPanel)
            handelPanel.OnMoveStart -= OnContinueClick;
        Singleton<GameManager>.Instance.OnLevelReborn -= Reborn;
	}

	/// <summary>
	/// After a reborn, puts the timer back to its idle animation and redraws the manager's current
	/// left time.
	/// </summary>
	void Reborn()
	{
        mTimeTextRootAnimator.Play("TimeTextRoot@Idle");
		SetTimeText(Singleton<GameManager>.Instance.mCurrentLeftTime);
	}

}
