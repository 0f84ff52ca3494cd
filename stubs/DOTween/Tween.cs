// Stand-in for DOTween's Tween and Tweener types and the SetEase / SetId / SetDelay / SetLoops /
// SetUpdate / OnComplete settings.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// State shared by value tweens and sequences: one loop lasts duration, played after delay,
    /// loops times (-1 for ever).
    /// </summary>
    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal Ease ease;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal bool isIndependentUpdate;
        internal Action onComplete;
        internal bool killed;

        float elapsed;
        float loopStart;
        int completedLoops;

        // Shows the tween at a time within one loop.
        internal abstract void Goto(float time);

        // Prepares the parts to play again for the next loop.
        internal virtual void Restart()
        {
        }

        internal void Update(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay) return;
            float time = elapsed - delay - loopStart;
            while (time >= duration)
            {
                Goto(duration);
                if (killed) return;
                completedLoops++;
                if (loops != -1 && completedLoops >= loops)
                {
                    killed = true;
                    if (onComplete != null) onComplete();
                    return;
                }
                loopStart += duration;
                time -= duration;
                Restart();
                if (duration <= 0) return;
            }
            Goto(time);
        }

        internal void Kill(bool complete)
        {
            if (killed) return;
            if (complete) Goto(duration);
            killed = true;
            if (complete && onComplete != null) onComplete();
        }
    }

    /// <summary>
    /// Tweens one value from its start, read on the first frame after the delay, to its end.
    /// </summary>
    public class Tweener : Tween
    {
        readonly Action readStart;
        readonly Action<float> apply;
        bool started;

        internal Tweener(object target, float duration, Action readStart, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.readStart = readStart;
            this.apply = apply;
            ease = Ease.OutQuad; // DOTween's default ease
            DOTween.tweens.Add(this);
        }

        internal override void Goto(float time)
        {
            if (target is UnityEngine.Object && (UnityEngine.Object)target == null)
            {
                killed = true;
                return;
            }
            if (!started)
            {
                started = true;
                readStart();
            }
            apply(duration > 0 ? EaseCurves.Evaluate(ease, time / duration) : 1);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        // true runs the tween on unscaled time.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
