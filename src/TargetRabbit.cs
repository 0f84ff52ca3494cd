/*
 * A rabbit target whose emotion child appears when the level finishes loading and plays its angry
 * exit once play starts. When its lives run out it plays a death animation, a blood effect and a
 * sad face. It hooks GameManager's level events in Awake and unhooks them in OnDestroy.
 */
using UnityEngine;

public class TargetRabbit : Target
{
    private GameObject mEmotionGo;
    private Animator mEmotionAnimator;

    protected override void Awake() {
        base.Awake();
        mEmotionGo = CandyUtils.FindGameObject(gameObject, "emotion");
        mEmotionAnimator = mEmotionGo.GetComponent<Animator>();
        GameManager.Instance.OnLevelLoadFinish += ShowAngry;
        GameManager.Instance.OnLevelStart += HideAngry;
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        //上面的游戏内都只考虑了游戏过程中一定会让应用存在，但如果游戏结束的时候在这个时候采取早退战术，unity就会强制结束进程，那么applicationIsQuitting就还没有被赋值为true，依然是默认值false，从而产生调用已经不存在的对象单例的操作引发错误的情况
        if (Singleton<GameManager>.applicationIsQuitting == false) {
            // Both handlers are removed so GameManager no longer calls into this destroyed rabbit.
            GameManager.Instance.OnLevelStart -= HideAngry;
            GameManager.Instance.OnLevelLoadFinish -= ShowAngry;
        }
    }

    protected override void OpenAni() {
        base.OpenAni();
        mAnimator.Play("target@Die");
        //出血特效
        CandyUtils.InstantiatePrefab("Effect/target_die").GetComponent<ParticleSystem>().transform.position =
            transform.position;
        mEmotionAnimator.Play("emotion@sadShow");

        if (GameManager.Instance.CheckLevelStartFinish()) {
            GameManager.Instance.PauseGame();
            GameManager.Instance.TimeScaleNormal();
        }

        // Random.Range with ints excludes the upper bound, so one of HitTarget1 to HitTarget4
        // plays.
        SampleSound2D.PlayEffect("HitTarget" + Random.Range(1, 5));
    }

    protected override void OpenAniFinish() {
        // DestroySelf runs before base, which still reads lifeNum and isDestroy to report the
        // destruction once.
        DestroySelf();
        base.OpenAniFinish();
    }


    private bool isHideAngry = false;

    void HideAngry() {
        // The flag limits the angry-out animation to one play, even if OnLevelStart fires again.
        if (isHideAngry == false) {
            isHideAngry = true;
            mEmotionAnimator.Play("emotion@angryOut");
        }
    }

    void ShowAngry() {
        mEmotionGo.SetActive(true);
    }
}
