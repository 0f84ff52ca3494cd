/*
 * Plays the In or Out clip on the Animator found under "Loading", then calls the caller's callback
 * after a half-second DOTween delay.
 */
using DG.Tweening;
using UnityEngine;

public class LoadingSceneFade : LoadingScene
{
    Animator ani;

    protected override void Init()
    {
        ani = MTUtils.FindComponent<Animator>(gameObject, "Loading");
    }

    protected override void Enter(System.Action callback)
    {
        ani.Play("Loading@In");
        // The callback waits a fixed 0.5 seconds, whatever the clip's length.
        DOTween.Sequence()
            .AppendInterval(.5f)
            .AppendCallback(() => { callback(); });
    }

    protected override void Exit(System.Action callback)
    {
        ani.Play("Loading@Out");
        DOTween.Sequence()
            .AppendInterval(.5f)
            .AppendCallback(() => { callback(); });
    }
}
