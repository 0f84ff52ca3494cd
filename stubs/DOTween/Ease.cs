// Stand-in for DOTween's Ease: the eases the game names, plus OutQuad, DOTween's default.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InOutSine,
        OutQuad,
        OutBack
    }

    internal static class EaseCurves
    {
        // Maps the elapsed fraction t (0..1) to the eased fraction.
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutSine:
                    return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1);
                case Ease.OutQuad:
                    return -t * (t - 2);
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                default:
                    return t;
            }
        }
    }
}
