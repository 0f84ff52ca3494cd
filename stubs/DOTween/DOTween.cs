// Stand-in for DOTween's DOTween class: creates tweens and sequences, kills them by id or target,
// and advances them once per frame from the engine stand-in's player loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        // Running tweens that are not inside a sequence.
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(null, duration, () => start = getter(), f => setter(Mathf.LerpUnclamped(start, endValue, f)));
        }

        public static Tweener ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            Color start = new Color();
            return new Tweener(null, duration, () => start = getter(), f =>
            {
                Color c = start;
                c.a = Mathf.LerpUnclamped(start.a, endValue, f);
                setter(c);
            });
        }

        /// <summary>
        /// Stops every running tween whose id or target is targetOrId. With complete it first jumps
        /// to the end and calls OnComplete.
        /// </summary>
        public static void Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return;
            foreach (Tween t in tweens.ToArray())
            {
                if (Equals(t.id, targetOrId) || Equals(t.target, targetOrId))
                {
                    t.Kill(complete);
                }
            }
        }

        /// <summary>
        /// Advances every running tween by one frame. Called by the player loop after Update.
        /// Tweens created during this call start next frame.
        /// </summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed)
                {
                    t.Update(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        // Drops all tweens without completing them (EngineHost.Reset).
        internal static void Clear()
        {
            tweens.Clear();
        }
    }
}
