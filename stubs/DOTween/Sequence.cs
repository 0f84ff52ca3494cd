// Stand-in for DOTween's Sequence: tweens and callbacks on one timeline.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        class Part
        {
            public float time;
            public Tween tween;
            public Action callback;
            public bool done;
        }

        // Ordered by start time.
        readonly List<Part> parts = new List<Part>();

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.tweens.Add(this);
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(Action callback)
        {
            return InsertCallback(duration, callback);
        }

        // The tween is driven by this sequence from now on, not on its own.
        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.tweens.Remove(t);
            Add(new Part { time = atPosition, tween = t });
            duration = Mathf.Max(duration, atPosition + t.duration);
            return this;
        }

        public Sequence InsertCallback(float atPosition, Action callback)
        {
            Add(new Part { time = atPosition, callback = callback });
            duration = Mathf.Max(duration, atPosition);
            return this;
        }

        void Add(Part part)
        {
            int i = parts.Count;
            while (i > 0 && parts[i - 1].time > part.time) i--;
            parts.Insert(i, part);
        }

        internal override void Goto(float time)
        {
            if (duration > 0) time = duration * EaseCurves.Evaluate(ease, time / duration);
            // Parts only move forward: a done part is skipped until Restart, so going to an
            // earlier time does not undo it, unlike DOTween, whose sequences can rewind their
            // tweens.
            for (int i = 0; i < parts.Count; i++)
            {
                Part part = parts[i];
                if (part.time > time) break;
                if (part.done) continue;
                if (part.callback != null)
                {
                    part.done = true;
                    part.callback();
                    if (killed) return;
                }
                else
                {
                    float local = time - part.time;
                    if (local >= part.tween.duration)
                    {
                        local = part.tween.duration;
                        part.done = true;
                    }
                    if (!part.tween.killed) part.tween.Goto(local);
                }
            }
        }

        internal override void Restart()
        {
            foreach (Part part in parts) part.done = false;
        }
    }
}
