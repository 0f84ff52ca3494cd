/*
 * Shows a single shared waiting overlay that fades in and out, and destroys it after it fades out.
 * Show reuses the live instance if one exists; otherwise it instantiates the prefab, whose Awake
 * registers the instance and starts the fade-in.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 等待界面
/// </summary>
public class WaittingDialog : MonoBehaviour
{
    private static WaittingDialog instance;

    public static void Show()
    {
        if (instance)
        {
            instance.FadeIn();
        }
        else
        {
            GameObject wait = MTUtils.Instantiate("Prefabs/WaittingDialog");
            
            wait.AddComponent<WaittingDialog>();
        }
    }

    public static void Hide()
    {
        if (instance)
        {
            instance.FadeOut();
        }
    }

    CanvasGroup mCanvasGroup;
    void Awake()
    {
        instance = this;
        mCanvasGroup = GetComponent<CanvasGroup>();
        mCanvasGroup.alpha = 0;
        FadeIn();
    }
    void OnDestroy()
    {
        instance = null;
        mCanvasGroup.DOKill();
    }

    void FadeIn()
    {
        // Killing the running tween first means Show during a fade-out cancels the pending
        // Destroy.
        mCanvasGroup.DOKill();
        // SetUpdate(true) runs the tween on unscaled time, so it still fades while Time.timeScale
        // is 0.
        mCanvasGroup.DOFade(1, 0.3f).SetUpdate(true);
    }

    void FadeOut()
    {
        mCanvasGroup.DOKill();
        mCanvasGroup.DOFade(0, 0.3f).SetUpdate(true).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
