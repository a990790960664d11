// Stand-in for DOTween's DOTween class (DG.Tweening): keeps the running tweens and ticks them every frame.
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>The tween manager: Sequence(), Kill(target), Clear(); driven by the engine's frame tick.</summary>
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>Hooks into the engine the first time any tween is made.</summary>
        static DOTween()
        {
            UnityEngine.Engine.OnFrame(Update);
            UnityEngine.Engine.Resetting += Clear;
        }

        /// <summary>A new empty sequence.</summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Kills the running tweens whose target is this object, without completing them.</summary>
        public static int Kill(object targetOrId)
        {
            if (targetOrId == null)
            {
                return 0;
            }
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.target == targetOrId)
                {
                    t.active = false;
                    tweens.Remove(t);
                    count++;
                }
            }
            return count;
        }

        /// <summary>Kills every tween.</summary>
        public static void Clear()
        {
            foreach (Tween t in tweens)
            {
                t.active = false;
            }
            tweens.Clear();
        }

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        /// <summary>Takes a tween out of the running list (it is now driven by a sequence).</summary>
        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.nested)
                {
                    continue;
                }
                if (t.TargetGone())
                {
                    t.active = false;
                    tweens.Remove(t);
                    continue;
                }
                if (t.Tick(dt))
                {
                    t.active = false;
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }
    }
}
