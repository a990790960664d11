// Stand-in for DOTween's tween types (DG.Tweening): Tween, Tweener, Sequence, the eases and the fluent settings.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, OutSine, InBack, OutBack }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, LocalAxisAdd }

    public delegate void TweenCallback();

    /// <summary>A timed change: delay, loops, ease, relative end and a completion callback.</summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool isRelative;
        internal TweenCallback onComplete;
        internal bool active = true;
        internal bool started;
        internal bool nested;
        float waited;
        float elapsed;
        int lastLoop = -1;

        /// <summary>Length in seconds, without the delay; infinite loops give infinity.</summary>
        public float Duration(bool includeLoops = true)
        {
            if (!includeLoops)
            {
                return duration;
            }
            return loops < 0 ? float.PositiveInfinity : duration * loops;
        }

        /// <summary>Reads the start values, once, when the tween starts after its delay.</summary>
        internal virtual void Startup()
        {
        }

        /// <summary>Shows progress p (0..1) of one loop; back: a yoyo loop going back; rewind: a restart loop begins.</summary>
        internal abstract void Evaluate(float p, bool back, bool rewind);

        /// <summary>True when the target is a destroyed engine object.</summary>
        internal virtual bool TargetGone()
        {
            return target is UnityEngine.Object obj && obj == null;
        }

        /// <summary>One frame of a top-level tween; true when all its loops have finished.</summary>
        internal bool Tick(float dt)
        {
            if (waited < delay)
            {
                waited += dt;
                if (waited < delay)
                {
                    return false;
                }
                dt = waited - delay;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed += dt;
            float total = Duration();
            bool done = elapsed >= total - 0.0001f;
            GoTo(done ? total : elapsed, done);
            return done;
        }

        /// <summary>Puts the tween at time t of its loops (delay not counted); done marks the very end.</summary>
        internal void GoTo(float t, bool done)
        {
            int loop = 0;
            float p = 1f;
            if (duration > 0f)
            {
                if (done)
                {
                    loop = Math.Max(loops, 1) - 1;
                }
                else
                {
                    loop = (int)(t / duration);
                    p = (t - loop * duration) / duration;
                }
            }
            bool rewind = false;
            if (lastLoop >= 0 && loop > lastLoop)
            {
                // finish the loop that was running before starting the next one
                bool lastBack = IsBack(loop - 1);
                Evaluate(lastBack ? 0f : 1f, lastBack, false);
                rewind = loopType == LoopType.Restart;
            }
            lastLoop = loop;
            bool back = IsBack(loop);
            Evaluate(back ? 1f - p : p, back, rewind);
        }

        bool IsBack(int loop)
        {
            return loopType == LoopType.Yoyo && loop % 2 == 1;
        }

        /// <summary>The eased value of progress p.</summary>
        internal static float EaseValue(Ease ease, float p)
        {
            const float back = 1.70158f;
            switch (ease)
            {
                case Ease.InQuad:
                    return p * p;
                case Ease.OutQuad:
                    return p * (2f - p);
                case Ease.InOutQuad:
                    return p < 0.5f ? 2f * p * p : -1f + (4f - 2f * p) * p;
                case Ease.OutSine:
                    return MathF.Sin(p * MathF.PI / 2f);
                case Ease.InBack:
                    return p * p * ((back + 1f) * p - back);
                case Ease.OutBack:
                    float q = p - 1f;
                    return q * q * ((back + 1f) * q + back) + 1f;
                default:
                    return p;
            }
        }
    }

    /// <summary>A tween of one value: reads its start when it starts, then sets the eased value each frame.</summary>
    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;

        internal Tweener(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Add(this);
        }

        internal override void Startup()
        {
            startup?.Invoke();
        }

        internal override void Evaluate(float p, bool back, bool rewind)
        {
            apply(EaseValue(ease, p));
        }

        internal override bool TargetGone()
        {
            return target == null || base.TargetGone();
        }
    }

    /// <summary>A timeline of tweens placed by Append and Insert; it drives them itself.</summary>
    public class Sequence : Tween
    {
        class Item
        {
            public float at;
            public Tween tween;
            public float last = -1f;
        }

        readonly List<Item> items = new List<Item>();

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        /// <summary>Places the tween after the current end.</summary>
        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        /// <summary>Places the tween at the given time.</summary>
        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Remove(t);
            t.nested = true;
            Item item = new Item { at = atPosition + t.delay, tween = t };
            int i = items.Count;
            while (i > 0 && items[i - 1].at > item.at)
            {
                i--;
            }
            items.Insert(i, item);
            duration = Math.Max(duration, item.at + t.Duration());
            return this;
        }

        internal override void Evaluate(float p, bool back, bool rewind)
        {
            float pos = EaseValue(ease, p) * duration;
            if (rewind)
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    Step(items[i], 0f);
                }
            }
            if (back)
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    Step(items[i], pos);
                }
            }
            else
            {
                for (int i = 0; i < items.Count; i++)
                {
                    Step(items[i], pos);
                }
            }
        }

        /// <summary>Moves one nested tween to the sequence time pos, if that changes it.</summary>
        void Step(Item item, float pos)
        {
            Tween t = item.tween;
            float local = pos - item.at;
            if (local < 0f)
            {
                if (!t.started)
                {
                    return;
                }
                local = 0f;
            }
            float total = t.Duration();
            if (local > total)
            {
                local = total;
            }
            if (local == item.last)
            {
                return;
            }
            item.last = local;
            if (!t.started)
            {
                t.started = true;
                t.Startup();
            }
            t.GoTo(local, local >= total);
        }

        internal override bool TargetGone()
        {
            return base.TargetGone() || items.Exists(i => i.tween.TargetGone());
        }
    }

    /// <summary>The fluent settings; each returns the tween it was given.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>Number of loops; -1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        /// <summary>Waits this long before starting (once, not between loops).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>The given end becomes an offset from the start value.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            t.isRelative = isRelative;
            return t;
        }

        /// <summary>Called once when all loops have finished (not when killed).</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
