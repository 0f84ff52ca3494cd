/*
 * Keeps the tutorial in step with GameManager level events. It hides on a failed level and shows
 * again on reborn. When the level finishes, it stops listening and plays its tutorial@out
 * animation.
 */
using UnityEngine;
using DG.Tweening;

public class Tutorial : MonoBehaviour {
    void Awake () {
		CandyUtils.AutoSetLabel (gameObject);
        Singleton<GameManager>.Instance.OnLevelFinish += HideAndDestroy;
        Singleton<GameManager>.Instance.OnLevelFail += Hide;
        Singleton<GameManager>.Instance.OnLevelReborn += Show;
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    public void HideAndDestroy()
    {
        Singleton<GameManager>.Instance.OnLevelFinish -= HideAndDestroy;
        Singleton<GameManager>.Instance.OnLevelFail -= Hide;
        Singleton<GameManager>.Instance.OnLevelReborn -= Show;
        // Unity's overloaded null check is false once this component has been destroyed, so the
        // animator is not touched then.
        if (this != null)
        {
            gameObject.GetComponent<Animator>().Play("tutorial@out");
        }
    }

    private void DestroySelf()
    {
        GameObject.Destroy(gameObject);
    }

    private void Show()
    {
        gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        // Leaves the singleton alone while the application is quitting, rather than reaching for
        // Instance during shutdown.
        if (!Singleton<GameManager>.applicationIsQuitting)
        {
            Singleton<GameManager>.Instance.OnLevelFinish -= HideAndDestroy;
            Singleton<GameManager>.Instance.OnLevelFail -= Hide;
            Singleton<GameManager>.Instance.OnLevelReborn -= Show;
        }

    }
}
