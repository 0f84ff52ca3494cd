// Stand-in for DOTween's shortcut extension methods on Unity components. Each tween's target is
// the component it was called on.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Holds only LocalAxisAdd; DOTween's RotateMode also has Fast, FastBeyond360 and WorldAxisAdd.
    /// </summary>
    public enum RotateMode
    {
        LocalAxisAdd
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localPosition,
                f => target.localPosition = Vector3.LerpUnclamped(start, endValue, f));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localScale,
                f => target.localScale = Vector3.LerpUnclamped(start, endValue, f));
        }

        /// <summary>
        /// Returns one Tweener here, while DOTween's DOJump and DOLocalJump return a Sequence.
        /// </summary>
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.position,
                f => target.position = JumpAt(start, endValue, jumpPower, numJumps, f));
        }

        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localPosition,
                f => target.localPosition = JumpAt(start, endValue, jumpPower, numJumps, f));
        }

        // Straight from start to end, with y lifted by numJumps arcs of jumpPower height.
        static Vector3 JumpAt(Vector3 start, Vector3 end, float jumpPower, int numJumps, float f)
        {
            Vector3 p = Vector3.LerpUnclamped(start, end, f);
            float j = f * numJumps;
            j -= Mathf.FloorToInt(j);
            p.y += 4 * jumpPower * j * (1 - j);
            return p;
        }

        // Turns each axis the short way round to the end angles.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            Vector3 delta = Vector3.zero;
            return new Tweener(target, duration, () =>
            {
                start = target.localEulerAngles;
                delta = new Vector3(Mathf.DeltaAngle(start.x, endValue.x), Mathf.DeltaAngle(start.y, endValue.y),
                    Mathf.DeltaAngle(start.z, endValue.z));
            }, f => target.localEulerAngles = start + delta * f);
        }

        // Adds the rotation on the local axes bit by bit, so it stacks with other rotations.
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode)
        {
            float last = 0;
            return new Tweener(target, duration, () => last = 0, f =>
            {
                target.localRotation = target.localRotation * Quaternion.Euler(byValue * (f - last));
                last = f;
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.anchoredPosition.y, f =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = Mathf.LerpUnclamped(start, endValue, f);
                target.anchoredPosition = p;
            });
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.volume,
                f => target.volume = Mathf.LerpUnclamped(start, endValue, f));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.alpha,
                f => target.alpha = Mathf.LerpUnclamped(start, endValue, f));
        }

        // Kills every tween whose target or id is this component.
        public static void DOKill(this Component target)
        {
            // Returns nothing and has no complete option here; DOTween's DOKill takes a complete
            // flag and returns how many tweens it killed.
            DOTween.Kill(target);
        }
    }
}
